// Stand-in for DevExpress XAF (outside code, not available here): the framework's own controllers the
// modules use or extend: New, open the current object, navigation, full-text filter, dialogs (OK/Cancel),
// link/unlink, window caption, clone, conditional appearance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.SystemModule
{
    public class CollectTypesEventArgs : EventArgs
    {
        public CollectTypesEventArgs(IEnumerable<Type> types) { Types = types.ToList(); }
        public ICollection<Type> Types { get; private set; }
    }
    public class ObjectCreatingEventArgs : CancelEventArgs
    {
        public ObjectCreatingEventArgs(Type objectType, IObjectSpace objectSpace) { ObjectType = objectType; ObjectSpace = objectSpace; }
        public Type ObjectType { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }
        /// <summary>Set by a handler to supply the object; else one of ObjectType is created.</summary>
        public object NewObject { get; set; }
    }
    public class ObjectCreatedEventArgs : EventArgs
    {
        public ObjectCreatedEventArgs(object createdObject, IObjectSpace objectSpace) { CreatedObject = createdObject; ObjectSpace = objectSpace; }
        public object CreatedObject { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }
    }

    /// <summary>Save: commits the changes of the detail view's object space (also a master-detail list's, which its EditView shares).</summary>
    public class ModificationsController : ViewController
    {
        public ModificationsController()
        {
            // This stub offers only Save. XAF's controller also has Save and Close, Save and New,
            // and Cancel.
            SaveAction = new SimpleAction(this, "Save", PredefinedCategory.Edit) { Caption = "Save", ImageName = "MenuBar_Save" };
            SaveAction.Execute += (s, e) => View.ObjectSpace.CommitChanges();
        }
        public SimpleAction SaveAction { get; private set; }
        protected override void OnActivated()
        {
            base.OnActivated();
            SaveAction.Active["Edits"] = View is DetailView || (View as ListView)?.Model?.MasterDetailMode == MasterDetailMode.ListViewAndDetailView;
        }
    }

    /// <summary>Delete: the selected objects, once the Delete rules allow it; a root view saves at once (a detail view then closes).</summary>
    public class DeleteObjectsViewController : ViewController
    {
        public DeleteObjectsViewController()
        {
            DeleteAction = new SimpleAction(this, "Delete", PredefinedCategory.Edit)
            { Caption = "Delete", ConfirmationMessage = "Delete the selected object(s)?", SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects };
            DeleteAction.Execute += (s, e) =>
            {
                var objects = e.SelectedObjects.Cast<object>().ToList();
                foreach (var o in objects) Persistent.Validation.Validator.RuleSet.Validate(ObjectSpace, o, Persistent.Validation.DefaultContexts.Delete);
                ObjectSpace.Delete(objects);
                if (View.IsRoot) ObjectSpace.CommitChanges();
                if (View is DetailView) (Frame as Window)?.Close(); else View.Refresh();
            };
        }
        public SimpleAction DeleteAction { get; private set; }
    }

    /// <summary>Close: closes a window other than the main one.</summary>
    public class CloseWindowController : WindowController
    {
        public CloseWindowController()
        {
            TargetWindowType = WindowType.Child;
            CloseAction = new SimpleAction(this, "Close", PredefinedCategory.View) { Caption = "Close" };
            CloseAction.Execute += (s, e) => Window.Close();
        }
        public SimpleAction CloseAction { get; private set; }
        protected override void OnActivated() { base.OnActivated(); CloseAction.Active["Dialog"] = Window.GetController<DialogController>() == null; }
    }

    /// <summary>
    /// New: its items are the view's class and the classes derived from it (CollectDescendantTypes), and in
    /// root views the other creatable classes (CollectCreatableItemTypes). Running it creates the object
    /// (in a new object space for a root view; added to the collection of a nested one) and shows it.
    /// </summary>
    public class NewObjectViewController : ViewController
    {
        public NewObjectViewController()
        {
            NewObjectAction = new SingleChoiceAction(this, "New", PredefinedCategory.ObjectsCreation) { Caption = "New", ImageName = "MenuBar_New" };
            NewObjectAction.Execute += (s, e) => CreateObject(e);
        }
        public SingleChoiceAction NewObjectAction { get; private set; }
        public event EventHandler<CollectTypesEventArgs> CollectDescendantTypes;
        public event EventHandler<CollectTypesEventArgs> CollectCreatableItemTypes;
        public event EventHandler<ObjectCreatingEventArgs> ObjectCreating;
        public event EventHandler<ObjectCreatedEventArgs> ObjectCreated;

        protected override void OnActivated()
        {
            base.OnActivated();
            NewObjectAction.Items.Clear();
            NewObjectAction.Active["AllowNew"] = View.AllowNew && View.ObjectTypeInfo != null;
            if (View.ObjectTypeInfo == null) return;
            var classes = Application.Model.BOModel.Where(c => !c.TypeInfo.Type.IsAbstract).ToList();
            var descendants = new CollectTypesEventArgs(classes.Select(c => c.TypeInfo.Type).Where(t => View.ObjectTypeInfo.Type.IsAssignableFrom(t)));
            CollectDescendantTypes?.Invoke(this, descendants);
            var creatable = new CollectTypesEventArgs(View.IsRoot ? classes.Where(c => c.TypeInfo.FindAttribute<CreatableItemAttribute>()?.IsCreatableItem
                ?? c.TypeInfo.FindAttribute<DefaultClassOptionsAttribute>() != null).Select(c => c.TypeInfo.Type).Except(descendants.Types) : new Type[0]);
            CollectCreatableItemTypes?.Invoke(this, creatable);
            foreach (var t in descendants.Types.Concat(creatable.Types)) NewObjectAction.Items.Add(new ChoiceActionItem(Application.Model.BOModel[t.FullName].Caption, t));
        }

        void CreateObject(SingleChoiceActionExecuteEventArgs e)
        {
            var os = View.IsRoot ? Application.CreateObjectSpace() : ObjectSpace;
            var args = new ObjectCreatingEventArgs(e.SelectedChoiceActionItem?.Data as Type ?? View.ObjectTypeInfo.Type, os);
            ObjectCreating?.Invoke(this, args);
            if (args.Cancel) return;
            var obj = args.NewObject ?? os.CreateObject(args.ObjectType);
            ((View as ListView)?.CollectionSource as PropertyCollectionSource)?.List?.Add(obj);
            ObjectCreated?.Invoke(this, new ObjectCreatedEventArgs(obj, os));
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, obj, View.IsRoot);
        }
    }

    /// <summary>Opens the list view's current object in a detail view.</summary>
    public class ListViewProcessCurrentObjectController : ViewController<ListView>
    {
        public ListViewProcessCurrentObjectController()
        {
            ProcessCurrentObjectAction = new SimpleAction(this, "ListViewShowObject", PredefinedCategory.View) { Caption = "Open", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
            ProcessCurrentObjectAction.Execute += (s, e) =>
            {
                var os = View.IsRoot ? Application.CreateObjectSpace() : ObjectSpace;
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(os, os.GetObject(e.CurrentObject), View.IsRoot);
            };
        }
        public SimpleAction ProcessCurrentObjectAction { get; private set; }
        protected override void OnActivated() { base.OnActivated(); if (View.Editor != null) View.Editor.ProcessSelectedItem += Process; }
        protected override void OnDeactivated() { if (View?.Editor != null) View.Editor.ProcessSelectedItem -= Process; base.OnDeactivated(); }
        void Process(object sender, EventArgs e) { if (ProcessCurrentObjectAction.Active && ProcessCurrentObjectAction.Enabled) ProcessCurrentObjectAction.DoExecute(); }
    }

    public class CustomShowNavigationItemEventArgs : HandledEventArgs
    {
        public CustomShowNavigationItemEventArgs(SingleChoiceActionExecuteEventArgs actionArguments) { ActionArguments = actionArguments; }
        public SingleChoiceActionExecuteEventArgs ActionArguments { get; private set; }
    }

    /// <summary>The navigation of the main window: one item per model navigation item; running one shows its view.</summary>
    public class ShowNavigationItemController : WindowController
    {
        public ShowNavigationItemController()
        {
            TargetWindowType = WindowType.Main;
            ShowNavigationItemAction = new SingleChoiceAction(this, "ShowNavigationItem", PredefinedCategory.View) { Caption = "Navigation" };
            ShowNavigationItemAction.Execute += ShowNavigationItem;
        }
        public SingleChoiceAction ShowNavigationItemAction { get; private set; }
        public event EventHandler<CustomShowNavigationItemEventArgs> CustomShowNavigationItem;
        protected override void OnActivated() { base.OnActivated(); InitializeItems(); }
        protected void InitializeItems()
        {
            ShowNavigationItemAction.Items.Clear();
            foreach (var item in Application.Model.NavigationItems) ShowNavigationItemAction.Items.Add(new ChoiceActionItem(item, item.View?.Id));
        }
        void ShowNavigationItem(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            var args = new CustomShowNavigationItemEventArgs(e);
            CustomShowNavigationItem?.Invoke(this, args);
            var view = Application.Model.Views[e.SelectedChoiceActionItem?.Data as string ?? ""] as IModelListView;
            // Here only list views are shown. A navigation item that points to a detail view or
            // dashboard does nothing, whereas XAF opens those views too.
            if (args.Handled || view == null) return;
            var os = Application.CreateObjectSpace();
            e.ShowViewParameters.CreatedView = Application.CreateListView(view.Id, Application.CreateCollectionSource(os, view.ModelClass.TypeInfo.Type, view.Id), true);
            e.ShowViewParameters.TargetWindow = TargetWindow.Current;
        }
    }

    /// <summary>Full-text search: the list shows the objects whose string members contain the text.</summary>
    public class FilterController : ViewController<ListView>
    {
        public FilterController()
        {
            FullTextFilterAction = new ParametrizedAction(this, "FullTextSearch", PredefinedCategory.Search, typeof(string)) { Caption = "Search", ImageName = "Action_Search", ToolTip = "Shows the objects containing the text" };
            FullTextFilterAction.Execute += (s, e) =>
            {
                var b = new SearchCriteriaBuilder(View.ObjectTypeInfo) { SearchText = e.ParameterCurrentValue as string };
                b.FillSearchProperties();
                var criteria = b.BuildCriteria();
                if (ReferenceEquals(criteria, null)) View.CollectionSource.Criteria.Remove("FullTextSearch");
                else View.CollectionSource.Criteria["FullTextSearch"] = criteria;
            };
        }
        public ParametrizedAction FullTextFilterAction { get; private set; }
        public SearchMode FullTextSearchMode { get; set; }
    }

    public class DialogControllerAcceptingEventArgs : CancelEventArgs
    {
        public DialogControllerAcceptingEventArgs(SimpleActionExecuteEventArgs acceptActionArgs) { AcceptActionArgs = acceptActionArgs; }
        public SimpleActionExecuteEventArgs AcceptActionArgs { get; private set; }
    }

    /// <summary>OK and Cancel of a popup window: OK raises Accepting, saves (SaveOnAccept) and closes; Cancel raises Cancelling and closes.</summary>
    public class DialogController : WindowController
    {
        public DialogController()
        {
            AcceptAction = new SimpleAction(this, "DialogOK", PredefinedCategory.PopupActions) { Caption = "OK" };
            CancelAction = new SimpleAction(this, "DialogCancel", PredefinedCategory.PopupActions) { Caption = "Cancel" };
            AcceptAction.Execute += (s, e) =>
            {
                var args = new DialogControllerAcceptingEventArgs(e);
                Accepting?.Invoke(this, args);
                if (args.Cancel) return;
                var os = Window.View?.ObjectSpace;
                if (SaveOnAccept && os != null && !os.IsDisposed) os.CommitChanges();
                Window.Close();
            };
            CancelAction.Execute += (s, e) => { Cancelling?.Invoke(this, EventArgs.Empty); Window.Close(); };
        }
        public SimpleAction AcceptAction { get; private set; }
        public SimpleAction CancelAction { get; private set; }
        public bool SaveOnAccept { get; set; } = true;
        public event EventHandler<DialogControllerAcceptingEventArgs> Accepting;
        public event EventHandler Cancelling;
        public event EventHandler ViewClosed;
        public event EventHandler WindowTemplateChanged;
        protected override void OnFrameAssigned()
        {
            base.OnFrameAssigned();
            Frame.TemplateChanged += (s, e) => WindowTemplateChanged?.Invoke(this, e);
            if (Window != null) Window.Closed += (s, e) => ViewClosed?.Invoke(this, e);
        }
    }

    /// <summary>Link adds chosen objects to a nested list's (non-aggregated) association collection; Unlink removes the selected ones.</summary>
    public class LinkUnlinkController : ViewController<ListView>
    {
        public LinkUnlinkController()
        {
            TargetViewNesting = Nesting.Nested;
            LinkAction = new PopupWindowShowAction(this, "Link", PredefinedCategory.Edit) { Caption = "Link" };
            UnlinkAction = new SimpleAction(this, "Unlink", PredefinedCategory.Edit) { Caption = "Unlink", SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects };
            LinkAction.CustomizePopupWindowParams += (s, e) =>
            {
                var type = View.ObjectTypeInfo.Type;
                e.View = Application.CreateListView(ObjectSpace, type, false);
                e.DialogController.SaveOnAccept = false;
            };
            LinkAction.Execute += (s, e) => { foreach (var o in e.PopupWindowViewSelectedObjects) if (!Source.List.Contains(o)) Source.List.Add(o); };
            UnlinkAction.Execute += (s, e) => { foreach (var o in e.SelectedObjects.Cast<object>().ToList()) Source.List.Remove(o); };
        }
        PropertyCollectionSource Source { get { return View?.CollectionSource as PropertyCollectionSource; } }
        public PopupWindowShowAction LinkAction { get; private set; }
        public SimpleAction UnlinkAction { get; private set; }
        protected override void OnActivated()
        {
            base.OnActivated();
            bool association = Source != null && Source.MemberInfo.FindAttribute<AssociationAttribute>() != null && Source.MemberInfo.FindAttribute<AggregatedAttribute>() == null;
            LinkAction.Active["Association"] = association;
            UnlinkAction.Active["Association"] = association;
        }
    }

    public class WindowCaption
    {
        public WindowCaption(string text) { Text = text; }
        public string Text { get; set; }
    }
    public class CustomizeWindowCaptionEventArgs : EventArgs
    {
        public CustomizeWindowCaptionEventArgs(WindowCaption windowCaption) { WindowCaption = windowCaption; }
        public WindowCaption WindowCaption { get; private set; }
    }

    /// <summary>The window's caption: the view's caption and the application's title, as CustomizeWindowCaption leaves it.</summary>
    public class WindowTemplateController : WindowController
    {
        public event EventHandler<CustomizeWindowCaptionEventArgs> CustomizeWindowCaption;
        protected override void OnActivated()
        {
            base.OnActivated();
            Frame.ViewChanged += Frame_Changed;
            Frame.TemplateChanged += Frame_Changed;
            System.Windows.Forms.Application.Idle += Idle;
            UpdateWindowCaption();
        }
        bool? shownModified;
        /// <summary>While idle: the caption is made again when the view's changes were saved or begun.</summary>
        void Idle(object sender, EventArgs e) { if (Frame?.View?.ObjectSpace != null && Frame.View.ObjectSpace.IsModified != shownModified) UpdateWindowCaption(); }
        protected override void OnDeactivated()
        {
            System.Windows.Forms.Application.Idle -= Idle;
            Frame.ViewChanged -= Frame_Changed;
            Frame.TemplateChanged -= Frame_Changed;
            base.OnDeactivated();
        }
        void Frame_Changed(object sender, EventArgs e) { UpdateWindowCaption(); }
        public void UpdateWindowCaption()
        {
            var parts = new[] { Frame.View?.Caption, Application.Model?.Title ?? Application.ApplicationName }.Where(p => !string.IsNullOrEmpty(p));
            var args = new CustomizeWindowCaptionEventArgs(new WindowCaption(string.Join(" - ", parts)));
            CustomizeWindowCaption?.Invoke(this, args);
            shownModified = Frame.View?.ObjectSpace?.IsModified;
            var template = Frame.Template as Templates.IWindowTemplate;
            if (template != null) template.Caption = args.WindowCaption.Text;
        }
    }
}

