/*
 * Shows every object of a lookup collection as a check box item, checked when the bound list
 * already contains it. Checking an item adds its value to the bound list, unchecking removes it,
 * and the owning master object is marked modified. Refresh rebuilds all items and runs when
 * controls are created, when a new data source is assigned, when a bound IBindingList raises
 * ListChanged, and when LookupCollectionSource is set. It does nothing until the control, the
 * lookup source and the data source all exist, and it then reads the link action from Frame, so
 * Frame must be set before the lookup source.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using System.Windows.Forms;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using System.ComponentModel;
using DevExpress.XtraEditors;
using System.Resources;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraEditors.Controls;

namespace FENNELIX.Base.Win.PropertyEditors {
    [ListEditor(typeof(object), false)]
    public class CheckedListEditor : ListEditor, IComplexListEditor {
        private CheckedListBoxControl control;
        /// <summary>
        /// The list being edited; check changes are written straight into it, so it is the data
        /// source's own list and not a copy held by the control.
        /// </summary>
        private IList controlDataSource;
        private CollectionSourceBase _LookupCollectionSource;
        /// <summary>
        /// Stored by Setup; it is only used to find the master object that must be marked modified
        /// after a check change.
        /// </summary>
        CollectionSourceBase collectionSource;
        XafApplication application;
        public CheckedListEditor() {
        }
        public CheckedListEditor(IModelListView model)
            : base(model) {
            
        }
        protected override object CreateControlsCore() {
            control = new CheckedListBoxControl();
            control.MultiColumn = true;
            control.HotTrackSelectMode = HotTrackSelectMode.SelectItemOnHotTrack;
            control.HotTrackItems = true;
            control.CheckOnClick = true;
            control.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(control_ItemCheck);
            Refresh();
            return control;
        }

        /// <summary>
        /// An Indeterminate state changes nothing. If the bound list is an IBindingList that raises
        /// ListChanged on Add or Remove, dataSource_ListChanged calls Refresh and all items are
        /// rebuilt from the lookup collection.
        /// </summary>
        void control_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e) {
            CheckedListBoxItem listBoxItem = (sender as CheckedListBoxControl).Items[e.Index];
            IList list = controlDataSource;
            if (e.State == CheckState.Checked) {
                list.Add(listBoxItem.Value);
            }
            else if (e.State == CheckState.Unchecked) {
                list.Remove(listBoxItem.Value);
            }
            // Only a PropertyCollectionSource exposes a master object, so check changes in other
            // sources are not flagged in the object space.
            if(collectionSource is PropertyCollectionSource) {
                collectionSource.ObjectSpace.SetModified(((PropertyCollectionSource)collectionSource).MasterObject);
            }
        }
        protected override void AssignDataSourceToControl(object dataSource) {
            // The comparison is by reference. The old list is unsubscribed first so that it cannot
            // trigger Refresh after it is replaced, and a source that is not an IList leaves
            // controlDataSource null, which makes Refresh return at once.
            if(controlDataSource != dataSource) {
                IBindingList previousDataSource = controlDataSource as IBindingList;
                if(previousDataSource != null) {
                    previousDataSource.ListChanged -= new ListChangedEventHandler(dataSource_ListChanged);
                }
                controlDataSource = dataSource as IList;
                IBindingList currentDataSource = controlDataSource as IBindingList;
                if(currentDataSource != null) {
                    currentDataSource.ListChanged += new ListChangedEventHandler(dataSource_ListChanged);
                }
                Refresh();
            }
        }

        public CollectionSourceBase LookupCollectionSource {
            get { return _LookupCollectionSource; }
            set {
                // The previous source is disposed only when a different one replaces it, so
                // assigning the same instance again keeps it alive.
                if(_LookupCollectionSource != null && value != _LookupCollectionSource) {
                    _LookupCollectionSource.Dispose();
                }
                _LookupCollectionSource = value;
                _LookupCollectionSource.Sorting.Clear();
                // Sorting from the model's Sorting list takes priority. Only without it are column
                // sort settings used, ordered by SortIndex: columns A (SortIndex 1, Descending)
                // and B (SortIndex 0, Ascending) sort by B ascending, then A descending.
                if(Model.Sorting.Count > 0) {
                    foreach(IModelSortProperty modelSortProperty in Model.Sorting) {
                        _LookupCollectionSource.Sorting.Add(new DevExpress.Xpo.SortProperty(modelSortProperty.PropertyName, modelSortProperty.Direction));
                    }
                }
                else {
                    foreach(IModelColumn modelColumn in Model.Columns.Where(c => c.SortIndex >= 0 && c.SortOrder != DevExpress.Data.ColumnSortOrder.None).OrderBy(c => c.SortIndex)) {
                        _LookupCollectionSource.Sorting.Add(new DevExpress.Xpo.SortProperty(modelColumn.PropertyName, modelColumn.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending ? DevExpress.Xpo.DB.SortingDirection.Ascending : DevExpress.Xpo.DB.SortingDirection.Descending));
                    }
                }
                Refresh();
            }
        }

        void dataSource_ListChanged(object sender, ListChangedEventArgs e) {
            Refresh();
        }
        protected override void OnControlsCreated() {
            base.OnControlsCreated();
        }
        public override void Refresh() {
            if(control == null || _LookupCollectionSource == null || controlDataSource == null) {
                return;
            }
            LinkUnlinkController linkUnlinkController = Frame.GetController<LinkUnlinkController>();
            // When the link action is inactive the list is still shown but cannot be checked.
            control.Enabled = linkUnlinkController.LinkAction.Active;
            control.UnSelectAll();
            try {
                control.BeginUpdate();
                control.Items.Clear();
                // An item is checked when this list's Contains finds it, so the lookup objects and
                // the bound objects must compare as equal.
                IList controlDataSourceList = ListHelper.GetList(controlDataSource);
                foreach(object listItem in _LookupCollectionSource.Collection) {
                    int itemIndex = control.Items.Add(
                        listItem,
                        controlDataSourceList.Contains(listItem)
                        );
                    control.Items[itemIndex].Description = CaptionHelper.GetDisplayText(listItem);
                }
            }
            finally {
                control.EndUpdate();
            }
            // With exactly one item, FocusedObject is left unset.
            if(FocusedObject == null && control.Items.Count > 1) {
                FocusedObject = ((ListBoxItem)control.Items[0]).Value;
            }
        }
        public override void Dispose() {
            // Assigning null detaches the ListChanged handler from the current list.
            AssignDataSourceToControl(null);
            if(_LookupCollectionSource != null) {
                _LookupCollectionSource.Dispose();
            }
            base.Dispose();
        }
        /// <summary>
        /// Returns the highlighted items of the control, not the checked ones.
        /// </summary>
        public override IList GetSelectedObjects() {
            if(control != null) {
                return control.SelectedItems.OfType<object>().ToList();
            }
            else {
                return new List<object>();
            }
        }
        public override IContextMenuTemplate ContextMenuTemplate {
            get { return null; }
        }
        public override SelectionType SelectionType {
            get { return SelectionType.None; }
        }
        #region IComplexListEditor Members
        /// <summary>
        /// Called by the framework with the collection source of the hosting list view.
        /// </summary>
        public void Setup(CollectionSourceBase collectionSource, XafApplication application) {
            this.collectionSource = collectionSource;
            this.application = application;
        }
        #endregion

        /// <summary>
        /// Assigned by CheckedListEditorController before it sets LookupCollectionSource.
        /// </summary>
        public Frame Frame { get; set; }
    }
}
