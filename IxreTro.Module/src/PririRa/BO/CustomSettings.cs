/*
 * A single persistent record of report settings that apply to every user session. Two validation
 * rules keep it single and permanent. The save rule counts existing CustomSettings and, because
 * its result is inverted, fails when another one is already stored, so there is at most one
 * record. The delete rule has the criterion "False", so deleting always fails validation. Every
 * setter goes through SetPropertyValue, which raises the change notification and marks the object
 * as modified so XPO writes the new value when the session commits.
 */
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.Drawing;
using System.Linq;
using System.Security.Claims;
using FENNELIX.Utils.OrderedList;

namespace PririRa.BO
{
    /// <summary>
    /// This is the .domain persistant class for save the custom settings that apply to all User sessions
    /// </summary>
    [RuleObjectExists("AnotherCustomSettingsExists", DefaultContexts.Save, "True",
        InvertResult = true, CustomMessageTemplate = "Another CustomSettings already exists.")
    ]
    [RuleCriteria("CannotDeleteCustomSettings", DefaultContexts.Delete, "False",
        CustomMessageTemplate = "Cannot delete CustomSettings.")
    ]
    public class CustomSettings : BaseObject // Inherit from a different class to provide a custom primary key, concurrency and deletion behavior, etc. (https://docs.devexpress.com/eXpressAppFramework/113146/data-manipulation-and-business-logic/business-objects/built-in-base-classes-for-business-objects).
    {
        public CustomSettings(Session session)
            : base(session)
        {
        }
        /// <summary>
        /// Takes no Session, unlike the constructor above. AutoMapper can use it when the reverse
        /// map in AutomapperProfile builds a CustomSettings from a CustomSettingsDTO.
        /// </summary>
        public CustomSettings() { }
        /// <summary>
        /// Each flag below is read and set through its property. Writing the field directly skips
        /// change tracking, and XPO would not save the value.
        /// </summary>
        private bool _IsTitelblattActive;
        public bool IsTitelblattActive
        {
            get { return _IsTitelblattActive; }
            set { SetPropertyValue<bool>(nameof(IsTitelblattActive), ref _IsTitelblattActive, value); }
        }
        private bool _IsImpressumActive;
        public bool IsImpressumActive
        {
            get { return _IsImpressumActive; }
            set { SetPropertyValue<bool>(nameof(IsImpressumActive), ref _IsImpressumActive, value); }
        }
        private bool _IsTOCActive;
        public bool IsTOCActive
        {
            get { return _IsTOCActive; }
            set { SetPropertyValue<bool>(nameof(IsTOCActive), ref _IsTOCActive, value); }
        }
        private bool _IsInformationsseiteActive;
        public bool IsInformationsseiteActive
        {
            get { return _IsInformationsseiteActive; }
            set { SetPropertyValue<bool>(nameof(IsInformationsseiteActive), ref _IsInformationsseiteActive, value); }
        }
        private bool _IsZustandsprotokollActive;
        public bool IsZustandsprotokollActive
        {
            get { return _IsZustandsprotokollActive; }
            set { SetPropertyValue<bool>(nameof(IsZustandsprotokollActive), ref _IsZustandsprotokollActive, value); }
        }
        private bool _IsSchlussbemerkungActive;
        public bool IsSchlussbemerkungActive
        {
            get { return _IsSchlussbemerkungActive; }
            set { SetPropertyValue<bool>(nameof(IsSchlussbemerkungActive), ref _IsSchlussbemerkungActive, value); }
        }
        private bool _IsZusatzbilderReportActive;
        public bool IsZusatzbilderReportActive
        {
            get { return _IsZusatzbilderReportActive; }
            set { SetPropertyValue<bool>(nameof(IsZusatzbilderReportActive), ref _IsZusatzbilderReportActive, value); }
        }
        private bool _IsWatermarkTitelblattActive;
        public bool IsWatermarkTitelblattActive
        {
            get { return _IsWatermarkTitelblattActive; }
            set { SetPropertyValue(nameof(IsWatermarkTitelblattActive), ref _IsWatermarkTitelblattActive, value); }
        }
        /// <summary>
        /// Stored together with IsWatermarkTitelblattActive, and SetPropertyValue tracks it like
        /// the flags.
        /// </summary>
        private ContentAlignment _WatermarkTitelblattAlignment;
        public ContentAlignment WatermarkTitelblattAlignment
        {
            get { return _WatermarkTitelblattAlignment; }
            set { SetPropertyValue(nameof(WatermarkTitelblattAlignment), ref _WatermarkTitelblattAlignment, value); }
        }
        private bool _IsWatermarkImpressumActive;
        public bool IsWatermarkImpressumActive
        {
            get { return _IsWatermarkImpressumActive; }
            set { SetPropertyValue(nameof(IsWatermarkImpressumActive), ref _IsWatermarkImpressumActive, value); }
        }
        /// <summary>
        /// This string has no Size attribute, so XPO stores it in a column of its default length.
        /// </summary>
        private string _ReportModuleVersions;
        public string ReportModuleVersions
        {
            get { return _ReportModuleVersions; }
            set { SetPropertyValue<string>(nameof(ReportModuleVersions), ref _ReportModuleVersions, value); }
        }
    }
}