namespace DevExpress.ExpressApp.CloneObject
{
    public class CustomCloneObjectEventArgs : EventArgs
    {
        public CustomCloneObjectEventArgs(object sourceObject, Type targetType, IObjectSpace sourceObjectSpace, XafApplication application)
        {
            SourceObject = sourceObject; TargetType = targetType; SourceObjectSpace = sourceObjectSpace; Application = application;
        }
        public object SourceObject { get; private set; }
        public Type TargetType { get; private set; }
        public IObjectSpace SourceObjectSpace { get; private set; }
        XafApplication Application { get; set; }
        public IObjectSpace TargetObjectSpace { get; set; }
        public object ClonedObject { get; set; }
        public IObjectSpace CreateDefaultTargetObjectSpace() { return Application.CreateObjectSpace(); }
    }

    /// <summary>Clone: copies the current object (OnCustomCloneObject may do it instead) and shows the copy.</summary>
    public class CloneObjectViewController : ViewController
    {
        public CloneObjectViewController()
        {
            CloneObjectAction = new SingleChoiceAction(this, "CloneObject", PredefinedCategory.RecordEdit) { Caption = "Clone", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
            CloneObjectAction.Execute += (s, e) =>
            {
                var args = new CustomCloneObjectEventArgs(e.CurrentObject, e.SelectedChoiceActionItem?.Data as Type ?? e.CurrentObject.GetType(), ObjectSpace, Application);
                OnCustomCloneObject(args);
                if (args.ClonedObject == null)
                {
                    args.TargetObjectSpace = args.CreateDefaultTargetObjectSpace();
                    args.ClonedObject = new Cloner().CloneTo((IXPSimpleObject)args.TargetObjectSpace.GetObject(args.SourceObject), args.TargetType);
                }
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(args.TargetObjectSpace, args.ClonedObject);
            };
        }
        public SingleChoiceAction CloneObjectAction { get; private set; }
        public event EventHandler<CustomCloneObjectEventArgs> CustomCloneObject;
        protected override void OnActivated()
        {
            base.OnActivated();
            CloneObjectAction.Items.Clear();
            if (View.ObjectTypeInfo != null) CloneObjectAction.Items.Add(new ChoiceActionItem(View.ObjectTypeInfo.Name, View.ObjectTypeInfo.Type));
        }
        protected virtual void OnCustomCloneObject(CustomCloneObjectEventArgs args) { CustomCloneObject?.Invoke(this, args); }
    }
}

namespace DevExpress.ExpressApp.ConditionalAppearance
{
    /// <summary>An appearance rule: while Criteria fits the object, the TargetItems ("*" for all) get these settings.</summary>
    public interface IAppearanceRuleProperties
    {
        string AppearanceItemType { get; set; }
        string Context { get; set; }
        string Criteria { get; set; }
        Type DeclaringType { get; set; }
        string Method { get; set; }
        string TargetItems { get; set; }
        Color? BackColor { get; set; }
        bool? Enabled { get; set; }
        Color? FontColor { get; set; }
        FontStyle? FontStyle { get; set; }
        int Priority { get; set; }
        ViewItemVisibility? Visibility { get; set; }
    }

