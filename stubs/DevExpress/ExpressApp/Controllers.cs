// Stand-in for DevExpress XAF (outside code, not available here): controllers. A controller belongs to
// a frame; it is activated (OnActivated, Activated) while all entries of its Active list are true and it
// fits the frame: a ViewController the frame's view (TargetViewType, TargetViewId, TargetViewNesting,
// TargetObjectType, TypeOfView), a WindowController the window (TargetWindowType).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;

namespace DevExpress.ExpressApp.Utils
{
    /// <summary>Named flags; the result is true when every flag is (or there is none). Changed tells when the result changes.</summary>
    public class BoolList
    {
        readonly Dictionary<string, bool> items = new Dictionary<string, bool>();
        public event EventHandler<EventArgs> Changed;
        public bool this[string key] { get { bool v; return !items.TryGetValue(key, out v) || v; } set { SetItemValue(key, value); } }
        public bool ResultValue { get { return items.Values.All(v => v); } }
        public void SetItemValue(string key, bool value)
        {
            bool old = ResultValue;
            items[key] = value;
            if (old != ResultValue) Changed?.Invoke(this, EventArgs.Empty);
        }
        public void RemoveItem(string key)
        {
            bool old = ResultValue;
            items.Remove(key);
            if (old != ResultValue) Changed?.Invoke(this, EventArgs.Empty);
        }
        public static implicit operator bool(BoolList list) { return list.ResultValue; }
        public override string ToString() { return string.Join(", ", items.Select(i => i.Key + "=" + i.Value)); }
    }
}

namespace DevExpress.ExpressApp
{
    using DevExpress.ExpressApp.Utils;

    public enum WindowType { Any, Main, Child }

    /// <summary>A controller's actions; adding one makes the controller its owner (once).</summary>
    public class ActionList : Collection<ActionBase>
    {
        readonly Controller owner;
        internal ActionList(Controller owner) { this.owner = owner; }
        protected override void InsertItem(int index, ActionBase item)
        {
            if (Contains(item)) return;
            item.Controller = owner;
            base.InsertItem(index, item);
        }
        public ActionBase this[string id] { get { return this.FirstOrDefault(a => a.Id == id); } }
    }

    public class Controller : Component
    {
        XafApplication application;
        bool activated, suspended;

        public Controller()
        {
            Actions = new ActionList(this);
            Active.Changed += (s, e) => UpdateActivation();
        }
        public BoolList Active { get; } = new BoolList();
        public ActionList Actions { get; private set; }
        public Frame Frame { get; private set; }
        public XafApplication Application { get { return application ?? Frame?.Application; } internal set { application = value; } }
        public string Name { get { return GetType().FullName; } }
        /// <summary>Whether OnActivated ran (and OnDeactivated has not run since).</summary>
        public bool IsActivated { get { return activated; } }
        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler FrameAssigned;

        protected void RegisterActions(IContainer container)
        {
            if (container != null) foreach (var a in container.Components.OfType<ActionBase>()) Actions.Add(a);
        }
        protected void RegisterActions(params ActionBase[] actions) { foreach (var a in actions) Actions.Add(a); }

        internal void SetFrame(Frame frame)
        {
            Frame = frame;
            OnFrameAssigned();
            FrameAssigned?.Invoke(this, EventArgs.Empty);
        }
        protected virtual void OnFrameAssigned() { }
        protected virtual void OnActivated() { }
        protected virtual void OnDeactivated() { }
        /// <summary>Whether the controller fits its frame as it is now.</summary>
        internal virtual bool FitsFrame { get { return Frame != null; } }

        /// <summary>While suspended (the frame is changing its view) activation waits.</summary>
        internal void Suspend() { suspended = true; }
        internal void Resume() { suspended = false; UpdateActivation(); }
        internal void UpdateActivation() { if (!suspended) SetActivated(Active && FitsFrame); }
        internal void Deactivate() { SetActivated(false); }
        void SetActivated(bool should)
        {
            if (should == activated) return;
            activated = should;
            if (should)
            {
                OnActivated();
                if (activated) Activated?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnDeactivated();
                Deactivated?.Invoke(this, EventArgs.Empty);
            }
            UpdateActionStates();
        }
        internal void UpdateActionStates() { foreach (var a in Actions) a.UpdateState(); }
    }

    /// <summary>A controller for the views fitting its targets.</summary>
    public class ViewController : Controller
    {
        public string TargetViewId { get; set; }
        public Type TargetObjectType { get; set; }
        public ViewType TargetViewType { get; set; }
        public Nesting TargetViewNesting { get; set; }
        public Type TypeOfView { get; set; }
        public View View { get { return Frame?.View; } }
        public IObjectSpace ObjectSpace { get { return View?.ObjectSpace; } }
        public event EventHandler ViewControlsCreated;

        internal override bool FitsFrame { get { return View != null && View.Fits(TargetViewType, TypeOfView, TargetViewId, TargetViewNesting, TargetObjectType); } }
        /// <summary>Called when the frame is about to show the view (activation follows).</summary>
        protected internal virtual void OnViewChanging(View view) { }
        protected virtual void OnViewControlsCreated() { }
        internal void RaiseViewControlsCreated()
        {
            OnViewControlsCreated();
            ViewControlsCreated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ViewController<TView> : ViewController where TView : View
    {
        public ViewController() { TypeOfView = typeof(TView); }
        public new TView View { get { return base.View as TView; } }
    }

    /// <summary>A controller of windows (the main window or the others, by TargetWindowType).</summary>
    public class WindowController : Controller
    {
        public WindowType TargetWindowType { get; set; }
        public Window Window { get { return Frame as Window; } }
        internal override bool FitsFrame
        {
            get { return Window != null && (TargetWindowType == WindowType.Any || (TargetWindowType == WindowType.Main) == Window.IsMain); }
        }
    }
}
