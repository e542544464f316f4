/*
 * Base for list view controllers that reorder records with Move up and Move down actions by
 * changing a sort property through OrderedListHelper. When the view is about to change, it works
 * out from the list model and the collection member's attribute which property holds the order and
 * whether the controller stays active, and caches the view's collection. Each move runs
 * OnBeforeMove, where edit rights and BeforeMove subscribers may cancel it, then the helper, then
 * OnAfterMove. OnAfterMove commits only when the object space had no pending changes before the
 * move. Subclasses supply CustomizeListControl, which runs once the view's controls exist.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using FENNELIX.Utils.OrderedList;

namespace FENNELIX.Base.OrderedList
{
    public abstract class OrderedListViewController : ViewController
    {
        /// <summary>
        /// cancel is passed by reference, so each subscriber sees the edit-right result and any
        /// earlier subscriber's choice and may override it.
        /// </summary>
        public delegate void ObjectMoveHandler(object sender, object movingObject, ref bool cancel);

        /// <summary>
        /// Filled from the list view's collection source in OnViewChanging; the helper reorders
        /// within this sequence.
        /// </summary>
        protected IEnumerable objectCollection;
        /// <summary>
        /// Remembers whether the object space was unmodified before the move, so OnAfterMove saves
        /// only when no other user edits would be saved along with it.
        /// </summary>
        private bool osWasCommittedBeforeMove = true;
        private IContainer components;
        private SimpleAction moveUpAction;
        private SimpleAction moveDownAction;

        /// <summary>
        /// Event fired before an item is moved; handlers may cancel the move
        /// </summary>
        public event ObjectMoveHandler BeforeMove;

        protected abstract void CustomizeListControl();

        public OrderedListViewController()
        {
            InitializeComponent();
            RegisterActions(components);
            // Default sort property, kept when neither the model nor an attribute names another.
            SortPropertyName = "Index";
            TargetViewType = ViewType.ListView;
        }

        public string SortPropertyName { get; set; }

        public SimpleAction MoveUpAction
        {
            get { return moveUpAction; }
        }

        public SimpleAction MoveDownAction
        {
            get { return moveDownAction; }
        }

        protected override void OnViewChanging(View view)
        {
            base.OnViewChanging(view);
            if (view is ListView)
            {
                var listModel = view.Model as IXPPModelListView;
                // All keys of Active must be true for the controller to run; these two turn it off
                // when the list model suppresses reordering or the view id contains "Lookup".
                Active["AllowManualReordering"] = !listModel.SuppressManualReordering;
                Active["IsNotLookup"] = !view.Id.Contains("Lookup");

                ManualOrderAttribute manualOrder = null;
                var propertySource = ((ListView)view).CollectionSource as PropertyCollectionSource;
                // Auto mode on a nested list: a ManualOrderAttribute on the collection member
                // names the sort property; without one, "Index" is used and the item type must
                // implement IOrderedListItem.
                if (propertySource != null && listModel.SortMode == ListViewSortMode.Auto)
                {
                    manualOrder = propertySource.MemberInfo.FindAttribute<ManualOrderAttribute>(true);
                    if (manualOrder != null)
                    {
                        SortPropertyName = manualOrder.SortPropertyName;
                        Active["SortMode"] = true;
                    }
                    else
                    {
                        SortPropertyName = "Index";
                        Active["SortMode"] = typeof(IOrderedListItem).IsAssignableFrom(view.ObjectTypeInfo.Type);
                    }
                }
                else if (listModel.SortMode == ListViewSortMode.ManualReorder && listModel.ManualReorderProperty != null)
                {
                    // ManualReorder mode takes the property from the list model; any other case,
                    // such as Auto mode on a root list, deactivates the controller.
                    SortPropertyName = listModel.ManualReorderProperty.Name;
                    Active["SortMode"] = !string.IsNullOrEmpty(SortPropertyName);
                }
                else
                {
                    Active["SortMode"] = false;
                }

                // Cached so the move actions work on the same collection the list shows.
                objectCollection = ((ListView)view).CollectionSource.Collection as IEnumerable;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Checked for the type and sort member with no particular object, so without edit
            // rights on the sort property the controller is inactive.
            Active["EditPermission"] = DataManipulationRight.CanEdit(View.ObjectTypeInfo.Type, SortPropertyName, null, null, ObjectSpace);
            // Removed again in OnDeactivated, so handlers do not pile up over repeated
            // activations.
            ViewControlsCreated += OrderedListViewController_ViewControlsCreated;
        }

        protected override void OnDeactivated()
        {
            if (View != null)
            {
                ViewControlsCreated -= OrderedListViewController_ViewControlsCreated;
            }
            base.OnDeactivated();
        }

        private void OrderedListViewController_ViewControlsCreated(object sender, EventArgs e)
        {
            CustomizeListControl();
        }

        protected virtual void moveUpAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            bool cancel;
            // Both the move and OnAfterMove act on View.CurrentObject; the action requires exactly
            // one selected object.
            OnBeforeMove(View.CurrentObject, out cancel);
            if (cancel)
                return;

            OrderedListHelper.MoveUp(View.CurrentObject, SortPropertyName, objectCollection);
            OnAfterMove(View.CurrentObject);
        }

        protected virtual void moveDownAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            bool cancel;
            OnBeforeMove(View.CurrentObject, out cancel);
            if (cancel)
                return;

            OrderedListHelper.MoveDown(View.CurrentObject, SortPropertyName, objectCollection);
            OnAfterMove(View.CurrentObject);
        }

        protected virtual void OnBeforeMove(object itemToBeMoved, out bool cancel)
        {
            // Read before any move changes the object space, otherwise it would always look
            // modified.
            osWasCommittedBeforeMove = !ObjectSpace.IsModified;
            // Per-object edit check, narrower than the type-level check made on activation.
            cancel = !DataManipulationRight.CanEdit(View.ObjectTypeInfo.Type, SortPropertyName, itemToBeMoved, null, ObjectSpace);
            if (BeforeMove != null)
            {
                BeforeMove(this, itemToBeMoved, ref cancel);
            }
            if (osWasCommittedBeforeMove && !cancel)
            {
                // Only a clean space reloads the item, bringing it up to date with stored data
                // before the helper changes its sort value; a modified space is left alone so
                // pending edits survive.
                ObjectSpace.ReloadObject(itemToBeMoved);
            }
        }

        protected virtual void OnAfterMove(object movedItem)
        {
            // If edits were pending before the move, the new order stays unsaved and goes out with
            // those edits later.
            if (osWasCommittedBeforeMove)
            {
                ObjectSpace.CommitChanges();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            moveUpAction = new SimpleAction(components);
            moveDownAction = new SimpleAction(components);

            moveUpAction.Caption = "Move up";
            moveUpAction.Category = "RecordEdit";
            moveUpAction.Id = "MoveUpAction";
            moveUpAction.ImageName = "ArrowUp";
            moveUpAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            moveUpAction.TargetViewType = ViewType.ListView;
            moveUpAction.Execute += moveUpAction_Execute;

            moveDownAction.Caption = "Move down";
            moveDownAction.Category = "RecordEdit";
            moveDownAction.Id = "MoveDownAction";
            moveDownAction.ImageName = "ArrowDown";
            moveDownAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            moveDownAction.TargetViewType = ViewType.ListView;
            moveDownAction.Execute += moveDownAction_Execute;

            TargetViewType = ViewType.ListView;
        }
    }
}
