// Stand-in for DevExpress XAF (outside code, not available here): actions, the commands controllers
// offer. An action is active while its controller is active and its targets fit the frame's view,
// enabled while the view's selection fits SelectionDependencyType and TargetObjectsCriteria; running it
// raises Execute, then shows the view the handler put into ShowViewParameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Actions
{
    public enum SelectionDependencyType { Independent, RequireSingleObject, RequireMultipleObjects }
    public enum PredefinedCategory { Unspecified, Edit, RecordEdit, View, Tools, Search, Filters, ObjectsCreation, Export, Reports, PopupActions }

    public abstract class ActionBase : Component
    {
        protected ActionBase(IContainer container) { container?.Add(this); Active.Changed += OnStateChanged; Enabled.Changed += OnStateChanged; }
        protected ActionBase(Controller owner, string id, string category) : this((IContainer)null)
        {
            Id = id;
            Category = category;
            owner?.Actions.Add(this);
        }
        protected ActionBase(Controller owner, string id, PredefinedCategory category) : this(owner, id, category.ToString()) { }

        public string Id { get; set; }
        public string Caption { get; set; }
        public string ShortCaption { get; set; }
        public string Category { get; set; }
        public string ConfirmationMessage { get; set; }
        public string ImageName { get; set; }
        public string ToolTip { get; set; }
        public string Shortcut { get; set; }
        public bool QuickAccess { get; set; }
        public object Tag { get; set; }
        public string TargetViewId { get; set; }
        public ViewType TargetViewType { get; set; }
        public Nesting TargetViewNesting { get; set; }
        public Type TargetObjectType { get; set; }
        public Type TypeOfView { get; set; }
        public string TargetObjectsCriteria { get; set; }
        public SelectionDependencyType SelectionDependencyType { get; set; }
        public BoolList Active { get; } = new BoolList();
        public BoolList Enabled { get; } = new BoolList();
        public Controller Controller { get; internal set; }
        public XafApplication Application { get { return Controller?.Application; } }
        /// <summary>Raised when Active or Enabled change (the toolbar shows the action's state).</summary>
        public event EventHandler Changed;
        public event EventHandler<ActionBaseEventArgs> Executed;

        void OnStateChanged(object sender, EventArgs e) { Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>Sets Active from the controller and the frame's view, and (when active) Enabled from the view's selection.</summary>
        public void UpdateState()
        {
            var view = Controller?.Frame?.View;
            Active["Controller active"] = Controller != null && Controller.IsActivated;
            Active["View fits"] = view == null ? TargetViewType == ViewType.Any && TargetObjectType == null
                : view.Fits(TargetViewType, TypeOfView, TargetViewId, TargetViewNesting, TargetObjectType);
            if (!Active) return;
            var selected = view?.SelectedObjects ?? new object[0];
            Enabled["Selection"] = SelectionDependencyType == SelectionDependencyType.Independent
                || (SelectionDependencyType == SelectionDependencyType.RequireSingleObject ? selected.Count == 1 : selected.Count > 0);
            var criteria = CriteriaOperator.Parse(TargetObjectsCriteria);
            Enabled["Criteria"] = selected.Cast<object>().All(o => CriteriaOperator.Fit(criteria, o));
        }

        /// <summary>Raises the handler with the view's selection, then shows the view the handler asked for.</summary>
        protected void Run<T>(T args, Action<T> raise) where T : ActionBaseEventArgs
        {
            var view = Controller?.Frame?.View;
            args.CurrentObject = view?.CurrentObject;
            args.SelectedObjects = view?.SelectedObjects ?? new object[0];
            raise(args);
            Executed?.Invoke(this, args);
            if (args.ShowViewParameters.CreatedView != null && Application != null)
                Application.ShowViewStrategy.ShowView(args.ShowViewParameters, new ShowViewSource(Controller.Frame, this));
        }
        public override string ToString() { return Id; }
    }

    public class ActionBaseEventArgs : EventArgs
    {
        public ActionBaseEventArgs(ActionBase action) { Action = action; }
        public ActionBase Action { get; private set; }
        public ShowViewParameters ShowViewParameters { get; } = new ShowViewParameters();
        public object CurrentObject { get; internal set; }
        public IList SelectedObjects { get; internal set; }
    }

    public class SimpleActionExecuteEventArgs : ActionBaseEventArgs
    {
        public SimpleActionExecuteEventArgs(ActionBase action) : base(action) { }
    }
    public delegate void SimpleActionExecuteEventHandler(object sender, SimpleActionExecuteEventArgs e);

    public class SimpleAction : ActionBase
    {
        public SimpleAction(IContainer container) : base(container) { }
        public SimpleAction(Controller owner, string id, string category) : base(owner, id, category) { }
        public SimpleAction(Controller owner, string id, PredefinedCategory category) : base(owner, id, category) { }
        public event SimpleActionExecuteEventHandler Execute;
        public void DoExecute() { Run(new SimpleActionExecuteEventArgs(this), a => Execute?.Invoke(this, a)); }
    }

    public class ChoiceActionItem
    {
        public ChoiceActionItem(string caption, object data) { Caption = caption; Data = data; }
        public ChoiceActionItem(IModelNode model, object data) : this(model.GetValue<string>("Caption"), data) { Model = model; }
        public string Caption { get; set; }
        public object Data { get; set; }
        /// <summary>The model node the item was made from (e.g. a navigation item).</summary>
        public IModelNode Model { get; private set; }
        public override string ToString() { return Caption; }
    }
    public class ChoiceActionItemCollection : Collection<ChoiceActionItem> { }

    public class SingleChoiceActionExecuteEventArgs : SimpleActionExecuteEventArgs
    {
        public SingleChoiceActionExecuteEventArgs(ActionBase action, ChoiceActionItem selectedItem) : base(action) { SelectedChoiceActionItem = selectedItem; }
        public ChoiceActionItem SelectedChoiceActionItem { get; private set; }
    }
    public delegate void SingleChoiceActionExecuteEventHandler(object sender, SingleChoiceActionExecuteEventArgs e);

    /// <summary>An action with a list of items; running it with one of them raises Execute.</summary>
    public class SingleChoiceAction : ActionBase
    {
        public SingleChoiceAction(IContainer container) : base(container) { }
        public SingleChoiceAction(Controller owner, string id, string category) : base(owner, id, category) { }
        public SingleChoiceAction(Controller owner, string id, PredefinedCategory category) : base(owner, id, category) { }
        public ChoiceActionItemCollection Items { get; } = new ChoiceActionItemCollection();
        public bool ShowItemsOnClick { get; set; }
        public ChoiceActionItem SelectedItem { get; set; }
        public event SingleChoiceActionExecuteEventHandler Execute;
        public void DoExecute(ChoiceActionItem item)
        {
            SelectedItem = item;
            Run(new SingleChoiceActionExecuteEventArgs(this, item), a => Execute?.Invoke(this, a));
        }
    }

    public class ParametrizedActionExecuteEventArgs : ActionBaseEventArgs
    {
        public ParametrizedActionExecuteEventArgs(ActionBase action, object value) : base(action) { ParameterCurrentValue = value; }
        public object ParameterCurrentValue { get; private set; }
    }
    public delegate void ParametrizedActionExecuteEventHandler(object sender, ParametrizedActionExecuteEventArgs e);

    /// <summary>An action with an input value of ValueType (e.g. a search text).</summary>
    public class ParametrizedAction : ActionBase
    {
        public ParametrizedAction(IContainer container) : base(container) { }
        public ParametrizedAction(Controller owner, string id, string category, Type valueType) : base(owner, id, category) { ValueType = valueType; }
        public ParametrizedAction(Controller owner, string id, PredefinedCategory category, Type valueType) : this(owner, id, category.ToString(), valueType) { }
        public Type ValueType { get; set; }
        public object Value { get; set; }
        public event ParametrizedActionExecuteEventHandler Execute;
        public void DoExecute(object value)
        {
            Value = value;
            Run(new ParametrizedActionExecuteEventArgs(this, value), a => Execute?.Invoke(this, a));
        }
    }

    public class CustomizePopupWindowParamsEventArgs : EventArgs
    {
        public CustomizePopupWindowParamsEventArgs(PopupWindowShowAction action) { Action = action; }
        public PopupWindowShowAction Action { get; private set; }
        public XafApplication Application { get { return Action.Application; } }
        public View View { get; set; }
        public SystemModule.DialogController DialogController { get; set; }
    }
    public delegate void CustomizePopupWindowParamsEventHandler(object sender, CustomizePopupWindowParamsEventArgs e);

    public class PopupWindowShowActionExecuteEventArgs : ActionBaseEventArgs
    {
        public PopupWindowShowActionExecuteEventArgs(ActionBase action, Window popupWindow) : base(action) { PopupWindow = popupWindow; }
        public Window PopupWindow { get; private set; }
        public IList PopupWindowViewSelectedObjects { get { return PopupWindow?.View?.SelectedObjects ?? new object[0]; } }
    }
    public delegate void PopupWindowShowActionExecuteEventHandler(object sender, PopupWindowShowActionExecuteEventArgs e);

    /// <summary>Shows the view CustomizePopupWindowParams gives in a modal window; OK there raises Execute.</summary>
    public class PopupWindowShowAction : ActionBase
    {
        public PopupWindowShowAction(IContainer container) : base(container) { }
        public PopupWindowShowAction(Controller owner, string id, string category) : base(owner, id, category) { }
        public PopupWindowShowAction(Controller owner, string id, PredefinedCategory category) : base(owner, id, category) { }
        public string AcceptButtonCaption { get; set; }
        public string CancelButtonCaption { get; set; }
        public event CustomizePopupWindowParamsEventHandler CustomizePopupWindowParams;
        public event PopupWindowShowActionExecuteEventHandler Execute;

        public void ShowPopupWindow()
        {
            var p = new CustomizePopupWindowParamsEventArgs(this) { DialogController = new SystemModule.DialogController() };
            CustomizePopupWindowParams?.Invoke(this, p);
            if (p.View == null) return;
            var dialog = p.DialogController;
            dialog.Accepting += (s, e) => DoExecute(dialog.Window);
            var svp = new ShowViewParameters(p.View) { TargetWindow = TargetWindow.NewModalWindow, Context = TemplateContext.PopupWindow };
            svp.Controllers.Add(dialog);
            Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(Controller.Frame, this));
        }
        public void DoExecute(Window popupWindow) { Run(new PopupWindowShowActionExecuteEventArgs(this, popupWindow), a => Execute?.Invoke(this, a)); }
    }
}

namespace DevExpress.ExpressApp.Templates.ActionControls.Binding
{
    using DevExpress.ExpressApp.Actions;

    /// <summary>Keeps an action's control in step with the action (shown while active, usable while enabled).</summary>
    public class ActionBinding : IDisposable
    {
        public ActionBinding(ActionBase action, ActionControls.IActionControl actionControl)
        {
            Action = action;
            ActionControl = actionControl;
            actionControl.ConfirmationMessage = action.ConfirmationMessage;
            action.Changed += Action_Changed;
            Action_Changed(action, EventArgs.Empty);
        }
        public ActionBase Action { get; private set; }
        public ActionControls.IActionControl ActionControl { get; private set; }
        void Action_Changed(object sender, EventArgs e) { ActionControl.SetVisible(Action.Active); ActionControl.SetEnabled(Action.Enabled); }
        public virtual void Dispose() { Action.Changed -= Action_Changed; }
    }
}

namespace DevExpress.ExpressApp.Templates.ActionControls
{
    public interface IActionControl
    {
        string ActionId { get; }
        string ConfirmationMessage { get; set; }
        void SetVisible(bool visible);
        void SetEnabled(bool enabled);
    }
}
