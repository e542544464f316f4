/*
 * Reads and writes persisted Setting objects through one XPO unit of work per data layer, and
 * keeps loaded settings in a cache keyed by full name. GetInstance hands out one shared manager
 * per IDataLayer. The module and every Setting reach the manager that way, so the user, role and
 * machine values stored on it are seen by all settings loaded from that layer. GetSetting checks
 * the cache first and then queries the unit of work; GetValue, SetValue and EnsureSettingExists
 * are built on it. Changing the data layer or calling ResetCache drops both the cache and the unit
 * of work, so the next access reloads from the database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.Runtime.CompilerServices;
using DevExpress.Xpo.Metadata;
using System.Linq.Expressions;
using System.Collections.Concurrent;
namespace FENNELIX.Settings
{
    public class AppSettingsManager
    {
        /// <summary>
        /// Keyed by FullName ("Module.Group.Name"). Entries belong to the session held in _uow, so
        /// this cache is cleared everywhere that _uow is disposed.
        /// </summary>
        private Dictionary<string, Setting> CachedSettings = new Dictionary<string, Setting>();

        public AppSettingsManager(IDataLayer layer)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");
            XpoDataLayer = layer;
        }

        /// <summary>
        /// Holds one manager per data layer. The concurrent dictionary lets callers on different
        /// threads share it.
        /// </summary>
        private static ConcurrentDictionary<IDataLayer, AppSettingsManager> existingManagers = new ConcurrentDictionary<IDataLayer, AppSettingsManager>();

        public static AppSettingsManager GetInstance(IDataLayer layer)
        {
            if (layer == null)
                throw new ArgumentNullException("layer");

            AppSettingsManager manager;
            // The fast path avoids building a manager when one already exists. If two callers
            // race, GetOrAdd returns whichever instance was stored first, so both callers end up
            // with the same manager.
            if (!existingManagers.TryGetValue(layer, out manager))
            {
                manager = new AppSettingsManager(layer);
                manager = existingManagers.GetOrAdd(layer, manager);
            }
            return manager;
        }

        private IDataLayer _XpoDataLayer;

        public IDataLayer XpoDataLayer
        {
            get { return _XpoDataLayer; }
            // Disposes the old unit of work and clears the cached settings, because they belong to
            // a session on the previous layer.
            set
            {
                if (_uow != null)
                    _uow.Dispose();
                _uow = null;
                CachedSettings.Clear();
                _XpoDataLayer = value;
            }
        }
        UnitOfWork _uow;
        /// <summary>
        /// Created lazily on first access against the current layer. Setting.OnLoaded compares its
        /// own Session with this object to decide LiveMode.
        /// </summary>
        internal UnitOfWork UOW
        {
            get
            {
                if (_uow == null)
                {
                    _uow = new UnitOfWork(XpoDataLayer);
                }

                return _uow;
            }
        }

        public string CurrentUserName { get; set; }
        public string[] CurrentRoleNames { get; set; }
        public string CurrentMachineName { get; set; }
        /// <summary>
        /// Setting.OnSaved calls this after a setting that is not live is saved, so later reads
        /// fetch fresh objects.
        /// </summary>
        public void ResetCache()
        {
            CachedSettings.Clear();
            if (_uow != null)
            {
                _uow.Dispose();
                _uow = null;
            }
        }
        /// <summary>
        /// Inserts a setting of the given subtype only when no row with this FullName exists. An
        /// existing row keeps its value, description and limits. LiveMode stays false while the
        /// default value is written and committed, so GetMatchingSetting returns the new row itself
        /// rather than an override. LiveMode is set to true only before the row is cached.
        /// </summary>
        public void EnsureSettingExists<SettingType>(string settingFullName, object defaultValue, string description, SettingOverrideMode overrideMode = SettingOverrideMode.None, string limitInfo = null) where SettingType : Setting
        {
            XPView checkView = new XPView(UOW, typeof(SettingType), "Oid", new BinaryOperator("FullName", settingFullName));
            if (checkView.Count == 0)
            {
                var newSetting = (Setting)Activator.CreateInstance(typeof(SettingType), UOW);
                newSetting.LiveMode = false;
                newSetting.FullName = settingFullName;
                newSetting.OverrideMode = overrideMode;
                newSetting.Description = description;
                newSetting.LimitInfo = limitInfo;
                newSetting.SetValue(defaultValue);
                UOW.CommitChanges();
                newSetting.LiveMode = true;
                CachedSettings[settingFullName] = newSetting;
            }
        }

        /// <summary>
        /// A name that is not found throws ApplicationException from GetSetting. The subtype's
        /// SetValue does the conversion; for example, IntSetting uses Convert.ToInt32. The commit
        /// runs OnSaving, which sends the bytes to a matching override when the setting is live.
        /// </summary>
        public void SetValue<T>(string settingFullName, T value)
        {
            var s = GetSetting<Setting>(settingFullName);
            s.SetValue(value);
            UOW.CommitChanges();
        }

        /// <summary>
        /// Only the not-found ApplicationException is swallowed and turned into defaultValue. A
        /// found value is cast straight to T, so T must be the stored type: an IntSetting read as
        /// long throws InvalidCastException.
        /// </summary>
        public T GetValue<T>(string settingFullName, T defaultValue = default(T))
        {
            Setting s = null;
            try
            {
                s = GetSetting<Setting>(settingFullName);
            }
            catch (ApplicationException)
            {

            }
            if (s != null)
                return (T)s.GetValue();
            else
                return defaultValue;
        }

        /// <summary>
        /// A cache hit goes through "as", so requesting the wrong subtype returns null instead of
        /// throwing. On a miss, the first row with this FullName is marked live, cached and
        /// returned. When no row exists, ApplicationException is thrown.
        /// </summary>
        public SettingType GetSetting<SettingType>(string settingFullName) where SettingType : Setting
        {
            Setting s;
            if (CachedSettings.TryGetValue(settingFullName, out s))
                return s as SettingType;

            var query = from setting in new XPQuery<SettingType>(UOW)
                        where setting.FullName == settingFullName
                        select setting;
            var s_ = query.FirstOrDefault();
            if (s_ != null)
            {
                s_.LiveMode = true;
                CachedSettings[settingFullName] = s_;
                return s_;
            }

            throw new System.ApplicationException(string.Format("Setting {0} not found in DB.", settingFullName));
        }
    }
}
