/*
 * Checks that the XPO value converters for Color, Type and PropertyInfo survive a round trip
 * through a SQLite file, and that tag replacement reads values, formats and translations from a
 * stored object. Each test commits through one unit of work and reads back through another one
 * made by NewUnitOfWork, so the values asserted are the ones rebuilt from the stored row.
 * TaggedThing is the persistent class both tests share. Its computed Salutation returns a
 * localized text whose French translation itself contains a tag.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FENNELIX.Utils.Misc;
using FENNELIX.Utils.StringTags;
using FENNELIX.Utils.XPO;
using IxreTro.Module;
using PririRa.BO;
using Xunit;

namespace IxreTro.Tests
{
    public class TaggedThing : XPObject
    {
        public TaggedThing(Session session) : base(session) { }
        /// <summary>
        /// Backing fields for the properties below; every setter goes through SetPropertyValue so
        /// XPO sees the change and writes it on commit.
        /// </summary>
        string name; DateTime date; Color colour; Type kind; PropertyInfo member; string greeting;
        public string Name { get { return name; } set { SetPropertyValue(nameof(Name), ref name, value); } }
        public DateTime Date { get { return date; } set { SetPropertyValue(nameof(Date), ref date, value); } }
        public string Greeting { get { return greeting; } set { SetPropertyValue(nameof(Greeting), ref greeting, value); } }
        [ValueConverter(typeof(ColorValueConverter))]
        public Color Colour { get { return colour; } set { SetPropertyValue(nameof(Colour), ref colour, value); } }
        [ValueConverter(typeof(TypeValueConverter))]
        public Type Kind { get { return kind; } set { SetPropertyValue(nameof(Kind), ref kind, value); } }
        [ValueConverter(typeof(PropertyInfoValueConverter))]
        public PropertyInfo Member { get { return member; } set { SetPropertyValue(nameof(Member), ref member, value); } }
        /// <summary>
        /// Not stored; a new Text is built from Greeting on every read, so it follows later changes
        /// to Greeting.
        /// </summary>
        [NonPersistent]
        public ILocalizedText Salutation { get { return new Text(Greeting); } }

        class Text : ILocalizedText
        {
            readonly string de;
            public Text(string de) { this.de = de; }
            public string GetTranslation(ILanguage language) { return GetTranslation(language.Code); }
            /// <summary>
            /// Any code other than "fr", null included, returns the stored greeting; the French
            /// text carries its own %Name% tag, which the replacer fills in afterwards.
            /// </summary>
            public string GetTranslation(string langCode) { return langCode == "fr" ? "Bonjour %Name%" : de; }
        }
    }

    public class UtilsDataTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// database file, and Dispose removes it.
        /// </summary>
        readonly string file = Path.Combine(Path.GetTempPath(), "ixretro-utils-" + Guid.NewGuid().ToString("N") + ".sqlite");
        /// <summary>
        /// Each call opens a new provider and object space on the same file and unwraps its
        /// session, giving a session that shares no cached objects with earlier ones.
        /// </summary>
        UnitOfWork NewUnitOfWork() { return (UnitOfWork)((XPObjectSpace)new XPObjectSpaceProvider("Data Source=" + file).CreateObjectSpace()).Session; }
        public void Dispose() { File.Delete(file); }

        [Fact]
        public void ConvertersStoreAndReadBackThroughTheDatabase()
        {
            var uow = NewUnitOfWork();
            var thing = new TaggedThing(uow) { Colour = Color.Red, Kind = typeof(Picture), Member = typeof(TaggedThing).GetProperty("Name") };
            var none = new TaggedThing(uow);
            uow.CommitChanges();

            var read = NewUnitOfWork().GetObjectByKey<TaggedThing>(thing.Oid);
            // Compared through ToArgb because Color equality also looks at whether a colour is
            // named, and a colour rebuilt from a stored number is not the named Color.Red.
            Assert.Equal(Color.Red.ToArgb(), read.Colour.ToArgb());
            Assert.Equal(typeof(Picture), read.Kind);
            Assert.Equal(typeof(TaggedThing).GetProperty("Name"), read.Member);
            Assert.Null(NewUnitOfWork().GetObjectByKey<TaggedThing>(none.Oid).Member);
            // The storage form is the signed ARGB integer: Color.Red is 0xFFFF0000, which as an
            // Int32 is -65536.
            Assert.Equal(-65536, new ColorValueConverter().ConvertToStorageType(Color.Red));
            // A stored value the converter cannot interpret yields null instead of an exception.
            Assert.Null(new ColorValueConverter().ConvertFromStorageType("red"));
        }

        [Fact]
        public void ReplacesTagsOnAStoredObject()
        {
            var uow = NewUnitOfWork();
            var thing = new TaggedThing(uow) { Name = "Muster", Date = new DateTime(2010, 5, 11), Greeting = "Guten Tag %Name%", Member = typeof(TaggedThing).GetProperty("Name") };
            uow.CommitChanges();
            var read = NewUnitOfWork().GetObjectByKey<TaggedThing>(thing.Oid);

            // The text after the colon is used as the DateTime format. With a null language the
            // tags read plain property values. The expected text has one space where the template
            // has two.
            Assert.Equal("Muster, 2010-05-11", StringTagReplacer.ReplaceTags("%Name%,  %Date:yyyy-MM-dd%", read, (string)null));
            // %Salutation% resolves to an ILocalizedText, which is translated with "de" to "Guten
            // Tag %Name%", and the nested tag is then replaced with the stored name.
            Assert.Equal("Guten Tag Muster", StringTagReplacer.ReplaceTags("%Salutation%", read, "de"));
            Assert.Equal("Bonjour Muster", StringTagReplacer.ReplaceTags("%Salutation%", read, "fr"));
            // Kind was never set on this row, so the tag yields nothing, and the line it stood on
            // is dropped with its line break rather than left empty.
            Assert.Equal("a\r\nb", StringTagReplacer.ReplaceTags("a\r\n%Kind%\r\nb", read, (string)null));
        }
    }
}
