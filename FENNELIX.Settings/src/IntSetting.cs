/*
 * Holds an int setting as the four BitConverter bytes in the base class's raw value. An optional
 * inclusive range, given in LimitInfo, is checked on save. SetValue converts arbitrary input with
 * Convert.ToInt32.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using System;
using System.Text;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
namespace FENNELIX.Settings
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class IntSetting : Setting
    {
        #region Private fields

        private int _Value;
        #endregion

        #region Construction

        public IntSetting(Session session)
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
            // Decodes the first four bytes of the raw value. The base class chooses this row's
            // bytes or a matching override's.
            _Value = BitConverter.ToInt32(GetRawValue(), 0);
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            SetRawValue(BitConverter.GetBytes(_Value));
        }

        [NonPersistent]
        [ImmediatePostData]
        public int Value
        {
            get { return _Value; }
            set
            {
                // Raises the change notification for user edits only, not while XPO is loading the
                // object.
                SetPropertyValue("Value", ref _Value, value);
                if (!IsLoading)
                    OnChanged();
            }
        }


        /// <summary>
        /// LimitInfo holds "lower;upper", parsed with Convert.ToInt32 in the current culture. For
        /// example, "1;100" accepts 1 through 100, while a Value of 0 throws UserFriendlyException
        /// and aborts the save started in Setting.OnSaving.
        /// </summary>
        protected override void Validate()
        {
            if (!string.IsNullOrEmpty(LimitInfo))
            {
                var parts = LimitInfo.Split(';');
                int l = Convert.ToInt32(parts[0]);
                int u = Convert.ToInt32(parts[1]);
                if(Value < l || Value > u)
                    throw new UserFriendlyException(string.Format("Value must be between {0} and {1}", l, u));
            }
            
        }
        #endregion

        internal override void SetValue(object value)
        {
            // Convert.ToInt32 rounds doubles half to even, so 2.5 becomes 2. It throws
            // OverflowException for values outside the int range.
            this.Value = Convert.ToInt32(value);
        }

        internal override object GetValue()
        {
            return this.Value;
        }
    }
}
