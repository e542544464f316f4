/*
 * Narrows the New action in the list of overrides nested inside a setting's detail view. Only the
 * master setting's own concrete type can be created, so every override shares its parent's
 * subtype. TargetViewId limits the controller to that single list view.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;

namespace FENNELIX.Settings.Controllers
{
    public class LimitOverrideChoiceListViewController : ViewController<ListView>
    {
        public LimitOverrideChoiceListViewController()
            : base()
        {
            TargetViewId = "Setting_OverrideSettings_ListView";
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            var f = Frame.GetController<NewObjectViewController>();
            // The list is a nested collection. Its source is therefore a PropertyCollectionSource
            // whose master object is the parent setting.
            var masterObjectType = ((View.CollectionSource as PropertyCollectionSource).MasterObject).GetType();
            // Walks backwards so that removing an item does not shift the indexes still to be
            // visited.
            for (int i = f.NewObjectAction.Items.Count - 1; i >= 0; i--)
            {
                // Each New item carries its object type in Data. Under an IntSetting, for example,
                // only the IntSetting item is kept.
                if ((Type)f.NewObjectAction.Items[i].Data != masterObjectType)
                    f.NewObjectAction.Items.Remove(f.NewObjectAction.Items[i]);
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
    }
}
