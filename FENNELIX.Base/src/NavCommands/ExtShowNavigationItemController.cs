using DevExpress.ExpressApp.SystemModule;

namespace FENNELIX.Base.NavCommands
{
    public class ExtShowNavigationItemController : ShowNavigationItemController
    {
        public ExtShowNavigationItemController()
        {
        }

        /// <summary>
        /// Rebuilds the navigation items from the application model
        /// </summary>
        public void ReloadItemsFromModel()
        {
            InitializeItems();
        }
    }
}
