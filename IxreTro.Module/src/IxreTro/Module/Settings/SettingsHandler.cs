/*
 * Makes sure the external picture directory setting exists in the settings store reached through
 * the given data layer, with SharedUtil.DefaultExtPicFolder as its default.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using PririRa.BO;

namespace IxreTro.Module.Settings
{
    public static class SettingsHandler
    {
        public const string ExternalPictureDirectory = "General.Paths.External picture directory";
        public static void InitializeSettings(IDataLayer layer)
        {
            var mng = FENNELIX.Settings.AppSettingsManager.GetInstance(layer);
            // DefaultExtPicFolder is null until SharedUtil.InitSettings has run, so that call must
            // come first.
            mng.EnsureSettingExists<FENNELIX.Settings.StringSetting>(ExternalPictureDirectory, SharedUtil.DefaultExtPicFolder, "Verzeichnis für externe Bilder");
        }
    }
}
