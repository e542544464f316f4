/*
 * Module database updater whose before-schema and after-schema update steps only call the base
 * ModuleUpdater implementations, so it makes no data changes of its own.
 */
using System;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp;

namespace FENNELIX.Base.DatabaseUpdate
{
    public class Updater : ModuleUpdater
    {
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) :
            base(objectSpace, currentDBVersion)
        {
        }
    
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();
        }

        public override void UpdateDatabaseBeforeUpdateSchema()
        {
            base.UpdateDatabaseBeforeUpdateSchema();
        }
    }
}
