/*
 * Tests drive FENNELIX.Base's controllers and helpers inside a real Windows Forms XAF application
 * and assert on what they change. Every test except the icon test calls Start, which builds a
 * fresh application over its own temporary SQLite file, with the two FENNELIX modules and a test
 * module. The test then shows views, executes actions and checks stored objects, model values or
 * UI controls. Dispose resets the static SecuritySystem state that the role test sets and deletes
 * the file. Chore's static CloneCalls list is shared by every instance, so the clone test clears
 * it before each check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using belreLix.Base;
using FENNELIX.Base;
using FENNELIX.Base.Helpers;
using FENNELIX.Base.NavCommands;
using FENNELIX.Base.Security;
using FENNELIX.Base.Utils;
using FENNELIX.Base.Win;
using FENNELIX.Base.Win.GlobalSearch;
using FENNELIX.Utils.GlobalSearch;
using FENNELIX.Utils.Misc;
using Xunit;

namespace IxreTro.Tests
{
    /// <summary>A class as a module using FENNELIX.Base would hand in: default object, duration, restricted field, pick list, clone hooks.</summary>
    [DefaultClassOptions, GlobalSearch(true, "IsDefault = true")]
    public class Chore : BaseObject, IDefaultObject, IDuration, ICloneSupport
    {
        public Chore(Session s) : base(s) { }
        /// <summary>
        /// Static, so it collects hook calls from the source and the clone alike; it keeps entries
        /// until a test clears it.
        /// </summary>
        public static List<string> CloneCalls = new List<string>();
        /// <summary>
        /// Backing fields; each setter goes through SetPropertyValue, so XPO tracks the change and
        /// the object space sees it as modified.
        /// </summary>
        string name, secret; bool isDefault; TimeSpan duration; PickListItem color;
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }
        public bool IsDefault { get { return isDefault; } set { SetPropertyValue("IsDefault", ref isDefault, value); } }
        public TimeSpan Duration { get { return duration; } set { SetPropertyValue("Duration", ref duration, value); } }
        /// <summary>
        /// The role test shows the effect: Secret is editable for the Boss role or an
        /// administrative role, and read-only for any other role.
        /// </summary>
        [RoleRestriction("Boss", OtherRolesAccessType.ReadOnly)]
        public string Secret { get { return secret; } set { SetPropertyValue("Secret", ref secret, value); } }
        /// <summary>
        /// The pick-list test checks that this gives the Color member the DataSourceCriteria
        /// "PickList.Name=='Colors'", so its lookup shows only items of that list.
        /// </summary>
        [PickList("Colors")]
        public PickListItem Color { get { return color; } set { SetPropertyValue("Color", ref color, value); } }
        public void BeginUseAsCloneSource() { CloneCalls.Add("begin source " + Name); }
        /// <summary>
        /// Records the clone's Name, which is "Sweep" in the clone test, showing the copy is
        /// already done when the source's end hook runs.
        /// </summary>
        public void EndUseAsCloneSource(object clone) { CloneCalls.Add("end source " + ((Chore)clone).Name); }
        public void BeginUseAsCloneDestination() { CloneCalls.Add("begin destination"); }
        /// <summary>
        /// Records this destination's own Name; "end destination Sweep" shows the values were
        /// copied before this hook is called.
        /// </summary>
        public void EndUseAsCloneDestination(object source) { CloneCalls.Add("end destination " + Name); }
    }
    /// <summary>
    /// Added to the application in Start; the icon test also compares its ImageName icon with the
    /// enum's.
    /// </summary>
    [ImageName("Close")] public class ChoreModule : ModuleBase { }
    /// <summary>
    /// Has the same ImageName as ChoreModule, so the icon test expects GetEnumIcon and GetClassIcon
    /// to return the same image instance.
    /// </summary>
    [ImageName("Close")] public enum ChoreKind { Inside, Outside }

    /// <summary>FENNELIX.Base's controllers on views the application stand-in creates, over a temporary SQLite file.</summary>
    public class BaseTests : IDisposable
    {
        /// <summary>
        /// A random name per instance; xUnit creates a new instance for each test, so no two tests
        /// share a database.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "base-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Clears the user that SignIn put into the static SecuritySystem, so it cannot affect
        /// later tests, then removes the database file.
        /// </summary>
        public void Dispose() { SecuritySystem.Instance = null; SecuritySystem.CurrentUser = null; File.Delete(file); }

        class App : DevExpress.ExpressApp.Win.WinApplication { }
        /// <summary>
        /// Setup must come before UpdateDatabase, because the modules and model it builds decide
        /// what the update creates in the SQLite file.
        /// </summary>
        XafApplication Start()
        {
            var app = new App { ConnectionString = "Data Source=" + file };
            app.Modules.AddRange(new ModuleBase[] { new FENNELIXMainBaseModule(), new FENNELIXMainWindowsFormsModule(), new ChoreModule() });
            app.Setup();
            app.UpdateDatabase();
            return app;
        }
        /// <summary>
        /// Shows the view in a window through the shared AppTests helper and returns the window,
        /// whose controllers the tests then read.
        /// </summary>
        static Window Show(XafApplication app, View view) => AppTests.Show(app, view);

        [Fact]
        public void MakeDefaultKeepsOneDefault()
        {
            // The first object made through the New action becomes the default while none exists;
            // a second one is made default by the action, and deleting it passes the flag back.
            var app = Start();
            var os = app.CreateObjectSpace();
            var list = Show(app, app.CreateListView(os, typeof(Chore), true));
            var created = new List<Chore>();
            IObjectSpace newSpace = null;
            // The New action creates the object in its own object space, so that space is captured
            // here and committed before the main space adds a second object.
            list.GetController<NewObjectViewController>().ObjectCreated += (s, e) => { created.Add((Chore)e.CreatedObject); newSpace = e.ObjectSpace; };
            var make = list.GetController<IsDefaultObjectViewController>();
            Assert.True(make.IsActivated);
            list.GetController<NewObjectViewController>().NewObjectAction.DoExecute(null);
            Assert.True(created.Single().IsDefault);
            newSpace.CommitChanges();
            var second = os.CreateObject<Chore>();
            os.CommitChanges();
            // The Make Default action works on the current object, so this chooses the second
            // chore.
            list.View.CurrentObject = second;
            ((DevExpress.ExpressApp.Actions.SimpleAction)make.Actions.Single(a => a.Caption == "Make Default")).DoExecute();
            // Ordering by c == second puts the first chore before the second, so [false, true]
            // means only the second chore is default now.
            Assert.Equal(new[] { false, true }, os.GetObjects<Chore>().OrderBy(c => c == second).Select(c => c.IsDefault));
            os.Delete(second);
            // Deleting the default chore, even before a commit, makes the remaining chore the
            // default again.
            Assert.True(os.GetObjects<Chore>().Single(c => c != second).IsDefault);
        }

        [Fact]
        public void TimeIsMeasuredBetweenStartAndSave()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var chore = os.CreateObject<Chore>();
            var window = Show(app, app.CreateDetailView(os, chore));
            var timer = window.GetController<TimeMeasureViewController>();
            var start = (DevExpress.ExpressApp.Actions.SimpleAction)timer.Actions.Single(a => a.Caption == "Start");
            var stop = timer.Actions.Single(a => a.Caption == "Stop");
            // Only Start is enabled before measuring begins; after Start runs, the two actions
            // swap.
            Assert.True(start.Enabled && !stop.Enabled);
            start.DoExecute();
            Assert.True(!start.Enabled && stop.Enabled);
            // About 700 ms pass before the save; the stored Duration of one second shows the
            // measured time is rounded to whole seconds.
            System.Threading.Thread.Sleep(700);
            os.CommitChanges();
            Assert.Equal(TimeSpan.FromSeconds(1), app.CreateObjectSpace().GetObjectByKey<Chore>(chore.Oid).Duration);
            // The timer controller is meant for detail views; on a list view it stays inactive.
            Assert.False(Show(app, app.CreateListView(os, typeof(Chore), true)).GetController<TimeMeasureViewController>().IsActivated);
        }

        [Fact]
        public void RestrictedFieldIsReadOnlyForOtherRoles()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // A Clerk is not an admin. Yet "clerk " still matches, so role names are compared
            // ignoring case and surrounding spaces.
            var security = SignIn(new SecuritySystemRoleBase { Name = "Clerk" });
            Assert.False(security.IsUserAdmin());
            Assert.True(security.IsUserInAnyRole(new[] { "Boss", "clerk " }));
            // Creates a fresh detail view on each call, so the Secret editor's AllowEdit reflects
            // whoever is signed in at that moment.
            Func<bool> secretEditable = () => ((DetailView)Show(app, app.CreateDetailView(os, os.CreateObject<Chore>())).View)
                .GetItems<PropertyEditor>().Single(p => p.Id == "Secret").AllowEdit;
            Assert.False(secretEditable());
            security = SignIn(new SecuritySystemRoleBase { Name = "Boss" });
            Assert.Equal(new[] { "Boss" }, security.GetUserRoleNames());
            Assert.True(secretEditable());
            SignIn(new SecuritySystemRoleBase { Name = "Admins", IsAdministrative = true });
            Assert.True(SecuritySystemExtensions.IsCurrentUserAdmin() && secretEditable());
        }
        /// <summary>A signed-in user with roles, where a security system in use puts it.</summary>
        class SignedIn : ISecurityStrategyBase, ISecurityUserWithRoles
        {
            public object User { get { return this; } }
            public IList<ISecurityRole> Roles { get; set; }
        }
        static SignedIn SignIn(params ISecurityRole[] roles)
        {
            var user = new SignedIn { Roles = roles };
            SecuritySystem.Instance = user;
            SecuritySystem.CurrentUser = user;
            return user;
        }

        [Fact]
        public void PickListLimitsTheLookupToItsList()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // FindOrCreateItem takes an XPO Session, so the object space is cast to get it.
            var session = ((DevExpress.ExpressApp.Xpo.XPObjectSpace)os).Session;
            var red = PickList.FindOrCreateItem(session, "Colors", "Red");
            // A second list's item must stay out of the Colors lookup, which should offer only
            // Red.
            PickList.FindOrCreateItem(session, "Sizes", "Large");
            os.CommitChanges();
            var member = app.Model.BOModel[typeof(Chore).FullName].AllMembers.Single(m => m.Name == "Color");
            Assert.Equal("PickList.Name=='Colors'", member.GetValue<string>("DataSourceCriteria"));
            var view = (DetailView)Show(app, app.CreateDetailView(os, os.CreateObject<Chore>())).View;
            var lookup = view.GetItems<PropertyEditor>().Single(p => p.Id == "Color");
            Assert.Equal(new object[] { red }, ((System.Collections.IList)((DevExpress.ExpressApp.Win.Editors.LookupEdit)lookup.Control).DataSource).Cast<object>());
        }

        [Fact]
        public void CloningCallsTheHooksInOrder()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var chore = os.CreateObject<Chore>();
            chore.Name = "Sweep";
            os.CommitChanges();
            var window = Show(app, app.CreateDetailView(os, chore));
            Chore.CloneCalls.Clear();
            var clone = window.GetController<CloneObjectViewController>();
            // FENNELIX replaces the stock controller with its own subclass; the hook order below
            // comes from that subclass.
            Assert.IsType<CloneObjectViewControllerExt>(clone);
            // Clones the shown chore, passing the action's first item as the target choice.
            clone.CloneObjectAction.DoExecute(clone.CloneObjectAction.Items[0]);
            var order = new[] { "begin source Sweep", "begin destination", "end destination Sweep", "end source Sweep" };
            Assert.Equal(order, Chore.CloneCalls);
            Chore.CloneCalls.Clear();
            // FENNELIXCloner.CloneToExisting copies into an object that already exists and must
            // call the hooks in the same order as the action.
            new FENNELIXCloner().CloneToExisting(chore, os.CreateObject<Chore>());
            Assert.Equal(order, Chore.CloneCalls);
        }

        /// <summary>
        /// Handles the "Open" command and records its arguments; it leaves cancelDefault unchanged.
        /// </summary>
        class Handler : INavCommandHandler
        {
            public string Args;
            public string Command { get { return "Open"; } }
            public void ExecuteCommand(string cmdArgs, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e, ref bool cancelDefault) { Args = cmdArgs; }
        }

        [Fact]
        public void NavigationCommandGoesToItsHandler()
        {
            var app = Start();
            var item = (IXPPModelNavigationItem)app.Model.NavigationItems.Single(n => n.Id == "Chore");
            // Lower-case "open" still reaches the handler whose Command is "Open", so command
            // names are matched ignoring case.
            item.NavCommand = "open";
            item.NavCommandArgs = "today";
            var handler = new Handler();
            // Registration is global to NavCommandsController, so the finally block removes the
            // handler even when an assertion fails.
            NavCommandsController.RegisterNavCommandHandler(handler);
            try
            {
                var main = app.CreateWindow(TemplateContext.ApplicationWindow, app.CreateControllers(typeof(Controller)), true);
                var show = main.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
                show.DoExecute(show.Items.Single(i => i.Model == item));
                Assert.Equal("today", handler.Args);
                // The navigation item only ran its command; the main window shows no view.
                Assert.Null(main.View);
            }
            finally { NavCommandsController.UnRegisterNavCommandHandler(handler); }
        }
        [Fact]
        public void GlobalSearchShowsHitsPerClassAndOpensThem()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            // Only "Sweep yard" is not default; Chore's GlobalSearch criteria "IsDefault = true"
            // therefore leaves one hit for "sweep", namely "Sweep floor".
            foreach (var n in new[] { "Sweep floor", "Sweep yard", "Wash" }) { var c = os.CreateObject<Chore>(); c.Name = n; c.IsDefault = n != "Sweep yard"; }
            os.CommitChanges();
            var main = app.CreateWindow(TemplateContext.ApplicationWindow, app.CreateControllers(typeof(Controller)), true);
            var search = (GlobalSearchWinWindowController)main.GetController<FENNELIX.Base.GlobalSearch.GlobalSearchWindowController>();
            var action = (DevExpress.ExpressApp.Actions.SimpleAction)search.Actions.Single(a => a.Caption == "Global Search");
            Assert.True(action.Active && action.Shortcut == "CtrlF");
            action.DoExecute();
            var form = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Single(f => f.Text == "Global Search");
            Func<System.Windows.Forms.Control, IEnumerable<System.Windows.Forms.Control>> all = null;
            // The lambda calls itself through the variable, so the variable is declared first; it
            // yields a control and all its descendants.
            all = c => new[] { c }.Concat(c.Controls.Cast<System.Windows.Forms.Control>().SelectMany(all));
            all(form).OfType<System.Windows.Forms.TextBox>().Single().Text = "sweep";
            var button = all(form).OfType<System.Windows.Forms.Button>().Single(b => b.Text == "Search");
            // Mono posts a WindowsFormsSynchronizationContext's work to the thread of its first control, which may be another test's;
            // a new control installs one, so the search's continuations are taken here from a context set just before each search
            var context = new ThisThreadContext();
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            button.PerformClick();
            // The button is disabled while a search runs; posted continuations are run for up to
            // 20 seconds until it is enabled again.
            for (var until = DateTime.Now.AddSeconds(20); !button.Enabled && DateTime.Now < until; ) context.RunPosted();
            Assert.True(button.Enabled);
            var grid = all(all(form).OfType<ResultListViewHost>().Single()).OfType<DevExpress.XtraGrid.GridControl>().Single();
            Assert.Equal(1, grid.RowCount);
            View opened = null;
            app.ViewShown += (s, e) => opened = e.TargetFrame.View;
            // Raises a double-click on the first row's first cell through the protected handler,
            // as a user's double-click would, which opens the hit's detail view.
            typeof(System.Windows.Forms.DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(grid, new object[] { new System.Windows.Forms.DataGridViewCellEventArgs(0, 0) });
            Assert.Equal("Sweep floor", ((Chore)((DetailView)opened).CurrentObject).Name);
            ((IXPPModelClass)app.Model.BOModel[typeof(Chore).FullName]).GlobalSearchActiveCriteria = "IsDefault ="; // a query that fails
            // Set again because controls made since the first search may have installed their own
            // context on this thread.
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
            // The broken criteria make the query fail; the search must still finish and enable the
            // button again.
            button.PerformClick();
            for (var until = DateTime.Now.AddSeconds(20); !button.Enabled && DateTime.Now < until; ) context.RunPosted();
            Assert.True(button.Enabled);
            form.Close();
        }
        class ThisThreadContext : System.Threading.SynchronizationContext
        {
            readonly System.Collections.Concurrent.BlockingCollection<Action> posted = new System.Collections.Concurrent.BlockingCollection<Action>();
            public override void Post(System.Threading.SendOrPostCallback d, object state) => posted.Add(() => d(state));
            public void RunPosted() { if (posted.TryTake(out var work, 50)) work(); System.Windows.Forms.Application.DoEvents(); }
        }
        [Fact]
        public void ModalPopupCreatesAnObjectAndPicksFromASearchedList()
        {
            var app = Start();
            var os = app.CreateObjectSpace();
            var owner = Show(app, app.CreateListView(os, typeof(Chore), true)).GetController<IsDefaultObjectViewController>();
            Window popup = null;
            app.ViewShown += (s, e) => popup = (Window)e.TargetFrame;
            // Runs the callback once, at the next Application.Idle, which occurs while the modal
            // popup's message loop is running; it unsubscribes first so it never runs twice.
            Action<Action> whenShown = act => { EventHandler idle = null; idle = (s, e) => { System.Windows.Forms.Application.Idle -= idle; act(); }; System.Windows.Forms.Application.Idle += idle; };
            Chore saved = null; Chore[] picked = null; int unsearched = -1; bool searchable = false; string[] offered = null;
            // A real action on a shown controller, so ModalPopup gets genuine execute event
            // arguments.
            var add = new SimpleAction(owner, "AddChore", PredefinedCategory.View);
            // Shows a new Chore in a popup; on accept, the callback gets the object and sets
            // Duration before the save.
            add.Execute += (s, e) => new ModalPopup<Chore>().Show(e, (o, space) => { saved = o; o.Duration = TimeSpan.FromMinutes(5); });
            whenShown(() => { ((Chore)popup.View.CurrentObject).Name = "Dust"; popup.GetController<DialogController>().AcceptAction.DoExecute(); });
            add.DoExecute();
            var stored = app.CreateObjectSpace().GetObjectByKey<Chore>(saved.Oid);
            Assert.Equal("Dust", stored.Name);
            Assert.Equal(TimeSpan.FromMinutes(5), stored.Duration); // what the accept callback set is saved with it

            var other = app.CreateObjectSpace();
            foreach (var n in new[] { "Mop", "Brush" }) { var c = other.CreateObject<Chore>(); c.Name = n; c.IsDefault = n == "Brush"; }
            other.CommitChanges();
            var pick = new SimpleAction(owner, "PickChore", PredefinedCategory.View);
            // Offers chores from Chore_ListView that match IsDefault = false; Brush is default, so
            // it should never be offered.
            pick.Execute += (s, e) => ModalPopup<Chore>.ShowListSelection(e, "Chore_ListView", (a, space) => { picked = a; a.Single().Duration = TimeSpan.FromMinutes(9); }, CriteriaOperator.Parse("IsDefault = false"));
            whenShown(() =>
            {
                var list = (ListView)popup.View;
                // Zero before any search is typed: the list starts empty and fills only once a
                // search is applied.
                unsearched = list.CollectionSource.GetCount();
                searchable = ((ILookupPopupFrameTemplate)popup.Template).IsSearchEnabled;
                // Removing the search criterion under this key shows every chore that passes the
                // given criteria, here Dust and Mop.
                list.CollectionSource.Criteria.Remove("FullTextSearchCriteria"); // a search that every object fits
                offered = list.CollectionSource.List.Cast<Chore>().Select(c => c.Name).OrderBy(n => n).ToArray();
                list.Editor.FocusedObject = list.CollectionSource.List.Cast<Chore>().Single(c => c.Name == "Dust");
                popup.GetController<DialogController>().AcceptAction.DoExecute();
            });
            pick.DoExecute();
            Assert.True(unsearched == 0 && searchable);
            Assert.Equal(new[] { "Dust", "Mop" }, offered);
            // The object picked is the one saved in the first popup, and the Duration set by the
            // callback is stored.
            Assert.Equal(saved.Oid, picked.Single().Oid);
            Assert.Equal(TimeSpan.FromMinutes(9), app.CreateObjectSpace().GetObjectByKey<Chore>(saved.Oid).Duration);
        }
        [Fact]
        public void NestedSearchAndCreationLimitFollowTheModel()
        {
            var app = Start();
            ((IXPPModelClass)app.Model.BOModel[typeof(PickListItem).FullName]).DefaultListView_NestedTextSearch = true;
            ((IXPPModelClass)app.Model.BOModel[typeof(Chore).FullName]).DisableCreationByUser = true;
            // The static ignore list is built once per process from the first application's model,
            // so it is reset before this test and again afterwards.
            var ignored = typeof(LimitNewObjectChoiceViewController).GetField("globalIgnoreList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            ignored.SetValue(null, null); // filled once per process, from the first application's model
            try
            {
                var os = app.CreateObjectSpace();
                var session = ((DevExpress.ExpressApp.Xpo.XPObjectSpace)os).Session;
                PickList.FindOrCreateItem(session, "Colors", "Red");
                var blue = PickList.FindOrCreateItem(session, "Colors", "Blue");
                os.CommitChanges();
                // The detail view of Blue's PickList contains one nested list property editor,
                // whose frame holds the items list and its actions.
                var items = ((DetailView)Show(app, app.CreateDetailView(os, blue.PickList)).View).GetItems<ListPropertyEditor>().Single().Frame;
                var search = (ParametrizedAction)items.Actions.Single(a => a.Id == "NestedListViewFullTextSearchAction");
                Assert.True(search.Active);
                // "Blu" is expected to leave only Blue in the nested list, because nested text
                // search is switched on for PickListItem.
                search.DoExecute("Blu");
                Assert.Equal(new object[] { blue }, ((ListView)items.View).CollectionSource.List.Cast<object>());
                var news = Show(app, app.CreateListView(os, typeof(Chore), true)).GetController<NewObjectViewController>().NewObjectAction.Items;
                // DisableCreationByUser removes Chore from the New action's items, while other
                // classes such as PickList stay available.
                Assert.DoesNotContain(news, i => (Type)i.Data == typeof(Chore));
                Assert.Contains(Show(app, app.CreateListView(os, typeof(PickList), true)).GetController<NewObjectViewController>().NewObjectAction.Items, i => (Type)i.Data == typeof(PickList));
            }
            finally { ignored.SetValue(null, null); }
        }
        [Fact]
        public void ImageHelperGivesTheNamedIcons()
        {
            // The icon named by the enum's ImageName is 48 pixels high; a class with no ImageName,
            // such as Chore, gets null.
            Assert.Equal(48, ImageHelper.GetEnumIcon(typeof(ChoreKind)).Height);
            Assert.Same(ImageHelper.GetEnumIcon(typeof(ChoreKind)), ImageHelper.GetClassIcon(typeof(ChoreModule)));
            Assert.Null(ImageHelper.GetClassIcon(typeof(Chore)));
        }
    }
}
