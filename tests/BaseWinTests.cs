/*
 * Drives the base library's WinForms layer end to end inside a real WinApplication. Start
 * registers the base, Windows Forms and test modules against a fresh SQLite file, sets the
 * application up and creates the schema. The tests then open views, press shortcuts, run actions
 * and send mouse or drag events to editors and grids, and check the persisted objects, the control
 * state or the model. Gadget and Widget give the model properties and rules to build views from,
 * and the small controllers add a checkable toolbar action and track custom-view frames. Protected
 * WinForms handlers are reached by reflection through Raise.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors.Controls;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using FENNELIX.Base;
using FENNELIX.Base.Helpers;
using FENNELIX.Base.Win;
using FENNELIX.Base.Win.PropertyEditors;
using FENNELIX.Utils.Mail;
using FENNELIX.Utils.Misc;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>
    /// Persistent test object whose properties each lead to a different editor: the track bar
    /// settings on Level, the member picker on Member, a time editor on Duration and a lookup on
    /// List. It also supplies the mail context that the SendEMail action reads.
    /// </summary>
    public class Gadget : BaseObject, IMailContextDefaults
    {
        public Gadget(Session session) : base(session) { }
        string name, member;
        int level;
        PickList list;
        TimeSpan duration;
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }
        /// <summary>
        /// EditorsChosenByAttributesAndModel expects these settings to give the track bar a maximum
        /// of 50. Because 200 labels are more than the 51 possible values, it expects one label per
        /// value.
        /// </summary>
        [TrackBarSettings(0, 50, 5, LabelCount = 200)] public int Level { get { return level; } set { SetPropertyValue("Level", ref level, value); } }
        /// <summary>
        /// The alias selects the field picker, and the settings name TargetType as the property
        /// whose value gives the class whose members are offered.
        /// </summary>
        [EditorAlias("ClassMemberEditor"), ClassMemberEditorSettings("TargetType")]
        public string Member { get { return member; } set { SetPropertyValue("Member", ref member, value); } }
        /// <summary>
        /// Never stored and always PickList, so the picker's class type is PickList.
        /// </summary>
        [NonPersistent] public Type TargetType { get { return typeof(PickList); } }
        /// <summary>
        /// NonPersistent but backed by a field, so the time editor can write a value to it and read
        /// it back without a database column.
        /// </summary>
        [NonPersistent] public TimeSpan Duration { get { return duration; } set { SetPropertyValue("Duration", ref duration, value); } }
        public PickList List { get { return list; } set { SetPropertyValue("List", ref list, value); } }
        public MailContextInfo GetMailContextInfo() { return Name == null ? null : new MailContextInfo(Name + "@example.org", "Gadget " + Name, "Hallo"); }
    }
    /// <summary>
    /// Used for its required-field rule: saving a Widget without Name fails validation in the Save
    /// context with the message "Name fehlt". This is the refused save in the SaveAll test.
    /// </summary>
    public class Widget : BaseObject
    {
        public Widget(Session session) : base(session) { }
        string name;
        [DevExpress.Persistent.Validation.RuleRequiredField("WidgetName", DevExpress.Persistent.Validation.DefaultContexts.Save, "Name fehlt")]
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }
    }
    /// <summary>
    /// Empty module that Start registers so the types declared in this assembly become part of the
    /// application.
    /// </summary>
    public class GadgetModule : ModuleBase { }
    /// <summary>
    /// Active only for Gadget views. It creates the checkable action "Toggle" in the View category,
    /// and the toolbar test looks up that action by name.
    /// </summary>
    public class GadgetToggleController : ViewController
    {
        public GadgetToggleController() { TargetObjectType = typeof(Gadget); Toggle = new FENNELIX.Base.Actions.CheckableSimpleAction(this, "Toggle", PredefinedCategory.View); }
        public FENNELIX.Base.Actions.CheckableSimpleAction Toggle { get; private set; }
    }
    /// <summary>
    /// Keeps a static list of the frames that are showing a custom view. A frame is added when the
    /// controller activates and removed when it deactivates, so the navigation test can count the
    /// windows working on the view. The list is static, so it is shared by every application in the
    /// process.
    /// </summary>
    public class CustomViewFramesController : ViewController
    {
        public static readonly System.Collections.Generic.List<Frame> Frames = new System.Collections.Generic.List<Frame>();
        /// <summary>
        /// Limiting TypeOfView to the custom view class keeps this controller inactive on detail
        /// and list views.
        /// </summary>
        public CustomViewFramesController() { TypeOfView = typeof(FENNELIX.Base.Win.CustomView.CustomViewWin); }
        protected override void OnActivated() { base.OnActivated(); Frames.Add(Frame); }
        protected override void OnDeactivated() { Frames.Remove(Frame); base.OnDeactivated(); }
    }
    /// <summary>
    /// Editor whose control is the rich-edit container. The highlight test puts it on Member
    /// through the model to check focus colouring on a rich-edit control.
    /// </summary>
    public class NoteEditor : WinPropertyEditor
    {
        public NoteEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) { }
        protected override object CreateControlCore() { return new FENNELIX.Base.Win.RichEdit.RichEditContainer(); }
    }

    /// <summary>FENNELIX.Base.Win in a WinForms application (under Xvfb) over a temporary SQLite file.</summary>
    public class BaseWinTests : IDisposable
    {
        /// <summary>
        /// The file name contains a new GUID for each test instance, so tests never share a
        /// database. Every application that Start creates in a test connects to this one file.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "basewin-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// xUnit calls Dispose after each test, including failed ones, so the SQLite file is
        /// removed.
        /// </summary>
        public void Dispose() { File.Delete(file); }

        /// <summary>
        /// Plain WinApplication with no behaviour of its own; every feature comes from the modules
        /// added in Start.
        /// </summary>
        class App : WinApplication { }
        /// <summary>
        /// Order matters: the modules and the optional SetupComplete handler are added before
        /// Setup, and UpdateDatabase runs after Setup so the empty SQLite file has its schema
        /// before any object space commits. The font test uses the handler to change the model
        /// before the application applies it.
        /// </summary>
        WinApplication Start(EventHandler setupComplete = null)
        {
            var app = new App { ConnectionString = "Data Source=" + file };
            app.Modules.Add(new FENNELIXMainBaseModule());
            app.Modules.Add(new FENNELIXMainWindowsFormsModule());
            app.Modules.Add(new GadgetModule());
            // SetupComplete is raised inside Setup, so a handler attached later would never run.
            if (setupComplete != null) app.SetupComplete += setupComplete;
            app.Setup();
            app.UpdateDatabase();
            return app;
        }
        [Fact]
        public void SaveAllSavesEveryModifiedWindowAndMarksItsCaption()
        {
            var app = Start();
            app.ShowMainWindow();
            var os1 = app.CreateObjectSpace();
            var os2 = app.CreateObjectSpace();
            var a = os1.CreateObject<Gadget>();
            var b = os2.CreateObject<Gadget>();
            // Forms that were already open are remembered so that later only the two new view
            // windows are checked.
            var before = Application.OpenForms.Cast<Form>().ToList();
            app.ShowViewStrategy.ShowView(new ShowViewParameters(app.CreateDetailView(os1, a)), new ShowViewSource(null, null));
            app.ShowViewStrategy.ShowView(new ShowViewParameters(app.CreateDetailView(os2, b)), new ShowViewSource(null, null));
            // The edits are made after the views are shown, so both windows' object spaces become
            // modified.
            a.Name = "a";
            b.Name = "b";
            var forms = Application.OpenForms.OfType<DevExpress.ExpressApp.Win.Templates.ViewFormTemplate>().Except(before).ToList();
            // The idle event is raised by hand so the caption markers can update before the "* "
            // prefix is checked.
            Application.RaiseIdle(EventArgs.Empty);
            Assert.All(forms, f => Assert.StartsWith("* ", f.Text));

            var panel = ((DevExpress.ExpressApp.Win.Templates.ViewFormTemplate)forms[0]).FramePanel;
            // ProcessCmdKey is protected, so the shortcut is delivered by reflection together with
            // an empty message. It returns true when the key was handled.
            var key = new object[] { new Message(), Keys.Control | Keys.Shift | Keys.S }; // Ctrl+Shift+S in a window
            Assert.True((bool)panel.GetType().GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, key));
            // A fresh object space reads the database, so both names must have been committed by
            // the one shortcut, including the other window's object.
            Assert.Equal(new[] { "a", "b" }, app.CreateObjectSpace().GetObjects<Gadget>().Select(g => g.Name).OrderBy(n => n));
            Application.RaiseIdle(EventArgs.Empty);
            // After the save, the next idle pass drops the marker from every caption. Each window
            // is then closed.
            Assert.All(forms, f => { Assert.False(f.Text.StartsWith("*")); f.Close(); });

            var os3 = app.CreateObjectSpace(); // a refused save shows its view again
            var widget = app.CreateDetailView(os3, os3.CreateObject<Widget>());
            app.ShowViewStrategy.ShowView(new ShowViewParameters(widget), new ShowViewSource(null, null));
            Frame shown = null;
            // Subscribed only after the Widget view is shown, so shown captures the view that the
            // failed SaveAll shows again.
            app.ViewShown += (s, e) => shown = e.TargetFrame;
            // SaveAll is found on the main window by its id. Running it for the nameless Widget
            // throws the validation exception carrying the rule's message.
            Assert.Contains("Name fehlt", Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => app.MainWindow.Actions.OfType<SimpleAction>().Single(x => x.Id == "SaveAll").DoExecute()).Message);
            Assert.Same(widget, shown.View);
            ((Form)shown.Template).Close();
        }

        [Fact]
        public void ModelFontAndOtherObjectSpacesRefreshedAfterACommit()
        {
            // The handler runs during Setup, before the model's font size is applied, so the value
            // 13 must end up in DevExpress' default appearance font.
            var app = Start((s, e) => ((IXPPModelOptionsWin)((XafApplication)s).Model.Options).FontSize = 13);
            Assert.Equal(13, AppearanceObject.DefaultFont.Size);
            // Restores the default font for the whole process so other tests are not affected by
            // the size 13.
            AppearanceObject.DefaultFont = Control.DefaultFont;

            var os1 = app.CreateObjectSpace();
            os1.CreateObject<Gadget>().Name = "old";
            os1.CommitChanges();
            var os2 = app.CreateObjectSpace();
            // os2 loads the committed Gadget now, and held keeps that instance across the second
            // commit.
            var held = os2.GetObjects<Gadget>().Single();
            os1.GetObjects<Gadget>().Single().Name = "new";
            os1.CommitChanges();
            // A commit in one object space refreshes the other open ones, so held shows "new"
            // without being reloaded.
            Assert.Equal("new", held.Name);
        }

        [Fact]
        public void EditorsChosenByAttributesAndModel()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var gadget = os.CreateObject<Gadget>();
            var model = app.Model.Views["Gadget_DetailView"];
            // The model item for Level has no editor type of its own until the track bar is set
            // here, before the view is created. This checks that the model overrides the default
            // integer editor while the attribute settings still apply.
            var level = ((DevExpress.ExpressApp.Model.IModelDetailView)model).Items.OfType<DevExpress.ExpressApp.Model.IModelMemberViewItem>().Single(i => i.PropertyName == "Level");
            Assert.Null(level.PropertyEditorType);
            level.PropertyEditorType = typeof(TrackBarPropertyEditor);
            var view = app.CreateDetailView(os, gadget);
            // Controls are created without a window so the editors' controls can be inspected
            // directly.
            view.CreateControls();
            var editors = view.GetItems<PropertyEditor>();

            var time = Assert.IsType<TimeSpanPropertyEditor>(editors.Single(e => e.Id == "Duration"));
            ((TimeEdit)time.Control).EditValue = DateTime.Today.AddHours(9.5);
            Assert.Equal(TimeSpan.FromHours(9.5), gadget.Duration);
            var bar = (TrackBarControl)Assert.IsType<TrackBarPropertyEditor>(editors.Single(e => e.Id == "Level")).Control;
            Assert.Equal(50, bar.Properties.Maximum);
            Assert.Equal(51, bar.Properties.Labels.Count); // more labels asked than values: one a value
            bar.Width = 120; // 2 pixels a step from x = 10: a click at 13 steps snaps to 15
            // A left click at x = 36, sent through the protected handler. The snapped value is
            // written through to Gadget.Level.
            Raise(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 36, 12, 0));
            Assert.Equal(15, gadget.Level);
            // The Member alias leads to the field picker, and its class type comes from
            // TargetType.
            var picker = (FENNELIXFieldPicker)Assert.IsType<FieldPickerPropertyEditor>(editors.Single(e => e.Id == "Member")).Control;
            Assert.Equal(typeof(PickList), picker.Properties.ClassType);
            // Name has no editor attribute, so it keeps the default string editor.
            Assert.IsType<StringPropertyEditor>(editors.Single(e => e.Id == "Name"));
        }

        [Fact]
        public void SendMailWritesTheObjectsMailContext()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var gadget = os.CreateObject<Gadget>();
            gadget.Name = "x1";
            os.CommitChanges();
            // Shown builds its own view window with every controller type, so SendEMail is present
            // just as in a normal detail window.
            var window = Shown(app, app.CreateDetailView(os, gadget));
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The export folder is a static setting. With it set, the action is expected to write
            // MailContext.txt there. The finally block clears the setting and closes the window
            // even if the action throws.
            MailContextInfo.MacMailExportDir = dir;
            try { window.Actions.OfType<SimpleAction>().Single(a => a.Id == "SendEMail").DoExecute(); }
            finally { MailContextInfo.MacMailExportDir = null; ((Form)window.Template).Close(); }
            // The file is read as UTF-16, the encoding the export is expected to use.
            var mail = File.ReadAllText(Path.Combine(dir, "MailContext.txt"), Encoding.Unicode);
            Assert.Contains("Gadget x1", mail);
            // Recipients are written between marker lines, one address per line.
            Assert.Contains("-begin recipients" + Environment.NewLine + "x1@example.org" + Environment.NewLine + "-end", mail);

            window = Shown(app, app.CreateDetailView(os, os.CreateObject<Gadget>())); // no mail context: an empty mail
            MailContextInfo.MacMailExportDir = dir;
            try { window.Actions.OfType<SimpleAction>().Single(a => a.Id == "SendEMail").DoExecute(); }
            finally { MailContextInfo.MacMailExportDir = null; ((Form)window.Template).Close(); }
            // The same file is written again. Because the context is null, nothing is written
            // between the markers.
            Assert.Contains("-begin recipients" + Environment.NewLine + "-end", File.ReadAllText(Path.Combine(dir, "MailContext.txt"), Encoding.Unicode));
        }

        /// <summary>
        /// Calls a protected Control method by name through reflection. GetMethod by name alone
        /// needs a method without overloads on Control. Invoking the MethodInfo still dispatches
        /// virtually, so the control's own override runs.
        /// </summary>
        static void Raise(Control c, string method, EventArgs e) { typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e }); }
        /// <summary>
        /// Opens a view in a standalone view form: the window gets every registered controller type
        /// and its template before the view, and then the form is shown. The caller owns the form
        /// and closes it through window.Template.
        /// </summary>
        static Window Shown(XafApplication app, DevExpress.ExpressApp.View view)
        {
            var window = app.CreateWindow(TemplateContext.View, app.CreateControllers(typeof(Controller)), false);
            var form = new DevExpress.ExpressApp.Win.Templates.ViewFormTemplate();
            window.SetTemplate(form);
            window.SetView(view);
            form.Show();
            return window;
        }

        [Fact]
        public void GridTakesGroupFootersAndSortLockFromTheModel()
        {
            var app = Start();
            // Each model change is made before the list view is created, so the grid is built from
            // it.
            var model = (IModelListView)app.Model.Views["Gadget_ListView"];
            ((IModelListViewExtender)model).IsGroupFooterVisible = true;
            ((IModelColumnExtender)model.Columns["Level"]).GroupFooterSummaryType = DevExpress.Data.SummaryItemType.Sum;
            ((IXPPModelListView)model).AllowSorting = false;
            var window = Shown(app, app.CreateListView(app.CreateObjectSpace(), typeof(Gadget), true));
            var grid = ((GridListEditor)((DevExpress.ExpressApp.ListView)window.View).Editor).GridView;
            // Only Level has a group footer summary, shown as field:type.
            Assert.Equal(new[] { "Level:Sum" }, grid.GroupSummary.Select(g => g.FieldName + ":" + g.SummaryType));
            // Sorting switched off in the model disables sorting in the grid but leaves grouping
            // allowed.
            Assert.False(grid.OptionsCustomization.AllowSort);
            Assert.True(grid.OptionsCustomization.AllowGroup);
            // A summary changed in the grid is written back to the model column when the window
            // closes.
            grid.GroupSummary[0].SummaryType = DevExpress.Data.SummaryItemType.Max;
            window.Close();
            Assert.Equal(DevExpress.Data.SummaryItemType.Max, ((IModelColumnExtender)model.Columns["Level"]).GroupFooterSummaryType);
        }

        [Fact]
        public void DetailViewLookupButtonHighlightAndCheckableToolbarItem()
        {
            var app = Start();
            app.ShowMainWindow();
            var os = app.CreateObjectSpace();
            var gadget = os.CreateObject<Gadget>();
            gadget.List = os.CreateObject<PickList>();
            gadget.List.Name = "Farben";
            os.CommitChanges();
            ((IModelDetailView)app.Model.Views["Gadget_DetailView"]).Items.OfType<IModelMemberViewItem>().Single(i => i.PropertyName == "Member").PropertyEditorType = typeof(NoteEditor);
            var window = Shown(app, app.CreateDetailView(os, gadget));
            var editors = ((DetailView)window.View).GetItems<PropertyEditor>();
            var lookup = (LookupEdit)editors.Single(e => e.Id == "List").Control;
            // The lookup's open-object button is found by its Tag.
            var button = lookup.Properties.Buttons.Cast<EditorButton>().Single(b => (string)b.Tag == "OpenObject");
            int before = Application.OpenForms.Count;
            // Pressing the button opens the referenced PickList in exactly one new form.
            lookup.PerformClick(button);
            var opened = Application.OpenForms.OfType<DevExpress.ExpressApp.Win.Templates.ViewFormTemplate>().Last();
            Assert.Equal(before + 1, Application.OpenForms.Count);
            opened.Close();

            var name = (BaseEdit)editors.Single(e => e.Id == "Name").Control;
            name.Focus();
            // The highlight can colour the editor or one of its inner controls, so both are
            // searched.
            Assert.Contains(name.Controls.Cast<Control>().Concat(new[] { name }), c => c.BackColor == FENNELIX.ERP.Win.Tools.HighlightPropertyEditorController.HighlightColor);
            var toggle = ((DevExpress.ExpressApp.Win.Templates.ViewFormTemplate)window.Template).FramePanel.Toolbar.Items.OfType<ToolStripButton>().Single(b => b.Name == "Toggle");
            // Clicking the button checks the action. Unchecking the action afterwards must uncheck
            // the button, so the state is bound in both directions.
            toggle.PerformClick();
            Assert.True(toggle.Checked && window.GetController<GadgetToggleController>().Toggle.Checked);
            window.GetController<GadgetToggleController>().Toggle.Checked = false;
            Assert.False(toggle.Checked);
            var rich = ((FENNELIX.Base.Win.RichEdit.RichEditContainer)editors.Single(e => e.Id == "Member").Control).RichEditControl;
            var color = rich.BackColor;
            rich.Focus();
            // For the rich-edit control the highlight goes to its active view, not to the control
            // itself.
            Assert.Equal(FENNELIX.ERP.Win.Tools.HighlightPropertyEditorController.HighlightColor, rich.ActiveView.BackColor);
            name.Focus();
            // Moving focus away restores the colour the control had before.
            Assert.Equal(color, rich.BackColor);
            ((Form)window.Template).Close();
        }

        [Fact]
        public void DraggedRowIsMovedToTheDropLine()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var session = ((DevExpress.ExpressApp.Xpo.XPObjectSpace)os).Session;
            // All three items go into list "L", so GetObjects finds one PickList that holds a, b
            // and c.
            foreach (var n in new[] { "a", "b", "c" }) PickList.FindOrCreateItem(session, "L", n);
            os.CommitChanges();
            var list = os.GetObjects<PickList>().Single();
            var window = Shown(app, app.CreateDetailView(os, list));
            var nested = ((DetailView)window.View).GetItems<ListPropertyEditor>().Single().Frame;
            // The nested frame of the Items list shows its toolbar.
            Assert.True(((DevExpress.ExpressApp.Win.Templates.NestedFrameTemplate)nested.Template).ToolbarVisible);
            var grid = ((GridListEditor)((DevExpress.ExpressApp.ListView)nested.View).Editor).Grid;
            // Lets idle processing run before the cell rectangles are read.
            Application.RaiseIdle(EventArgs.Empty);
            // The first visible column is used so the cell rectangles lie on screen.
            int column = grid.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index;
            var from = grid.GetCellDisplayRectangle(column, 2, false);
            var to = grid.GetCellDisplayRectangle(column, 1, false);
            // The drag starts on the row shown third and ends on the row shown second. The
            // expected order a, c, b means the dragged row takes the target's place and the target
            // moves down.
            Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X + 2, from.Y + 2, 0));
            var over = grid.PointToScreen(new System.Drawing.Point(to.X + 2, to.Y + 2));
            // The drag data carries the grid's hit info for the start point in client coordinates.
            var data = new DataObject(((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).CalcHitInfo(new System.Drawing.Point(from.X + 2, from.Y + 2)));
            // Drag events take screen coordinates, which is why the target point went through
            // PointToScreen.
            Raise(grid, "OnDragOver", new DragEventArgs(data, 1, over.X, over.Y, DragDropEffects.All, DragDropEffects.None));
            var shot = new System.Drawing.Bitmap(grid.Width, grid.Height);
            grid.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, grid.Width, grid.Height));
            Assert.Equal(System.Drawing.Color.Red.ToArgb(), shot.GetPixel(to.X + 5, to.Y).ToArgb()); // the drop line over the middle row
            // The drop at the same point performs the move, and the items' Index values are
            // renumbered.
            Raise(grid, "OnDragDrop", new DragEventArgs(data, 1, over.X, over.Y, DragDropEffects.All, DragDropEffects.Move));
            Assert.Equal(new[] { "a", "c", "b" }, list.Items.OrderBy(i => i.Index).Select(i => i.Name));
            ((Form)window.Template).Close();
        }

        [Fact]
        public void OrderedRootListLetsGoOfItsWindowWhenTheWindowShowsAnotherView()
        {
            var app = Start();
            // Manual reordering by Index is switched on in the model so the ordered-list
            // controller becomes active on the PickListItem list.
            var model = (IXPPModelListView)app.Model.Views["PickListItem_ListView"];
            model.SortMode = ListViewSortMode.ManualReorder;
            model.ManualReorderProperty = ((IModelListView)model).ModelClass.AllMembers.Single(m => m.Name == "Index");
            var os = app.CreateObjectSpace();
            var window = Shown(app, app.CreateListView(os, typeof(PickListItem), true));
            Assert.True(window.GetController<FENNELIX.Base.OrderedList.OrderedListViewControllerWin>().IsActivated);
            // Replacing the list with a Gadget detail view in the same window deactivates the
            // list's controller.
            window.SetView(app.CreateDetailView(os, os.CreateObject<Gadget>()));
            Raise((Form)window.Template, "OnEnter", EventArgs.Empty); // entering the window reloads no list any more
            ((Form)window.Template).Close();
        }

        [Fact]
        public void NavigationCommandsShowACustomViewAndACustomForm()
        {
            var app = Start();
            // The navigation item's command shows a custom view of a control type that is named by
            // its full type name.
            var view = (FENNELIX.Base.IXPPModelNavigationItem)app.Model.NavigationItems.AddNode<IModelNavigationItem>("Calendar");
            view.NavCommand = "ShowCustomView";
            view.NavCommandArgs = typeof(MonthCalendar).FullName;
            // The second item shows a custom control, here a plain Form, inside the main window.
            var form = (FENNELIX.Base.IXPPModelNavigationItem)app.Model.NavigationItems.AddNode<IModelNavigationItem>("Form");
            form.NavCommand = "ShowCustomControl";
            form.NavCommandArgs = typeof(Form).FullName;
            app.ShowMainWindow();
            var main = (DevExpress.ExpressApp.Win.Templates.MainFormTemplateBase)app.MainWindow.Template;
            main.Show();
            var nav = app.MainWindow.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
            // Running the item opens the custom view in a new view form that contains a
            // MonthCalendar.
            nav.DoExecute(nav.Items.Single(i => i.Model == view));
            var shown = Application.OpenForms.OfType<DevExpress.ExpressApp.Win.Templates.ViewFormTemplate>().Last();
            Assert.NotNull(FindControl<MonthCalendar>(shown));
            Assert.Single(CustomViewFramesController.Frames); // only the shown window works on the view
            shown.Close();
            Assert.Empty(CustomViewFramesController.Frames);
            // A custom view built directly takes its caption from the constructor once its
            // controls exist.
            var calendar = new FENNELIX.Base.Win.CustomView.CustomViewWin(app, typeof(MonthCalendar), "Kalender", "calendar");
            calendar.CreateControls();
            Assert.Equal("Kalender", calendar.Caption);

            nav.DoExecute(nav.Items.Single(i => i.Model == form));
            // The form becomes the only document of the main form's document manager.
            Assert.IsType<Form>(main.DocumentManager.View.Documents.Single().Control);
            var report = new Form { Text = "Bericht" };
            // The form is registered under the key "report", and FindCustomForm returns the same
            // instance for that key.
            FENNELIX.Base.Win.CustomView.CustomControlHandler.ShowCustomForm(report, app, null, "report");
            Assert.Same(report, FENNELIX.Base.Win.CustomView.CustomControlHandler.FindCustomForm("report"));
            // Another document is activated first, so TryActivateCustomForm has to switch back and
            // select the tab that holds the form.
            main.DocumentManager.View.ActivateDocument(main.DocumentManager.View.Documents[0].Control);
            Assert.True(FENNELIX.Base.Win.CustomView.CustomControlHandler.TryActivateCustomForm("report"));
            Assert.Same(report.Parent, FindControl<TabControl>(main).SelectedTab);
            // An unknown key returns false.
            Assert.False(FENNELIX.Base.Win.CustomView.CustomControlHandler.TryActivateCustomForm("none"));
            main.Close();
        }
        /// <summary>
        /// Depth-first search that returns the control itself if it has type T, otherwise the first
        /// match among its children, or null if there is none.
        /// </summary>
        static T FindControl<T>(Control c) where T : Control { return c as T ?? c.Controls.Cast<Control>().Select(FindControl<T>).FirstOrDefault(f => f != null); }

        [Fact]
        public void MouseWheelScrollsTheScrollableControl()
        {
            // A 1000-pixel child in a 100-pixel box with AutoScroll gives the box a vertical
            // scroll range.
            var box = new XtraScrollableControl { Size = new System.Drawing.Size(100, 100), AutoScroll = true };
            var child = new Panel { Size = new System.Drawing.Size(50, 1000) };
            box.Controls.Add(child);
            var form = new Form();
            form.Controls.Add(box);
            form.Show();
            // After this call, wheel events over the child scroll the box.
            new FENNELIX.Base.Win.Misc.ScrollHelper(box).EnableScrollOnMouseWheel();
            // A delta of -120 is one notch down and is expected to scroll by one large change. The
            // +120 notch below scrolls back to 0.
            Raise(child, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, -120));
            Assert.Equal(box.VerticalScroll.LargeChange, box.VerticalScroll.Value);
            Assert.True(box.VerticalScroll.Value > 0);
            Raise(child, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 120));
            Assert.Equal(0, box.VerticalScroll.Value);
            form.Close();
        }

        [Fact]
        public void CheckedListEditsACollection()
        {
            var app = Start();
            ((IModelListView)app.Model.Views["PickList_Items_ListView"]).EditorType = typeof(CheckedListEditor);
            var os = app.CreateObjectSpace();
            var session = ((DevExpress.ExpressApp.Xpo.XPObjectSpace)os).Session;
            // a is the PickList of item "a", and item b belongs to another list "B".
            var a = PickList.FindOrCreateItem(session, "A", "a").PickList;
            var b = PickList.FindOrCreateItem(session, "B", "b");
            os.CommitChanges();
            var window = Shown(app, app.CreateDetailView(os, a));
            var nested = ((DetailView)window.View).GetItems<ListPropertyEditor>().Single();
            var box = (CheckedListBoxControl)nested.ListView.Control;
            // Items from both lists are offered, checked when they belong to a. The text is
            // sorted, so the item order does not matter.
            Assert.Equal(new[] { "a:True", "b:False" }, box.Items.Cast<CheckedListBoxItem>().Select((i, n) => ((PickListItem)i.Value).Name + ":" + box.GetItemChecked(n)).OrderBy(d => d));
            // Checking b moves it into a by setting its PickList, which also marks the object
            // space modified.
            box.SetItemChecked(box.Items.Cast<CheckedListBoxItem>().ToList().FindIndex(i => i.Value == b), true);
            Assert.Same(a, b.PickList);
            Assert.True(os.IsModified);
            // The toolbar is hidden asynchronously, so messages are pumped for up to 20 × 10 ms
            // before the check.
            for (int i = 0; i < 20 && ((DevExpress.ExpressApp.Win.Templates.NestedFrameTemplate)nested.Frame.Template).ToolbarVisible; i++) { System.Threading.Thread.Sleep(10); Application.DoEvents(); }
            Assert.False(((DevExpress.ExpressApp.Win.Templates.NestedFrameTemplate)nested.Frame.Template).ToolbarVisible);
            ((Form)window.Template).Close();
        }
    }
}
