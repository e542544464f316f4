// Stand-in for DevExpress XAF (outside code, not available here): views. A view shows objects of an
// object space: a ListView its collection source through a list editor, a DetailView one object through
// its view items. CreateControls builds the controls (raising ControlsCreated); showing them is the
// window's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp
{
    public enum ViewType { Any, ListView, DetailView, DashboardView }
    public enum Nesting { Any, Root, Nested }

    public abstract class View : IDisposable
    {
        object currentObject;
        protected View(bool isRoot) { IsRoot = isRoot; }
        protected View(IObjectSpace objectSpace, string id, bool isRoot = true) : this(isRoot) { ObjectSpace = objectSpace; Id = id; }

        public string Id { get; set; }
        public string Caption { get; set; }
        public bool IsRoot { get; private set; }
        public IObjectSpace ObjectSpace { get; protected set; }
        public IModelView Model { get; protected set; }
        public virtual ITypeInfo ObjectTypeInfo { get { return null; } }
        public object Control { get; private set; }
        public bool IsDisposed { get; private set; }
        public BoolList AllowEdit { get; } = new BoolList();
        public BoolList AllowNew { get; } = new BoolList();
        public BoolList AllowDelete { get; } = new BoolList();

        public event EventHandler CurrentObjectChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ControlsCreated;
        public event EventHandler ModelSaved;
        public event EventHandler Closed;

        public virtual object CurrentObject
        {
            get { return currentObject; }
            set { if (currentObject == value) return; currentObject = value; OnCurrentObjectChanged(); }
        }
        /// <summary>The objects the view's actions work on (the current object unless the view selects several).</summary>
        public virtual IList SelectedObjects { get { return CurrentObject == null ? new object[0] : new[] { CurrentObject }; } }

        protected virtual void OnCurrentObjectChanged() { CurrentObjectChanged?.Invoke(this, EventArgs.Empty); OnSelectionChanged(); }
        protected void OnSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }

        public void CreateControls()
        {
            if (Control != null) return;
            Control = CreateControlsCore();
            ControlsCreated?.Invoke(this, EventArgs.Empty);
        }
        protected abstract object CreateControlsCore();
        protected abstract void LoadModelCore();
        public void Refresh() { RefreshCore(); }
        protected abstract void RefreshCore();
        public void SaveModel() { SaveModelCore(); ModelSaved?.Invoke(this, EventArgs.Empty); }
        protected abstract void SaveModelCore();
        /// <summary>Forgets the controls (their owner disposes them).</summary>
        public virtual void BreakLinksToControls() { Control = null; }
        /// <summary>
        /// Closed is raised and the view disposed with nothing able to stop it: no Closing event
        /// comes first, unlike XAF's View, which raises Closing before Closed.
        /// </summary>
        public void Close() { Closed?.Invoke(this, EventArgs.Empty); Dispose(); }

        /// <summary>Whether a controller or action with these targets applies to this view.</summary>
        internal bool Fits(ViewType viewType, Type typeOfView, string viewId, Nesting nesting, Type objectType)
        {
            return (viewType == ViewType.Any || (viewType == ViewType.ListView && this is ListView) || (viewType == ViewType.DetailView && this is DetailView))
                && (typeOfView == null || typeOfView.IsInstanceOfType(this))
                && (string.IsNullOrEmpty(viewId) || viewId == Id)
                && (nesting == Nesting.Any || (nesting == Nesting.Root) == IsRoot)
                && (objectType == null || (ObjectTypeInfo != null && objectType.IsAssignableFrom(ObjectTypeInfo.Type)));
        }

        public virtual void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            BreakLinksToControls();
        }
    }

    public abstract class ObjectView : View
    {
        readonly ITypeInfo typeInfo;
        protected ObjectView(IObjectSpace objectSpace, Type objectType, IModelObjectView model, bool isRoot) : base(objectSpace, model?.Id, isRoot)
        {
            typeInfo = XafTypesInfo.Instance.FindTypeInfo(objectType);
            base.Model = model;
            Caption = model?.Caption;
        }
        public override ITypeInfo ObjectTypeInfo { get { return typeInfo; } }
        public new IModelObjectView Model { get { return (IModelObjectView)base.Model; } }
        /// <summary>
        /// Model settings are neither loaded nor saved in this stub, so SaveModel only raises
        /// ModelSaved; in XAF a list view, for one, stores its editor's column layout in the model.
        /// </summary>
        protected override void LoadModelCore() { }
        protected override void SaveModelCore() { }
    }

    /// <summary>A view made of view items.</summary>
    public abstract class CompositeView : ObjectView
    {
        protected CompositeView(IObjectSpace objectSpace, Type objectType, IModelObjectView model, bool isRoot) : base(objectSpace, objectType, model, isRoot) { }
        public List<ViewItem> Items { get; } = new List<ViewItem>();
        public IList<T> GetItems<T>() { return Items.OfType<T>().ToList(); }
        public ViewItem FindItem(string id) { return Items.FirstOrDefault(i => i.Id == id); }
        protected override void RefreshCore() { foreach (var p in Items.OfType<PropertyEditor>()) p.ReadValue(); }
        public override void Dispose() { foreach (var i in Items) i.Dispose(); base.Dispose(); }
    }

    /// <summary>The objects of a collection source, shown by its list editor.</summary>
    public class ListView : CompositeView
    {
        /// <summary>The detail view of the current object, where the list shows one beside it (made by CreateEditView as the current object changes).</summary>
        public DetailView EditView { get; private set; }
        internal Func<object, DetailView> CreateEditView;
        internal event EventHandler EditViewChanged;
        public ListView(IModelListView model, CollectionSourceBase collectionSource, ListEditor editor, bool isRoot)
            : base(collectionSource.ObjectSpace, collectionSource.ObjectType, model, isRoot)
        {
            CollectionSource = collectionSource;
            Editor = editor;
            if (editor != null)
            {
                editor.FocusedObjectChanged += (s, e) => CurrentObject = editor.FocusedObject;
                editor.SelectionChanged += (s, e) => OnSelectionChanged();
                collectionSource.CollectionChanged += (s, e) => editor.DataSource = collectionSource.Collection;
            }
        }
        public CollectionSourceBase CollectionSource { get; private set; }
        public ListEditor Editor { get; private set; }
        public new IModelListView Model { get { return (IModelListView)base.Model; } }
        public override IList SelectedObjects { get { return Editor != null ? Editor.GetSelectedObjects() : base.SelectedObjects; } }
        protected override object CreateControlsCore()
        {
            if (Editor == null) return null;
            var control = Editor.CreateControls();
            Editor.DataSource = CollectionSource.Collection;
            return control;
        }
        protected override void OnCurrentObjectChanged()
        {
            if (CreateEditView != null)
            {
                EditView?.Dispose();
                EditView = CurrentObject == null ? null : CreateEditView(CurrentObject);
                EditViewChanged?.Invoke(this, EventArgs.Empty);
            }
            base.OnCurrentObjectChanged();
        }
        protected override void RefreshCore() { CollectionSource.Reload(); Editor?.Refresh(); }
        public override void Dispose() { EditView?.Dispose(); Editor?.Dispose(); CollectionSource.Dispose(); base.Dispose(); }
    }

    /// <summary>One object, shown by one view item per visible member.</summary>
    public class DetailView : CompositeView
    {
        INotifyPropertyChanged followed;
        /// <summary>
        /// The object type is taken from obj, so a null obj throws here; XAF's DetailView takes the
        /// type from the model's class and accepts a null object.
        /// </summary>
        public DetailView(IModelDetailView model, IObjectSpace objectSpace, object obj, bool isRoot)
            : base(objectSpace, obj.GetType(), model, isRoot)
        {
            CurrentObject = obj;
        }
        public new IModelDetailView Model { get { return (IModelDetailView)base.Model; } }
        protected override void OnCurrentObjectChanged()
        {
            Follow(CurrentObject as INotifyPropertyChanged);
            foreach (var i in Items) i.CurrentObject = CurrentObject;
            base.OnCurrentObjectChanged();
        }
        /// <summary>The editors show what code changes on the object (its change notifications).</summary>
        void Follow(INotifyPropertyChanged obj)
        {
            if (followed != null) followed.PropertyChanged -= ObjectChanged;
            followed = obj;
            if (obj != null) obj.PropertyChanged += ObjectChanged;
        }
        void ObjectChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var p in Items.OfType<PropertyEditor>().Where(p => !p.Storing && (string.IsNullOrEmpty(e.PropertyName) || p.PropertyName == e.PropertyName)))
                p.ReadValue();
        }
        public override void Dispose() { Follow(null); base.Dispose(); }
        /// <summary>The items' controls, in item order (laid out by the window).</summary>
        protected override object CreateControlsCore()
        {
            // The controls are returned as a plain list; in XAF a detail view's control is one
            // layout control built from the model's layout.
            foreach (var i in Items) { i.CurrentObject = CurrentObject; i.CreateControl(); }
            return Items.Select(i => i.Control).Where(c => c != null).ToList();
        }
    }
}
