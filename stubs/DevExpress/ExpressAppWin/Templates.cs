// Stand-in for DevExpress XAF for WinForms (outside code, not available here): the WinForms application
// (grid list editors), the main form template with its document manager, toolbar items made for actions
// by a replaceable factory, and the toolbar visibility controller.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Templates.ActionControls;
using DevExpress.ExpressApp.Win.Templates.ActionContainers.Items;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;

namespace DevExpress.ExpressApp.Win
{
    /// <summary>
    /// An application whose list views show their objects in grids and whose detail views edit each member
    /// with an editor for its type. Start() sets it up (unless done), updates the database, logs on and runs
    /// the main window.
    /// </summary>
    public class WinApplication : XafApplication
    {
        public WinApplication() { ShowViewStrategy = new Templates.WinShowViewStrategy(this); }
        protected override ListEditor CreateListEditor(IModelListView model, CollectionSourceBase collectionSource) { return model.EditorType != null ? (ListEditor)System.Activator.CreateInstance(model.EditorType, model) : new Editors.GridListEditor(model); }
        public override IFrameTemplate CreateTemplate(TemplateContext context)
        {
            return context == TemplateContext.ApplicationWindow ? new Templates.MainFormTemplateBase() : context == TemplateContext.NestedFrame ? new Templates.NestedFrameTemplate() : null;
        }

        public void Start()
        {
            if (Model == null) Setup();
            UpdateDatabase();
            Logon();
            ShowMainWindow();
            System.Windows.Forms.Application.Run((Form)MainWindow.Template);
        }

        /// <summary>Creates the main window (its controllers, its form) and shows the startup navigation item's view in it.</summary>
        public void ShowMainWindow()
        {
            MainWindow = CreateWindow(TemplateContext.ApplicationWindow, CreateControllers(typeof(Controller)), true);
            MainWindow.CreateTemplate();
            ((Templates.MainFormTemplateBase)MainWindow.Template).ShowNavigationItem(Model.NavigationItems.StartupNavigationItem);
        }

        protected override ViewItem CreateViewItem(IModelViewItem model, System.Type objectType)
        {
            var item = base.CreateViewItem(model, objectType);
            var member = model as IModelMemberViewItem;
            if (item != null || member?.ModelMember == null) return item;
            if (member.PropertyEditorType != null) return (ViewItem)System.Activator.CreateInstance(member.PropertyEditorType, objectType, member);
            var t = System.Nullable.GetUnderlyingType(member.ModelMember.Type) ?? member.ModelMember.Type;
            if (t == typeof(string)) return new Editors.StringPropertyEditor(objectType, member);
            if (t == typeof(System.DateTime)) return new Editors.DatePropertyEditor(objectType, member);
            if (t == typeof(bool)) return new Editors.BooleanPropertyEditor(objectType, member);
            if (t.IsEnum) return new Editors.EnumPropertyEditor(objectType, member);
            if (typeof(System.Drawing.Image).IsAssignableFrom(t)) return new Editors.ImagePropertyEditor(objectType, member);
            if (t.IsPrimitive || t == typeof(decimal)) return new Editors.NumericPropertyEditor(objectType, member);
            if (DevExpress.Xpo.XPClass.IsPersistentType(t)) return new Editors.LookupPropertyEditor(objectType, member);
            return null;
        }
    }
}

namespace DevExpress.ExpressApp.Win.Templates
{
    /// <summary>The main window's form: its caption is the window caption, its documents (views and custom forms) are tabs.</summary>
    public class MainFormTemplateBase : XtraEditors.XtraForm, IWindowTemplate, IFrameTemplateHost
    {
        readonly ListBox navigation = new ListBox { Dock = DockStyle.Left, Width = 200, IntegralHeight = false };
        SingleChoiceAction navigationAction;
        public MainFormTemplateBase()
        {
            DocumentManager = new DocumentManager { ContainerControl = this };
            Size = new System.Drawing.Size(1200, 800);
            Controls.Add(FramePanel);
            Controls.Add(navigation);
            navigation.SelectedIndexChanged += (s, e) =>
            {
                var item = navigation.SelectedItem as ChoiceActionItem;
                if (item != null && navigationAction != null) FramePanel.Run(navigationAction, () => navigationAction.DoExecute(item));
            };
        }
        public DocumentManager DocumentManager { get; private set; }
        public FramePanel FramePanel { get; } = new FramePanel();
        public ListBox Navigation { get { return navigation; } }
        public string Caption { get { return Text; } set { Text = value; } }
        /// <summary>Shows the frame; the navigation list holds the items of its ShowNavigationItem action.</summary>
        public void SetFrame(Frame frame)
        {
            FramePanel.SetFrame(frame);
            navigationAction = frame.Actions.OfType<SingleChoiceAction>().FirstOrDefault(a => a.Id == "ShowNavigationItem");
            navigation.Items.Clear();
            if (navigationAction != null) navigation.Items.AddRange(navigationAction.Items.ToArray());
        }
        /// <summary>Selects the item made from the navigation node (the first item without one), which shows its view.</summary>
        public void ShowNavigationItem(IModelNavigationItem node)
        {
            var item = navigation.Items.Cast<ChoiceActionItem>().FirstOrDefault(i => node == null || i.Model == node);
            if (item != null) navigation.SelectedItem = item;
        }
    }