    public class CollectAppearanceRulesEventArgs : EventArgs
    {
        public CollectAppearanceRulesEventArgs(string name, List<IAppearanceRuleProperties> rules) { Name = name; AppearanceRules = rules; }
        public string Name { get; private set; }
        public List<IAppearanceRuleProperties> AppearanceRules { get; private set; }
    }

    /// <summary>
    /// Applies the [Appearance] rules of the view's class (and those CollectAppearanceRules adds) to a
    /// detail view's property editors: while a rule fits the current object, Enabled=false makes the item
    /// read-only and Visibility Hide/ShowEmptySpace hides its control.
    /// </summary>
    public class AppearanceController : ViewController<DetailView>
    {
        class Rule : IAppearanceRuleProperties
        {
            public string AppearanceItemType { get; set; }
            public string Context { get; set; }
            public string Criteria { get; set; }
            public Type DeclaringType { get; set; }
            public string Method { get; set; }
            public string TargetItems { get; set; }
            public Color? BackColor { get; set; }
            public bool? Enabled { get; set; }
            public Color? FontColor { get; set; }
            public FontStyle? FontStyle { get; set; }
            public int Priority { get; set; }
            public ViewItemVisibility? Visibility { get; set; }
        }
        public event EventHandler<CollectAppearanceRulesEventArgs> CollectAppearanceRules;
        protected override void OnActivated()
        {
            base.OnActivated();
            // Rules are applied only to detail views in this stub, while XAF's appearance
            // controller also styles list views.
            View.CurrentObjectChanged += Refresh;
            foreach (var p in View.GetItems<PropertyEditor>()) p.ValueStored += Refresh;
        }
        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= Refresh;
            foreach (var p in View.GetItems<PropertyEditor>()) p.ValueStored -= Refresh;
            base.OnDeactivated();
        }
        protected override void OnViewControlsCreated() { base.OnViewControlsCreated(); Refresh(this, EventArgs.Empty); }

