/*
 * Holds a single string setting. The string is stored by copying its UTF-16 code units into the
 * raw byte array. GetBytes and GetString are public and are also used by TextSetting.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using System;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;

namespace FENNELIX.Settings
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class StringSetting : Setting
    {
        #region Private fields

        private string _Value;
        #endregion

        #region Construction

        public StringSetting(Session session)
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
            // Decodes the raw value chosen by the base class, which is either this row's or a
            // matching override's.
            _Value = GetString(GetRawValue());
        }


        protected override void OnSaving()
        {
            base.OnSaving();
            // A null Value is encoded as an empty array and decodes back as an empty string, so
            // null does not survive a save and reload.
            SetRawValue(GetBytes(Value));
        }

        [NonPersistent]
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
        /// No limits apply, so every string passes the check made on save.
        /// </summary>
        protected override void Validate()
        {
        }
        public static byte[] GetBytes(string str)
        {
            if (str != null)
            {
                // Two bytes per char in the machine's byte order: "Hi" becomes four bytes.
                byte[] bytes = new byte[str.Length * sizeof(char)];
                System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
                return bytes;
            }
            return new byte[0];
        }

        public static string GetString(byte[] bytes)
        {
            // Reverses GetBytes, turning each pair of bytes into one char, so four bytes give a
            // two-char string.
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }
        #endregion

        internal override void SetValue(object value)
        {
            // Non-string input is stored through ToString(), so 42 becomes "42". A null argument
            // throws NullReferenceException.
            this.Value = value.ToString();
        }
        internal override object GetValue()
        {
            return this.Value;
        }
    }
}
