// Stand-in for DevExpress XAF for WinForms (outside code, not available here): property editors bound
// to a control property, the grid and tree list editors, the lookup editor and the member picker.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>
    /// A property editor whose control shows the member through its ControlBindingProperty: reading sets
    /// that property, and its change event (e.g. EditValueChanged) writes the value back.
    /// </summary>
    public abstract class WinPropertyEditor : PropertyEditor
    {
        bool reading;
        protected WinPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        public string ControlBindingProperty { get; set; }
        public new Control Control { get { return (Control)base.Control; } }
        PropertyInfo Binding { get { return ControlBindingProperty == null ? null : Control?.GetType().GetProperty(ControlBindingProperty); } }

        protected override void OnControlCreated()
        {
            var changed = ControlBindingProperty == null ? null : Control.GetType().GetEvent(ControlBindingProperty + "Changed");
            changed?.AddEventHandler(Control, new EventHandler((s, e) => { if (!reading && AllowEdit) { OnControlValueChanged(); WriteValue(); } }));
            base.OnControlCreated();
            OnAllowEditChanged();
        }
        protected override void ReadValueCore()
        {
            reading = true;
            try { Binding?.SetValue(Control, PropertyValue, null); } finally { reading = false; }
        }
        protected override void WriteValueCore() { if (Binding != null) PropertyValue = Binding.GetValue(Control, null); }
    }

    /// <summary>A property editor with an XtraEditors editor: bound through EditValue, read-only unless AllowEdit.</summary>
    public abstract class DXPropertyEditor : WinPropertyEditor
    {
        protected DXPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { ControlBindingProperty = "EditValue"; }
        public new BaseEdit Control { get { return (BaseEdit)base.Control; } }
        protected override void OnAllowEditChanged()
        {
            base.OnAllowEditChanged();
            if (Control != null) Control.ReadOnly = !AllowEdit;
        }
    }

    /// <summary>Edits a date with a DateEdit.</summary>
    public class DatePropertyEditor : DXPropertyEditor
    {
        public DatePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        public new DateEdit Control { get { return (DateEdit)base.Control; } }
        protected override object CreateControlCore() { return new DateEdit(); }
    }

    /// <summary>Chooses an object (from DataSource) in a drop-down list; its text is the object's display text.</summary>
    public class LookupEdit : PopupBaseEdit
    {
        public LookupEdit() { Properties.TextEditStyle = TextEditStyles.DisableTextEditor; }
        public IList DataSource { get; set; }
        protected override void ShowValue(object value) { base.ShowValue(CaptionHelper.GetDisplayText(value)); }
        protected override Control CreatePopupControl()
        {
            // The popup is a plain list box filled from DataSource, unlike XAF, whose lookup popup
            // holds a list view with a search box.
            var list = new ListBox { Width = Math.Max(Width, 120), Height = 150 };
            foreach (var o in DataSource ?? new object[0]) list.Items.Add(o);
            list.Click += (s, e) => { if (list.SelectedItem != null) EditValue = list.SelectedItem; ClosePopup(); };
            return list;
        }
        public override void ShowPopup() { DestroyPopupForm(); base.ShowPopup(); }
    }

    /// <summary>A reference member chosen among the objects the LookupEditorHelper offers.</summary>
    public class LookupPropertyEditor : DXPropertyEditor
    {
        public LookupPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }
        public new LookupEdit Control { get { return (LookupEdit)base.Control; } }
        protected override object CreateControlCore() { return new LookupEdit(); }
        protected override void OnCurrentObjectChanged()
        {
            base.OnCurrentObjectChanged();
            var view = View;
            if (Control == null || view == null) return;
            var helper = new LookupEditorHelper(Application, view.ObjectSpace, XafTypesInfo.Instance.FindTypeInfo(MemberInfo.MemberType), Model);
            Control.DataSource = helper.CreateCollectionSource(CurrentObject).List;
        }
        protected override void OnControlCreated()
        {
            base.OnControlCreated();
            OnCurrentObjectChanged();
            Control.KeyDown += (s, e) => { if (e.KeyData == (Keys.Control | Keys.Shift | Keys.Enter)) OpenObject(); };
        }
        /// <summary>Shows the chosen object in a detail view of its own window (Ctrl+Shift+Enter).</summary>
        void OpenObject()
        {
            if (PropertyValue == null) return;
            var os = Application.CreateObjectSpace();
            Application.ShowViewStrategy.ShowView(new ShowViewParameters(Application.CreateDetailView(os, os.GetObject(PropertyValue))), new ShowViewSource(null, null));
        }
    }

    /// <summary>A list editor whose control shows the objects in columns.</summary>
    public abstract class WinColumnsListEditor : ListEditor
    {
        protected WinColumnsListEditor(IModelListView model) : base(model) { }
        public GridControl Grid { get; protected set; }
    }

    public class XafGridView : GridView { }

    /// <summary>The list view's objects in a grid, one column per model column; the focused and selected rows are the view's.</summary>
    public class GridListEditor : WinColumnsListEditor
    {
        public GridListEditor(IModelListView model) : base(model) { }
        public XafGridView GridView { get { return (XafGridView)Grid?.MainView; } }
        protected override object CreateControlsCore()
        {
            Grid = new GridControl { AutoGenerateColumns = false, MainView = new XafGridView() };
            foreach (var column in Model.Columns.OrderBy(c => c.Index))
                GridView.Columns.AddVisible(column.PropertyName, column.Caption).VisibleIndex = column.Index;
            Grid.CurrentCellChanged += (s, e) => FocusedObject = GridView.GetFocusedRow();
            Grid.SelectionChanged += (s, e) => OnSelectionChanged();
            if (GridView.Columns.Count > 8)
            {
                Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                foreach (var c in GridView.Columns) c.Width = 110;
            }
            Grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) { FocusedObject = GridView.GetRow(e.RowIndex); OnProcessSelectedItem(); } };
            return Grid;
        }
        protected override void AssignDataSourceToControl(object dataSource) { Grid.DataSource = dataSource; }
        public override void Refresh() { if (Grid != null) { Grid.DataSource = null; Grid.DataSource = DataSource; } }
        public override IList GetSelectedObjects()
        {
            var rows = GridView?.GetSelectedRows().Select(GridView.GetRow).Where(o => o != null).ToList();
            return rows != null && rows.Count > 0 ? rows : FocusedObject == null ? new object[0] : new[] { FocusedObject };
        }
        /// <summary>
        /// No context menu in this stub; XAF's GridListEditor gives the grid a popup menu with the
        /// view's actions.
        /// </summary>
        public override IContextMenuTemplate ContextMenuTemplate { get { return null; } }
        public override SelectionType SelectionType { get { return SelectionType.Full; } }
    }
}

