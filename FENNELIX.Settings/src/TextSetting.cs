/*
 * Holds multi-line text of unlimited size. It uses StringSetting's UTF-16 byte copying for storage
 * and can return the text split into lines.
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
    public class TextSetting : Setting
    {
        #region Private fields

        private string _Value;
        #endregion

        #region Construction

        public TextSetting(Session session)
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
            // Decodes whichever raw bytes the base class chose, either this row's or an
            // override's.
            _Value = StringSetting.GetString(GetRawValue());
        }


        protected override void OnSaving()
        {
            base.OnSaving();
            // A null Value is saved as zero bytes and reloads as an empty string.
            SetRawValue(StringSetting.GetBytes(Value));
        }

        [NonPersistent]
        [Size(-1)]
        public string Value
        {
            get { return _Value; }
            set
            {
                SetPropertyValue("Value", ref _Value, value);
                if (!IsLoading)
                    OnChanged();
            }
        }

        /// <summary>
        /// Splits only on Environment.NewLine and drops empty entries, so blank lines are lost. On
        /// Windows, "a\r\n\r\nb" gives ["a", "b"], while text joined by a bare "\n" stays one line.
        /// </summary>
        public string[] GetLines()
        {
            if (Value == null)
                return new string[0];
            return Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
        /// <summary>
        /// No check is made, so any text is accepted on save.
        /// </summary>
        protected override void Validate()
        {
        }
        #endregion

        internal override void SetValue(object value)
        {
            // Input is stored through ToString(), so a null argument throws
            // NullReferenceException.
            this.Value = value.ToString();
        }
        internal override object GetValue()
        {
            return this.Value;
        }
    }
}
