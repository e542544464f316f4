/*
 * Hides classes marked DisableCreationByUser from the New action of each view. On first activation
 * the set of such types is built once from the application model into a static list. Every
 * activation then subscribes to the NewObjectViewController's type collection events to drop those
 * types and removes matching items already in the action. When the action does not show its item
 * list on click, creation in nested list views is redirected to the first remaining item type.
 * Deactivation detaches the handlers again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;

namespace FENNELIX.Base {
    public class LimitNewObjectChoiceViewController : DevExpress.ExpressApp.ViewController {
        /// <summary>
        /// Static, so it is filled from the first application model seen and then reused by every
        /// instance for the rest of the process.
        /// </summary>
        static List<Type> globalIgnoreList;
        NewObjectViewController ctrl;
        private IContainer components;
        public LimitNewObjectChoiceViewController() {
            InitializeComponent();
            RegisterActions(components);
        }
        protected override void OnActivated() {
            base.OnActivated();
            if (globalIgnoreList == null) {
                FillGlobalIgnoreList();
            }
            ctrl = Frame.GetController<NewObjectViewController>();
            if (ctrl != null) {
                ctrl.CollectDescendantTypes += new EventHandler<CollectTypesEventArgs>(LimitNewObjectChoiceViewController_CollectDescendantTypes);
                ctrl.CollectCreatableItemTypes += new EventHandler<CollectTypesEventArgs>(LimitNewObjectChoiceViewController_CollectDescendantTypes);
                // ObjectCreating is hooked only when the action creates directly instead of
                // showing its item list.
                if (!ctrl.NewObjectAction.ShowItemsOnClick) {
                    ctrl.ObjectCreating += new EventHandler<ObjectCreatingEventArgs>(ctrl_ObjectCreating);
                }
                // Iterates from the last index down so that removing an item does not shift the
                // ones not yet checked. Example: with items A, B, C and B ignored, index 2 is
                // kept, index 1 is removed and index 0 is kept.
                for (int i = ctrl.NewObjectAction.Items.Count - 1; i >= 0; i--) {
                    if (globalIgnoreList.Contains(ctrl.NewObjectAction.Items[i].Data as Type)) {
                        ctrl.NewObjectAction.Items.Remove(ctrl.NewObjectAction.Items[i]);
                    }
                }
            }
        }
        void ctrl_ObjectCreating(object sender, ObjectCreatingEventArgs e) {
            if (View is ListView && !View.IsRoot && ctrl != null && ctrl.NewObjectAction.Items.Count > 0) {
                ChoiceActionItemCollection items = ctrl.NewObjectAction.Items;
                // If the requested type is not among the remaining items, an object of the first
                // item's type is created instead.
                if (items.Where(i => i.Data == e.ObjectType).Count() == 0) {
                    e.NewObject = ObjectSpace.CreateObject(ctrl.NewObjectAction.Items[0].Data as Type);
                }
            }
        }
        protected override void OnDeactivated() {
            // Fetches the controller again instead of using the field, then removes each handler;
            // delegates compare by target and method, so the new delegate instances match the ones
            // that were added.
            NewObjectViewController ctrl = Frame.GetController<NewObjectViewController>();
            if (ctrl != null) {
                ctrl.CollectDescendantTypes -= new EventHandler<CollectTypesEventArgs>(LimitNewObjectChoiceViewController_CollectDescendantTypes);
                ctrl.CollectCreatableItemTypes -= new EventHandler<CollectTypesEventArgs>(LimitNewObjectChoiceViewController_CollectDescendantTypes);
                ctrl.ObjectCreating -= new EventHandler<ObjectCreatingEventArgs>(ctrl_ObjectCreating);
            }
            base.OnDeactivated();
        }
        void LimitNewObjectChoiceViewController_CollectDescendantTypes(object sender, CollectTypesEventArgs e) {
            // Both collection events share this handler, so each drops every DisableCreationByUser
            // type present in its list.
            foreach (Type type in globalIgnoreList) {
                if (e.Types.Contains(type)) {
                    e.Types.Remove(type);
                }
            }
        }
        void FillGlobalIgnoreList() {
            globalIgnoreList = new List<Type>();
            foreach (IXPPModelClass modelClass in Application.Model.BOModel) {
                if (modelClass.DisableCreationByUser) {
                    globalIgnoreList.Add(((IModelClass)modelClass).TypeInfo.Type);
                }
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new Container();
        }
    }
}
