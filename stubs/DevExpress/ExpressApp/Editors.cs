// Stand-in for DevExpress XAF (outside code, not available here): view items, property editors (a
// control bound to one member of the current object) and list editors (a control showing a collection).
// The platform layer (ExpressAppWin) supplies the controls.
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Editors
{
    public enum SelectionType { None, FocusedObject, MultipleSelection, Full }

    /// <summary>The editor is used for members of the type (the default one when isDefault).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class PropertyEditorAttribute : Attribute
    {
        public PropertyEditorAttribute(Type propertyType, bool isDefaultEditor) { PropertyType = propertyType; IsDefaultEditor = isDefaultEditor; }
        public PropertyEditorAttribute(Type propertyType, string editorAlias, bool isDefaultEditor) : this(propertyType, isDefaultEditor) { EditorAlias = editorAlias; }
        public Type PropertyType { get; private set; }
        public string EditorAlias { get; private set; }
        public bool IsDefaultEditor { get; private set; }
    }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ListEditorAttribute : Attribute
    {
        public ListEditorAttribute(Type listElementType, bool isDefault) { ListElementType = listElementType; IsDefault = isDefault; }
        public Type ListElementType { get; private set; }
        public bool IsDefault { get; private set; }
    }

    /// <summary>A part of a detail view that owns one control.</summary>
    public abstract class ViewItem : IDisposable
    {
        object currentObject;
        protected ViewItem(Type objectType, string id) { ObjectType = objectType; Id = id; }
        public string Id { get; private set; }
        public string Caption { get; set; }
        public Type ObjectType { get; private set; }
        public View View { get; internal set; }
        public XafApplication Application { get; internal set; }
        public object Control { get; private set; }
        public event EventHandler<EventArgs> ControlCreated;
        public object CurrentObject
        {
            get { return currentObject; }
            set { if (currentObject == value) return; currentObject = value; OnCurrentObjectChanged(); }
        }
        protected virtual void OnCurrentObjectChanged() { }
        public void CreateControl()
        {
            if (Control != null) return;
            Control = CreateControlCore();
            OnControlCreated();
        }
        protected abstract object CreateControlCore();
        protected virtual void OnControlCreated() { ControlCreated?.Invoke(this, EventArgs.Empty); }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() { Dispose(true); }
    }

    /// <summary>Shows and edits the member PropertyName of the current object.</summary>
    public abstract class PropertyEditor : ViewItem
    {
        protected PropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model.Id)
        {
            Model = model;
            PropertyName = model.PropertyName;
            Caption = model.Caption;
            MemberInfo = XafTypesInfo.Instance.FindTypeInfo(objectType).FindMember(PropertyName);
            AllowEdit["Model"] = model.AllowEdit;
            AllowEdit.Changed += (s, e) => OnAllowEditChanged();
        }
        public IModelMemberViewItem Model { get; private set; }
        public string PropertyName { get; private set; }
        public IMemberInfo MemberInfo { get; private set; }
        public BoolList AllowEdit { get; } = new BoolList();
        public event EventHandler ValueStored;

        /// <summary>The member's value on the current object.</summary>
        public object PropertyValue
        {
            get { return CurrentObject == null ? null : MemberInfo.GetValue(CurrentObject); }
            set
            {
                if (CurrentObject == null) return;
                Storing = true;
                try { MemberInfo.SetValue(CurrentObject, value); } finally { Storing = false; }
                ValueStored?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>While the editor stores its value (the object's change notification is its own).</summary>
        internal bool Storing { get; private set; }
        protected override void OnCurrentObjectChanged() { base.OnCurrentObjectChanged(); ReadValue(); }
        protected virtual void OnAllowEditChanged() { }
        /// <summary>Shows the member's value in the control.</summary>
        public void ReadValue() { if (Control != null) ReadValueCore(); }
        /// <summary>Stores the control's value in the member.</summary>
        public void WriteValue() { if (Control != null && CurrentObject != null) WriteValueCore(); }
        protected abstract void ReadValueCore();
        protected abstract void WriteValueCore();
        protected virtual void OnControlValueChanged() { }
        protected override void OnControlCreated() { ReadValue(); base.OnControlCreated(); }
    }

    /// <summary>A collection member shown as a nested list view in its own frame.</summary>
    public class ListPropertyEditor : PropertyEditor
    {
        public ListPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        public ListView ListView { get; private set; }
        public NestedFrame Frame { get; private set; }
        /// <summary>Creates the nested frame and list view (on first use) and returns the list's control.</summary>
        protected override object CreateControlCore()
        {
            var app = Application;
            if (Frame == null && app != null)
            {
                var cls = app.Model.BOModel[ObjectType.FullName];
                while (cls.OwnMembers[PropertyName] == null) cls = cls.BaseClass; // the class that declares the collection
                var model = (IModelListView)app.Model.Views[cls.TypeInfo.Name + "_" + PropertyName + "_ListView"];
                var source = new PropertyCollectionSource(View.ObjectSpace, ObjectType, CurrentObject, MemberInfo);
                ListView = app.CreateListView(model.Id, source, false);
                Frame = app.CreateNestedFrame(this, TemplateContext.NestedFrame);
                Frame.CreateTemplate();
                Frame.SetView(ListView);
                ListView.CreateControls();
            }
            return (Frame?.Template as System.Windows.Forms.Control) ?? ListView?.Control;
        }
        protected override void ReadValueCore() { }
        protected override void WriteValueCore() { }
        protected override void Dispose(bool disposing) { Frame?.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>Shows a collection in a control; tells its list view which object is focused and which are selected.</summary>
    public abstract class ListEditor : IDisposable
    {
        object dataSource, focusedObject;
        protected ListEditor() { }
        protected ListEditor(IModelListView model) { Model = model; }
        public IModelListView Model { get; private set; }
        public object Control { get; private set; }
        public event EventHandler FocusedObjectChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler ControlsCreated;
        /// <summary>Raised when the user asks to open the focused object (e.g. a double click).</summary>
        public event EventHandler ProcessSelectedItem;
        protected void OnProcessSelectedItem() { ProcessSelectedItem?.Invoke(this, EventArgs.Empty); }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; if (Control != null) AssignDataSourceToControl(value); }
        }
        public virtual object FocusedObject
        {
            get { return focusedObject; }
            set { if (focusedObject == value) return; focusedObject = value; FocusedObjectChanged?.Invoke(this, EventArgs.Empty); }
        }
        public object CreateControls()
        {
            if (Control == null)
            {
                Control = CreateControlsCore();
                if (dataSource != null) AssignDataSourceToControl(dataSource);
                OnControlsCreated();
            }
            return Control;
        }
        protected abstract object CreateControlsCore();
        protected abstract void AssignDataSourceToControl(object dataSource);
        protected virtual void OnControlsCreated() { ControlsCreated?.Invoke(this, EventArgs.Empty); }
        protected void OnSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }
        public abstract void Refresh();
        public abstract IList GetSelectedObjects();
        public abstract IContextMenuTemplate ContextMenuTemplate { get; }
        public abstract SelectionType SelectionType { get; }
        public virtual void Dispose() { (Control as IDisposable)?.Dispose(); Control = null; }
    }

    /// <summary>A list editor that needs its collection source and application.</summary>
    public interface IComplexListEditor
    {
        void Setup(CollectionSourceBase collectionSource, XafApplication application);
    }
}
