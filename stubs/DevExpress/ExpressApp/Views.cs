// Stand-in for DevExpress XAF (outside code, not available here): the shapes of views, frames,
// controllers and actions that the data modules' controllers use. Showing views is the
// application's part and not done here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp
{
    public abstract class View : IDisposable
    {
        protected View(IObjectSpace objectSpace, string id) { ObjectSpace = objectSpace; Id = id; }
        public string Id { get; set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public virtual object CurrentObject { get; set; }
        public virtual void Dispose() { }
    }
    public abstract class ObjectView : View
    {
        protected ObjectView(IObjectSpace objectSpace, Type objectType, string id) : base(objectSpace, id) { ObjectTypeInfo = XafTypesInfo.Instance.FindTypeInfo(objectType); }
        public ITypeInfo ObjectTypeInfo { get; private set; }
    }
    public class ListView : ObjectView
    {
        public ListView(CollectionSourceBase collectionSource, string id) : base(collectionSource.ObjectSpace, collectionSource.ObjectType, id) { CollectionSource = collectionSource; }
        public CollectionSourceBase CollectionSource { get; private set; }
    }
    public class DetailView : ObjectView
    {
        public DetailView(IObjectSpace objectSpace, object obj, string id) : base(objectSpace, obj.GetType(), id) { CurrentObject = obj; }
    }

    /// <summary>A window or nested frame showing a view with its controllers.</summary>
    public class Frame : IDisposable
    {
        public Frame(XafApplication application, IEnumerable<Controller> controllers)
        {
            Application = application;
            Controllers = controllers.ToList();
            foreach (var c in Controllers) c.SetFrame(this);
        }
        public XafApplication Application { get; private set; }
        public View View { get; protected set; }
        public List<Controller> Controllers { get; private set; }
        public T GetController<T>() where T : Controller { return Controllers.OfType<T>().FirstOrDefault(); }
        public virtual void Dispose() { }
    }

    public class Controller : Component
    {
        public Frame Frame { get; private set; }
        public XafApplication Application { get { return Frame == null ? null : Frame.Application; } }
        public List<ActionBase> Actions { get; } = new List<ActionBase>();
        internal void SetFrame(Frame frame) { Frame = frame; OnFrameAssigned(); }
        protected virtual void OnFrameAssigned() { }
        protected virtual void OnActivated() { }
        protected virtual void OnDeactivated() { }
    }

    /// <summary>A controller for views fitting its targets (view id, object type, view type).</summary>
    public class ViewController : Controller
    {
        public string TargetViewId { get; set; }
        public Type TargetObjectType { get; set; }
        public ViewType TargetViewType { get; set; }
        public View View { get { return Frame == null ? null : Frame.View; } }
        public IObjectSpace ObjectSpace { get { return View == null ? null : View.ObjectSpace; } }
        protected virtual void OnViewControlsCreated() { }
    }
    public class ViewController<TView> : ViewController where TView : View
    {
        public new TView View { get { return base.View as TView; } }
    }
    public enum ViewType { Any, ListView, DetailView, DashboardView }
}

namespace DevExpress.ExpressApp.Actions
{
    public abstract class ActionBase : Component
    {
        protected ActionBase(Controller owner, string id) { Id = id; owner?.Actions.Add(this); }
        public string Id { get; private set; }
        public string Caption { get; set; }
    }

    public class ChoiceActionItem
    {
        public ChoiceActionItem(string caption, object data) { Caption = caption; Data = data; }
        public string Caption { get; set; }
        public object Data { get; set; }
    }

    public class SingleChoiceAction : ActionBase
    {
        public SingleChoiceAction(Controller owner, string id) : base(owner, id) { }
        public List<ChoiceActionItem> Items { get; } = new List<ChoiceActionItem>();
    }
}

namespace DevExpress.ExpressApp.SystemModule
{
    /// <summary>Offers New for the view's class; its items' Data are the types that can be created.</summary>
    public class NewObjectViewController : ViewController
    {
        public NewObjectViewController() { NewObjectAction = new SingleChoiceAction(this, "New"); }
        public SingleChoiceAction NewObjectAction { get; private set; }
    }
}