        IEnumerable<IAppearanceRuleProperties> AttributeRules(PropertyEditor item)
        {
            var onClass = View.ObjectTypeInfo.Type.GetCustomAttributes(typeof(AppearanceAttribute), true).Cast<AppearanceAttribute>()
                .Where(a => a.TargetItems != null && a.TargetItems.Split(';', ',').Select(t => t.Trim()).Any(t => t == "*" || t == item.Id));
            var onMember = item.MemberInfo?.FindAttributes<AppearanceAttribute>() ?? new AppearanceAttribute[0];
            // Only rules that target view items are kept. Rules for actions and layout items are
            // dropped in this stub, though XAF applies them.
            return onClass.Concat(onMember).Where(a => a.AppearanceItemType == AppearanceItemType.ViewItem).Select(a => (IAppearanceRuleProperties)new Rule
            {
                Criteria = a.Criteria, Context = a.Context, TargetItems = item.Id, Priority = a.Priority, Enabled = a.Enabled ? (bool?)null : false,
                Visibility = a.Visibility == ViewItemVisibility.Show ? (ViewItemVisibility?)null : a.Visibility, DeclaringType = View.ObjectTypeInfo.Type
            });
        }

        void Refresh(object sender, EventArgs e)
        {
            if (View?.CurrentObject == null) return;
            foreach (var item in View.GetItems<PropertyEditor>())
            {
                var rules = AttributeRules(item).ToList();
                CollectAppearanceRules?.Invoke(this, new CollectAppearanceRulesEventArgs(item.Id, rules));
                var fitting = rules.Where(r => (string.IsNullOrEmpty(r.Context) || r.Context == "Any" || r.Context == "DetailView")
                    && CriteriaOperator.Fit(CriteriaOperator.Parse(r.Criteria), View.CurrentObject)).OrderByDescending(r => r.Priority).ToList();
                // Of a rule's settings, only Enabled and Visibility take effect here. BackColor,
                // FontColor and FontStyle are ignored, unlike XAF, which paints the editors with
                // them.
                item.AllowEdit["Appearance"] = !fitting.Any(r => r.Enabled == false);
                var control = item.Control as System.Windows.Forms.Control;
                if (control != null) control.Visible = !fitting.Any(r => r.Visibility == ViewItemVisibility.Hide || r.Visibility == ViewItemVisibility.ShowEmptySpace);
            }
        }
    }
}
