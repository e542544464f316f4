/*
 * Holds a bool setting as the byte produced by BitConverter inside the base class's raw value. The
 * value is decoded on load and encoded on save. The base class decides whether those bytes belong
 * to this row or to a matching override.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using System;
using System.Text;
using DevExpress.Persistent.Base;

namespace FENNELIX.Settings
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class BoolSetting : Setting
    {
        #region Private fields

        private bool _Value;

        #endregion

        #region Construction

        public BoolSetting(Session session)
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
            // Only the first byte is read, and any nonzero byte decodes as true.
            _Value = BitConverter.ToBoolean(GetRawValue(), 0);
        }

        protected override void OnSaving()
        {
            base.OnSaving();
            SetRawValue(BitConverter.GetBytes(_Value));
        }

        [NonPersistent]
        [ImmediatePostData]
        public bool Value
        {
            get { return _Value; }
            set
            {
                SetPropertyValue("Value", ref _Value, value);
                // The extra change notification is raised only for edits, not while XPO is filling
                // the object.
                if (!IsLoading)
                    OnChanged();
            }
        }


        /// <summary>
        /// No limits apply, so every bool passes the check that Setting.OnSaving runs.
        /// </summary>
        protected override void Validate()
        {
        }
        #endregion


        internal override void SetValue(object value)
        {
            // Convert.ToBoolean accepts bools, numbers (nonzero becomes true) and the strings
            // "True" and "False".
            Value = Convert.ToBoolean(value);
        }

        internal override object GetValue()
        {
            return this.Value;
        }
    }
}
