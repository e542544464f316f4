/*
 * Holds a double setting as the eight BitConverter bytes in the base class's raw value. An
 * optional inclusive range, given in LimitInfo, is checked when the setting is saved. SetValue
 * parses with the invariant culture, so string input always uses a period as the decimal
 * separator.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using System;
using System.Text;
using DevExpress.Persistent.Base;

namespace FENNELIX.Settings
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class DoubleSetting : Setting
    {
        #region Private fields

        private double _Value;
        #endregion

        #region Construction

        public DoubleSetting(Session session)
            : base(session)
        { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }

        #endregion

        #region Persistent methods

        protected override void OnLoaded()
        {
            base.OnLoaded();
            // Decodes the first eight bytes of the raw value. The base class chooses whether those
            // bytes come from this row or from an override row.
            _Value = BitConverter.ToDouble(GetRawValue(), 0);
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            SetRawValue(BitConverter.GetBytes(_Value));
        }

        [NonPersistent]
        [ImmediatePostData]
        public double Value
        {
            get { return _Value; }
            set
            {
                // Raises the change notification for user edits only, not during loading.
                SetPropertyValue("Value", ref _Value, value);
                if (!IsLoading)
                    OnChanged();
            }
        }


        protected override void Validate()
        {
            // LimitInfo holds "lower;upper" in invariant culture. For example, "0.5;10" accepts
            // 0.5 through 10 inclusive and rejects 10.1 with a UserFriendlyException, which aborts
            // the save because Setting.OnSaving calls Validate.
            if (!string.IsNullOrEmpty(LimitInfo))
            {
                var parts = LimitInfo.Split(';');
                double l = Convert.ToDouble(parts[0], System.Globalization.CultureInfo.InvariantCulture);
                double u = Convert.ToDouble(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                if (Value < l || Value > u)
                    throw new UserFriendlyException(string.Format("Value must be between {0} and {1}", l, u));
            }

        }
        #endregion


        internal override void SetValue(object value)
        {
            // "1.5" parses as 1.5 whatever the current culture's separator is.
            Value = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal override object GetValue()
        {
            return this.Value;
        }
    }
}