    /// <summary>The control of a nested frame: its toolbar (which can be hidden) over its list.</summary>
    public class NestedFrameTemplate : XtraEditors.XtraUserControl, IFrameTemplate, ISupportActionsToolbarVisibility, IFrameTemplateHost
    {
        public NestedFrameTemplate() { Controls.Add(FramePanel); }
        public FramePanel FramePanel { get; } = new FramePanel();
        public bool ToolbarVisible { get; private set; } = true;
        public void SetVisible(bool isVisible) { ToolbarVisible = isVisible; FramePanel.Toolbar.Visible = isVisible; }
        public void SetFrame(Frame frame) { FramePanel.SetFrame(frame); }
    }

    public interface IBarActionItemsFactoryProvider
    {
        BarActionItemsFactory CreateBarActionItemsFactory(BarManager barManager);
    }

    /// <summary>The provider bar templates ask for their items' factory (replaceable by modules).</summary>
    public static class BarActionItemsFactoryProvider
    {
        class Default : IBarActionItemsFactoryProvider { public BarActionItemsFactory CreateBarActionItemsFactory(BarManager m) { return new BarActionItemsFactory(m); } }
        public static IBarActionItemsFactoryProvider Instance { get; set; } = new Default();
    }

    /// <summary>Makes the toolbar item of an action (a button running it, unless overridden).</summary>
    public class BarActionItemsFactory
    {
        public BarActionItemsFactory(BarManager manager) { Manager = manager; }
        public BarManager Manager { get; private set; }
        public BarActionBaseItem CreateItem(ActionBase action) { return CreateActionItem(action); }
        protected virtual BarActionBaseItem CreateActionItem(ActionBase action) { return new BarButtonActionItem(action, Manager); }
    }
}

namespace DevExpress.ExpressApp.Win.Templates.ActionContainers.Items
{
    /// <summary>The toolbar item (Control) of one action.</summary>
    public abstract class BarActionBaseItem : IDisposable
    {
        protected BarActionBaseItem(ActionBase action, BarManager manager) { Action = action; Manager = manager; }
        public ActionBase Action { get; private set; }
        public BarManager Manager { get; private set; }
        public BarItem Control { get; protected set; }
        public virtual void Dispose() { Control?.Dispose(); }
    }

    /// <summary>A button that runs its action (simple, popup, or the first item of a choice action).</summary>
    public class BarButtonActionItem : BarActionBaseItem
    {
        public BarButtonActionItem(ActionBase action, BarManager manager) : base(action, manager)
        {
            Control = new BarButtonItem(manager, action.Caption ?? action.Id) { Hint = action.ToolTip };
            Control.ItemClick += (s, e) => Run();
            action.Changed += (s, e) => { Control.Enabled = action.Enabled; Control.Visible = action.Active; };
        }
        void Run()
        {
            if (!string.IsNullOrEmpty(Action.ConfirmationMessage) && MessageBox.Show(Action.ConfirmationMessage, Action.Caption, MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            if (Action is SimpleAction) ((SimpleAction)Action).DoExecute();
            else if (Action is PopupWindowShowAction) ((PopupWindowShowAction)Action).ShowPopupWindow();
            else if (Action is SingleChoiceAction && ((SingleChoiceAction)Action).Items.Count > 0) ((SingleChoiceAction)Action).DoExecute(((SingleChoiceAction)Action).Items[0]);
        }
    }
}

namespace DevExpress.ExpressApp.Win.Templates.Bars.ActionControls
{
    /// <summary>The control of an action on a bar: a bar item, shown and enabled as the action is.</summary>
    public class BarItemActionControl<TBarItem> : IActionControl where TBarItem : BarItem
    {
        public BarItemActionControl() { }
        public BarItemActionControl(string actionId, TBarItem item) { ActionId = actionId; BarItem = item; }
        public string ActionId { get; private set; }
        public TBarItem BarItem { get; private set; }
        public string ConfirmationMessage { get; set; }
        public void BeginInit() { }
        /// <summary>Ends the setting up (the derived control then hooks its item's events).</summary>
        public void EndInit() { OnEndInit(); }
        protected virtual void OnEndInit() { }
        /// <summary>True unless a confirmation message is set and the user does not confirm it.</summary>
        protected bool IsConfirmed()
        {
            return string.IsNullOrEmpty(ConfirmationMessage) || MessageBox.Show(ConfirmationMessage, BarItem?.Caption, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }
        public void SetVisible(bool visible) { if (BarItem != null) BarItem.Visible = visible; }
        public void SetEnabled(bool enabled) { if (BarItem != null) BarItem.Enabled = enabled; }
    }
}

namespace DevExpress.ExpressApp.Win.SystemModule
{
    /// <summary>Shows or hides the frame's toolbar (when its template can).</summary>
    public class ToolbarVisibilityController : ViewController
    {
        public void SetToolbarVisibility(bool visible) { (Frame?.Template as ISupportActionsToolbarVisibility)?.SetVisible(visible); }
    }
}

// Namespaces the modules import without using a type of them.
namespace DevExpress.ExpressApp.Win.Templates.Bars { internal static class NamespaceAnchor { } }
namespace DevExpress.ExpressApp.Win.Templates.ActionItems { internal static class NamespaceAnchor { } }
