/*
 * Abstract XPO base for typed settings named "Module.Group.Name". The value is kept as a byte
 * array that subclasses encode in OnSaving and decode in OnLoaded. A root setting whose
 * OverrideMode is not None owns aggregated child settings, each tagged with a machine name, a user
 * name or a role list. While the setting is live, GetRawValue and SetRawValue redirect to the
 * child that matches the manager's current machine, user and roles, and a write creates that child
 * when none exists. Saving rebuilds FullName from its three parts and runs the subclass's
 * Validate.
 */
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace FENNELIX.Settings
{
    [NavigationItem("Config")]
    [ImageName("Setting")]
    public abstract class Setting : BaseObject
    {
        #region Private fields

        private string _Module;
        private string _Group;
        private string _Name;
        private string _FullName;
        private SettingOverrideMode _OverrideMode;
        /// <summary>
        /// Mapped to the RawValue column and exposed through no property. Subclasses reach it only
        /// through GetRawValue and SetRawValue, which may point them at an override's copy instead.
        /// </summary>
        [Persistent("RawValue")]
        private byte[] _RawValue;
        private string _MachineName;
        private string _UserName;
        private string _RoleNames;
        private Setting _ParentSetting;

        #endregion

        #region Construction

        public Setting(Session session)
            : base(session)
        { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        #endregion

        #region Persistent methods

        /// <summary>
        /// Rebuilding FullName goes through its setter, which re-splits it. Subclasses call
        /// base.OnSaving before encoding, so Validate checks the typed Value, and a thrown
        /// exception aborts the commit.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            FullName = String.Format("{0}.{1}.{2}", Module, Group, Name);
            Validate();
        }
        /// <summary>
        /// A setting edited outside the manager's unit of work, such as in a view, is not live.
        /// Saving it resets the manager's cache and unit of work so the manager's next read picks
        /// up the change.
        /// </summary>
        protected override void OnSaved()
        {
            base.OnSaved();
            if(!LiveMode)
                AppSettingsManager.ResetCache();
        }
        /// <summary>
        /// Resolved on each use from this object's session data layer. Every setting on that layer
        /// therefore shares one manager and its current user, roles and machine.
        /// </summary>
        private AppSettingsManager AppSettingsManager => AppSettingsManager.GetInstance(this.Session.DataLayer);

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Must run before subclasses decode their value, because GetRawValue redirects to
            // overrides only for live objects and matches children through RoleList, which is
            // filled just below.
            LiveMode = Session == AppSettingsManager.UOW;
            SplitFullName();
            // Splits on commas or semicolons and skips empty entries, so "Admin;Sales," gives
            // ["Admin", "Sales"].
            if (RoleNames == null)
                RoleList = new string[0];
            else
                RoleList = RoleNames.Split(new char[] { ',', ';' },
                                                       StringSplitOptions.RemoveEmptyEntries);
        }

        private void SplitFullName()
        {
            // "Sales.Invoice.Prefix" gives Module "Sales", Group "Invoice" and Name "Prefix".
            // "A.B" or "A.B.C.D" throws InvalidOperationException.
            var parts = FullName.Split('.');
            if (parts.Length != 3)
                throw new InvalidOperationException("Setting's full name not conformal: '" + FullName + "' " +
                                                    "Maximum three periods (.) allowed as in Module.Group.Name");
            _Module = parts[0];
            _Group = parts[1];
            _Name = parts[2];
        }

        #endregion

        #region Public interface

        /// <summary>
        /// Read on child settings when matching them by role.
        /// </summary>
        [NonPersistent]
        protected string[] RoleList { get; private set; }


        [Appearance("HideModule", "ParentSetting is not null",
            Visibility = ViewItemVisibility.Hide)]
        [NonPersistent]
        [ModelDefault("AllowEdit", "False")]
        public string Module
        {
            get { return _Module; }
            set
            {
                // A period is rejected because OnSaving joins the three parts with periods and
                // SplitFullName requires exactly three pieces.
                if (!IsLoading && value != null && value.Contains("."))
                    throw new InvalidOperationException("Setting Module must not contain the period (.) character: " + value);
                SetPropertyValue("Module", ref _Module, value);
            }
        }

        [Appearance("HideGroup", "ParentSetting is not null",
            Visibility = ViewItemVisibility.Hide)]
        [NonPersistent]
        [ModelDefault("AllowEdit", "False")]
        public string Group
        {
            get { return _Group; }
            set
            {
                if (!IsLoading && value != null && value.Contains("."))
                    throw new InvalidOperationException("Setting Group must not contain the period (.) character: " + value);
                SetPropertyValue("Group", ref _Group, value);
            }
        }

        [NonPersistent, ModelDefault("AllowEdit", "False")]
        [Appearance("HideName", "ParentSetting is not null",
            Visibility = ViewItemVisibility.Hide)]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (!IsLoading && value != null && value.Contains("."))
                    throw new InvalidOperationException("Setting Name must not contain the period (.) character: " + value);
                SetPropertyValue("Name", ref _Name, value);
            }
        }

        /// <summary>
        /// Indexed because GetSetting and EnsureSettingExists look settings up by this value.
        /// Assigning it outside loading re-splits it and notifies Name, Group and Module.
        /// </summary>
        [Indexed]
        [Browsable(false)]
        public string FullName
        {
            get { return _FullName; }
            set
            {
                SetPropertyValue("FullName", ref _FullName, value);
                if (!IsLoading)
                {
                    SplitFullName();
                    OnChanged(nameof(Name));
                    OnChanged(nameof(Group));
                    OnChanged(nameof(Module));
                }
            }
        }

        /// <summary>
        /// Only root settings use this value; GetMatchingSetting requires ParentSetting to be null
        /// before it looks at overrides.
        /// </summary>
        [Appearance("HideOverrideMode", "ParentSetting is not null", Context = "DetailView",
            Visibility = ViewItemVisibility.Hide)]
        [ModelDefault("AllowEdit", "False")]
        public SettingOverrideMode OverrideMode
        {
            get { return _OverrideMode; }
            set { SetPropertyValue("OverrideMode", ref _OverrideMode, value); }
        }

        [ModelDefault("AllowEdit", "False")]
        [Appearance("HideDescription", "ParentSetting is not null",
            Visibility = ViewItemVisibility.Hide)]
        [Delayed]
        [Size(-1)]
        public string Description
        {
            get { return GetDelayedPropertyValue<string>("Description"); }
            set { SetDelayedPropertyValue("Description", value); }
        }

        [Browsable(false)]
        [Delayed]
        [Size(-1)]
        public string LimitInfo
        {
            get { return GetDelayedPropertyValue<string>("LimitInfo"); }
            set { SetDelayedPropertyValue("LimitInfo", value); }
        }

        /// <summary>
        /// True when the object was loaded through the manager's unit of work, or marked by the
        /// manager itself. When it is false, value reads and writes stay on this row, and OnSaved
        /// resets the manager.
        /// </summary>
        [Browsable(false)] 
        [NonPersistent]
        public bool LiveMode { get; set; }

        [Appearance("HideMachineName", "ParentSetting is null", Context = "DetailView", 
            Visibility = ViewItemVisibility.Hide)]
        public string MachineName
        {
            get { return _MachineName; }
            set { SetPropertyValue("MachineName", ref _MachineName, value); }
        }
        /// <summary>
        /// UserName and RoleNames hide each other in the detail view, so an override is edited as
        /// either a user override or a role override.
        /// </summary>
        [Appearance("HideUserName", "ParentSetting is null || RoleNames is not null", Context = "DetailView", 
            Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        public string UserName
        {
            get { return _UserName; }
            set { SetPropertyValue("UserName", ref _UserName, value); }
        }
        [Appearance("HideRoleNames", "ParentSetting is null || UserName is not null", Context = "DetailView", 
            Visibility = ViewItemVisibility.Hide)]
        [ImmediatePostData]
        [Size(150)]
        public string RoleNames
        {
            get { return _RoleNames; }
            set
            {
                // Removes a single space after each separator, so "Admin, Sales" is stored as
                // "Admin,Sales".
                if (!IsLoading && value != null)
                    value = value.Replace(", ", ",").Replace("; ", ";");
                SetPropertyValue("RoleNames", ref _RoleNames, value);
            }
        }

        [Association("Setting-OverrideSettings")]
        public Setting ParentSetting
        {
            get { return _ParentSetting; }
            set { SetPropertyValue("ParentSetting", ref _ParentSetting, value); }
        }
        /// <summary>
        /// Aggregated, so the overrides belong to the root setting. Each override is created with
        /// the root's concrete type.
        /// </summary>
        [Aggregated, Association("Setting-OverrideSettings")]
        public XPCollection<Setting> OverrideSettings
        {
            get { return GetCollection<Setting>("OverrideSettings"); }
        }


        #endregion

        protected void SetRawValue(byte[] value, bool ignoreOverrides = false)
        {
            Setting setting = GetMatchingSetting(ignoreOverrides, true);
            // The write lands on the chosen object. When an override is chosen, the root's own
            // bytes are left unchanged.
            setting._RawValue = value;
            setting.OnChanged("_RawValue");
            // Copies this object's typed value into the override's Value so that the override's
            // typed property agrees with the bytes just stored.
            if (setting != this)
                setting.SetValue(GetValue());
        }

        protected byte[] GetRawValue(bool ignoreOverrides = false)
        {
            // With no matching override, this row is returned, so reads fall back to the root's
            // own bytes.
            Setting setting = GetMatchingSetting(ignoreOverrides);
            return setting._RawValue;
        }

        /// <summary>
        /// Choose which row holds the value. Overrides are considered only for a live root with
        /// OverrideMode not None; otherwise this row is returned. With ignoreOverrides, user, roles
        /// and machine all stay null.
        /// </summary>
        private Setting GetMatchingSetting(bool ignoreOverrides, bool createIfNew = false)
        {
            string userName = null;
            string[] roles = null;
            string machineName = null;
            if (!ignoreOverrides)
            {
                userName = AppSettingsManager.CurrentUserName;
                roles = AppSettingsManager.CurrentRoleNames;
                machineName = AppSettingsManager.CurrentMachineName;
            }
            if (ParentSetting == null && OverrideMode != SettingOverrideMode.None && LiveMode)
            {
                // Starts a lazy sequence over all children. The filters below chain onto it, and
                // the sequence is evaluated by Count and First.
                IEnumerable<Setting> overrides = OverrideSettings.Where(i => true);
                // Machine names are compared case-insensitively. This filter applies in Machine
                // mode, or in MachineOrLogin mode when neither a user nor roles are known.
                if (!string.IsNullOrWhiteSpace(machineName) &&
                    (OverrideMode == SettingOverrideMode.Machine || (string.IsNullOrEmpty(userName) && roles == null)))
                    overrides = overrides.Where(s => s.MachineName != null && s.MachineName.ToLower() == machineName.ToLower());
                if (OverrideMode == SettingOverrideMode.MachineOrLogin)
                {
                    if (!string.IsNullOrEmpty(userName))
                        overrides = overrides.Where(s => s.UserName != null && s.UserName.ToLower() == userName.ToLower());
                    else if (roles != null)
                    {
                        // candidates keeps the sequence from before the role filter, so each role
                        // is tried against it afresh. Roles are tried in order and the first role
                        // with any match wins; for ["Admin", "Sales"], Admin overrides come before
                        // Sales overrides. Role matching is case-sensitive, unlike user and
                        // machine matching.
                        var candidates = overrides;
                        foreach (var role in roles)
                        {
                            overrides = candidates.Where(s => s.RoleList != null && s.RoleList.Contains(role));
                            if (overrides.Count() > 0)
                                break;
                        }
                    }
                }
                // When several overrides match, the first in collection order is used.
                if (overrides.Count() > 0)
                    return overrides.First();
                if (!ignoreOverrides)
                {
                    // Only writes create an override. A read with no match falls through to this
                    // row.
                    if (createIfNew)
                    {
                        var newOverride = (Setting)Activator.CreateInstance(this.GetType(), Session);
                        OverrideSettings.Add(newOverride);
                        // The new override is tagged with the user name when one is known,
                        // otherwise with the roles joined by commas, such as "Admin,Sales". In
                        // Machine mode, or when it has neither a user nor roles, it gets the
                        // machine name.
                        if (OverrideMode == SettingOverrideMode.MachineOrLogin)
                        {
                            if (userName != null)
                                newOverride.UserName = userName;
                            else if (roles != null)
                                newOverride.RoleNames = string.Join(",", roles);
                        }
                        if (OverrideMode == SettingOverrideMode.Machine ||
                            ((newOverride.RoleNames == null) && (newOverride.UserName == null)))
                        {
                            newOverride.MachineName = machineName;
                        }
                        return newOverride;
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// SetValue converts an arbitrary object to the subclass's type, GetValue returns the typed
        /// Value boxed, and Validate throws to reject a value during OnSaving.
        /// </summary>
        internal abstract void SetValue(object value);
        internal abstract object GetValue();
        protected abstract void Validate();
    }

    /// <summary>
    /// None keeps a single value. Machine matches overrides by machine name. MachineOrLogin matches
    /// by user, then by roles in order, and falls back to the machine name when neither a user nor
    /// roles are set.
    /// </summary>
    public enum SettingOverrideMode
    {
        None,
        Machine,
        MachineOrLogin
    }
}