namespace DevExpress.ExpressApp.TreeListEditors.Win
{
    using DevExpress.XtraTreeList;

    /// <summary>The list view's objects as nodes of a tree list (one level: each object's display text).</summary>
    public class TreeListEditor : ListEditor
    {
        public TreeListEditor(IModelListView model) : base(model) { }
        public TreeList TreeList { get; private set; }
        protected override object CreateControlsCore()
        {
            TreeList = new TreeList();
            foreach (var c in Model.Columns) TreeList.Columns.Add(new XtraTreeList.Columns.TreeListColumn { FieldName = c.PropertyName, Caption = c.Caption });
            TreeList.AfterSelect += (s, e) => FocusedObject = e.Node?.Tag;
            return TreeList;
        }
        protected override void AssignDataSourceToControl(object dataSource)
        {
            TreeList.Nodes.Clear();
            // Nodes stay flat and show only display text, so the columns added from the model stay
            // empty; XAF's tree list editor builds parent and child nodes from objects
            // implementing ITreeNode.
            foreach (var o in (dataSource as IEnumerable) ?? new object[0]) TreeList.Nodes.Add(new TreeNode(CaptionHelper.GetDisplayText(o)) { Tag = o });
        }
        public override void Refresh() { if (TreeList != null) AssignDataSourceToControl(DataSource); }
        public override IList GetSelectedObjects() { return FocusedObject == null ? new object[0] : new[] { FocusedObject }; }
        public override IContextMenuTemplate ContextMenuTemplate { get { return null; } }
        public override SelectionType SelectionType { get { return SelectionType.FocusedObject; } }
    }
}

namespace DevExpress.ExpressApp.Win.Core.ModelEditor
{
    public class RepositoryItemFieldPicker : RepositoryItemPopupBase
    {
        /// <summary>The class whose members are offered.</summary>
        public Type ClassType { get; set; }
    }

    /// <summary>Picks a member name of Properties.ClassType from a drop-down list.</summary>
    public class FieldPicker : PopupBaseEdit
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemFieldPicker(); }
        public new RepositoryItemFieldPicker Properties { get { return (RepositoryItemFieldPicker)base.Properties; } }
        protected override Control CreatePopupControl()
        {
            if (Properties.ClassType == null) return null;
            var list = new ListBox { Width = Math.Max(Width, 150), Height = 200, Sorted = true };
            foreach (var m in XafTypesInfo.Instance.FindTypeInfo(Properties.ClassType).Members) list.Items.Add(m.Name);
            list.Click += (s, e) => { if (list.SelectedItem != null) EditValue = list.SelectedItem; ClosePopup(); };
            return list;
        }
    }
}
