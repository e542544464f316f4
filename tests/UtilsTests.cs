/*
 * Exercises the ralnotra utilities and the FENNELIX ordering and date helpers, almost entirely in
 * memory. It covers building and parsing ESR code lines and V11 payment records, copying between
 * objects and DTOs, formatting named placeholders, normalising phone numbers, falling back across
 * phone book providers, rendering addresses on one line, measuring coordinate distance,
 * renumbering ordered lists and computing ISO weeks. Two tests touch shared state and restore it
 * in finally blocks. One changes the current culture, and the other registers providers with the
 * static PhoneBook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralnotra.Utils;
using ralnotra.Utils.DTO;
using ralnotra.Utils.ESR;
using ralnotra.Utils.Geo;
using ralnotra.Utils.Phone;
using Xunit;

namespace IxreTro.Tests
{
    public class EsrTests
    {
        [Fact]
        public void BuildsAnAmountLineAndReadsItBack()
        {
            // The CodeLine is generated from these three values and then parsed by a fresh
            // instance, so each assertion checks the parser against the builder.
            var esr = new ESRCodeLine { Amount = 172.50, RefNo = "12345", ClientNo = "01-162-8" };
            var read = new ESRCodeLine { CodeLine = esr.CodeLine };
            Assert.Equal(172.50, read.Amount);
            Assert.Equal(esr.RefNo, read.RefNo);
            // The client number comes back without dashes and with its middle group padded to six
            // digits: "01-162-8" becomes 01 + 000162 + 8 = "010001628".
            Assert.Equal("010001628", read.ClientNo);
            // No currency was set when building, and the parsed line reports CHF.
            Assert.Equal(ESRCurrency.CHF, read.Currency);
        }

        [Fact]
        public void ReadsTheAmountWhateverTheCulture()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so an amount formatted or parsed with
            // the current culture would not come back as 172.50.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var esr = new ESRCodeLine { Amount = 172.50, RefNo = "12345", ClientNo = "01-162-8" };
                Assert.Equal(172.50, new ESRCodeLine { CodeLine = esr.CodeLine }.Amount);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void ReadsAReferenceOnlyLine()
        {
            var esr = new ESRCodeLine { RefNo = "4711", ClientNo = "01-162-8" };
            // A hand-built line with no amount digits before the first separator; the parser must
            // accept it and report the amount as zero.
            var read = new ESRCodeLine { CodeLine = "042>" + esr.RefNo + "+ 010001628>" };
            Assert.Equal(esr.RefNo, read.RefNo);
            Assert.Equal(0.0, read.Amount);
            // The grouped reference is left-padded with zeros and split into a group of two and
            // then groups of five. StartsWith leaves whatever follows 4711 unchecked.
            Assert.StartsWith("00 00000 00000 00000 00000 4711", read.GetGroupedRefNo());
        }

        [Fact]
        public void RefusesAWrongCheckDigit()
        {
            string line = new ESRCodeLine { Amount = 10, RefNo = "12345", ClientNo = "01-162-8" }.CodeLine;
            // Adds one, modulo 10, to the digit at position 12, so a 9 becomes 0. A single changed
            // digit must fail the check. Assert.Throws requires exactly Exception, not a subclass.
            string broken = line.Substring(0, 12) + ((line[12] - '0' + 1) % 10) + line.Substring(13);
            Assert.Throws<Exception>(() => new ESRCodeLine { CodeLine = broken });
        }

        [Fact]
        public void ReadsV11Payments()
        {
            // RefNo is read back from an instance so the record below holds the reference in the
            // form the class produces, not the raw "12345".
            string refNo = new ESRCodeLine { RefNo = "12345" }.RefNo;
            // The record is a fixed-width line. After the opening digits come the client number,
            // the reference, and the amount as eight whole digits plus two for cents (172.50). It
            // is then zero-padded to 71 characters and followed by the date as yyMMdd (240315,
            // read as 15 March 2024).
            string line = ("002010001628" + refNo + "00000172" + "50").PadRight(71, '0') + "240315" + "000000";
            var file = new V11File();
            // The trailing line padded to 100 characters is read without adding a payment, as
            // Assert.Single below confirms.
            file.LoadFromString(line + "\r\n" + "999".PadRight(100, '0'));
            var p = Assert.Single(file.Payments);
            Assert.Equal(172.50, p.Amount, 2);
            Assert.Equal(new DateTime(2024, 3, 15), p.Date);
            Assert.Equal("010001628", p.ESRMemberNumber);
            // The pure reference is the first 26 characters of the reference built above, without
            // its last character.
            Assert.Equal(refNo.Substring(0, 26), p.GetPureRefNo());
        }
    }

    public class StringAndDtoTests
    {
        public class Person { public string Name { get; set; } public DateTime Born { get; set; } public AddressType Kind { get; set; } }
        /// <summary>
        /// Born is marked WriteOnlyDTO here but not on Person, which lets the test see the
        /// attribute apply when copying from object to DTO.
        /// </summary>
        public class PersonDto { public string Name { get; set; } public AddressType Kind { get; set; } [WriteOnlyDTO] public DateTime Born { get; set; } }

        [Fact]
        public void CopiesObjectToDtoAndBack()
        {
            var dto = new Person { Name = "Muster", Born = new DateTime(1970, 1, 1), Kind = AddressType.Coordinates }.ToDTO<PersonDto>();
            Assert.Equal("Muster", dto.Name);
            Assert.Equal(AddressType.Coordinates, dto.Kind);
            // The WriteOnlyDTO property is skipped by ToDTO and keeps its default, while the other
            // properties, the enum included, are copied.
            Assert.Equal(default(DateTime), dto.Born);

            var target = new Person();
            target.MergeDataFromDTO(new PersonDto { Name = "Neu", Kind = AddressType.Address });
            Assert.Equal("Neu", target.Name);
        }

        [Fact]
        public void FormatsNamedPlaceholders()
        {
            var p = new Person { Name = "Muster", Born = new DateTime(1970, 2, 3) };
            // A placeholder names a property, and text after a colon is its format; "*" and the
            // space pass through unchanged.
            Assert.Equal("Muster *03.02.1970", "{Name} *{Born:dd.MM.yyyy}".FormatWith(p));
        }

        [Theory]
        [InlineData("041 123 45 67", "+41411234567")]
        [InlineData("0041 41 123 45 67", "+41411234567")]
        [InlineData("+41 (0)41 123 45 67", "+41411234567")]
        [InlineData("41411234567", "+41411234567")]
        public void NormalisesPhoneNumbers(string input, string expected)
        {
            // With country code 41, every form reduces to the same number. For example, "041 123
            // 45 67" loses its spaces and leading zero and gains "+41", giving +41411234567. The
            // "(0)" trunk prefix and the "00" international prefix are dropped, and a bare "41..."
            // only gains the plus.
            Assert.Equal(expected, AddressHelper.NormalizePhone(input, 41));
        }
    }

    public class PhoneBookTests
    {
        class ListProvider : PhoneDataProvider
        {
            public ListProvider() : base(5) { }
            /// <summary>
            /// Answers any number with one entry that echoes the phone and copies the provider's
            /// quality.
            /// </summary>
            public override IList<PhoneBookEntry> GetEntriesByPhone(string phone) =>
                new List<PhoneBookEntry> { new PhoneBookEntry { Phone = phone, Name = "Muster", Quality = ProviderQuality } };
        }

        class FailingProvider : PhoneDataProvider
        {
            public FailingProvider() : base(1) { }
            /// <summary>
            /// Always throws, so the lookup has to carry on past it.
            /// </summary>
            public override IList<PhoneBookEntry> GetEntriesByPhone(string phone) => throw new InvalidOperationException("offline");
        }

        [Fact]
        public void SkipsAFailingProvider()
        {
            var ok = new ListProvider(); var failing = new FailingProvider();
            // The failing provider is registered first. Assert.Single then shows that its
            // exception is swallowed and only the working provider's entry comes back.
            PhoneBook.RegisterProvider(failing); PhoneBook.RegisterProvider(ok);
            try { Assert.Equal("Muster", Assert.Single(PhoneBook.GetEntriesByPhone("+41411234567")).Name); }
            finally { PhoneBook.UnregisterProvider(ok); PhoneBook.UnregisterProvider(failing); }
        }
    }

    public class AddressTests
    {
        [Fact]
        public void SingleLineFollowsTheDefinitionLevel()
        {
            var a = new PhoneBookEntry { StreetName = "Bahnhofstrasse", HouseNumber = "1", ZipCode = "6000", CityName = "Luzern", CountryName = "Schweiz" };
            // With street, number, zip code and city set, the level is Precise; dropping only the
            // house number lowers it to Street.
            Assert.Equal(AddressDefinitionLevel.Precise, a.GetDefinitionLevel());
            Assert.Equal("Bahnhofstrasse 1, 6000 Luzern, Schweiz", a.ToSingleLine());
            a.HouseNumber = null;
            Assert.Equal(AddressDefinitionLevel.Street, a.GetDefinitionLevel());
            // The separator goes between the street, place and country parts, while zip code and
            // city stay joined by a space.
            Assert.Equal("Bahnhofstrasse; 6000 Luzern; Schweiz", a.ToSingleLine("; "));
            a.StreetName = null; a.ZipCode = null; a.CityName = null;
            // The country alone, still set, is not enough to raise the level above Empty.
            Assert.Equal(AddressDefinitionLevel.Empty, a.GetDefinitionLevel());
            a.Type = AddressType.Coordinates; a.Latitude = 47.05; a.Longitude = 8.3;
            // For the Coordinates type the line is latitude and longitude instead of the address
            // parts.
            Assert.Equal("47.05, 8.3", a.ToSingleLine());
        }

        [Fact]
        public void DistanceBetweenCoordinates()
        {
            double d = new GeoCoordinate(47.0, 8.0).DistanceTo(new GeoCoordinate(47.01, 8.0));
            // A difference of 0.01° of latitude is about 6,371,000 m × π / 180 × 0.01 ≈ 1112 m on
            // a sphere, and the range leaves room for other earth models.
            Assert.InRange(d, 1100, 1120);
        }
    }
}

namespace IxreTro.Tests
{
    using FENNELIX.Utils.Misc;
    using FENNELIX.Utils.OrderedList;

    public class OrderingAndDateTests
    {
        public class Item { public string Name { get; set; } public int Index { get; set; } }

        /// <summary>
        /// Renders the list as its names sorted by Index, so each move can be checked as a short
        /// string.
        /// </summary>
        static string Order(List<Item> items) => string.Join("", items.OrderBy(i => i.Index).Select(i => i.Name));

        [Fact]
        public void MovesItemsAndRenumbersInStepsOfTen()
        {
            var items = new List<Item> { new Item { Name = "a", Index = 3 }, new Item { Name = "b", Index = 7 }, new Item { Name = "c", Index = 50 } };
            // Renumbering keeps the order given by the old indexes 3, 7 and 50 and assigns 10, 20
            // and 30.
            OrderedListHelper.Renumber(items);
            Assert.Equal(new[] { 10, 20, 30 }, items.Select(i => i.Index));

            // The list itself is never reordered, so items[2] is still c. Moving it up swaps
            // indexes with b, giving a, c, b.
            OrderedListHelper.MoveUp(items[2], collection: items);
            Assert.Equal("acb", Order(items));
            // items[0] is a, and moving it down swaps it with c, giving c, a, b.
            OrderedListHelper.MoveDown(items[0], collection: items);
            Assert.Equal("cab", Order(items));
            // items[1] is b. Target 5 is an Index value below c's 10, so b goes first, and the
            // list is renumbered to 10, 20 and 30 afterwards.
            OrderedListHelper.MoveToIndex(items[1], 5, collection: items);
            Assert.Equal("bca", Order(items));
            Assert.Equal(new[] { 10, 20, 30 }, items.Select(i => i.Index).OrderBy(i => i));
            // With indexes 10, 20 and 30, the index for the last position is 40, ten above the
            // largest.
            Assert.Equal(40, OrderedListHelper.GetIndexForLastPosition(null, collection: items));
            Assert.Equal(0, OrderedListHelper.GetIndexForFirstPosition(null, collection: items));
            // Strings have no Index property to renumber, which is reported as an
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => OrderedListHelper.Renumber(new[] { "no index" }));
        }

        [Theory]
        [InlineData(2024, 1, 10, 2, 3, "2024-2-3")]
        [InlineData(2024, 12, 31, 1, 2, "2025-1-2")]
        [InlineData(2021, 1, 1, 53, 5, "2020-53-5")]
        [InlineData(2020, 3, 1, 9, 7, "2020-9-7")]
        public void IsoWeekWeekdayAndDisplay(int y, int m, int d, int week, int weekDay, string display)
        {
            var date = new DateTime(y, m, d);
            Assert.Equal(week, DateEx.ISOWeekNumber(date));
            // Weekdays count Monday as 1, so Sunday, 1 March 2020, is 7.
            Assert.Equal(weekDay, DateEx.WeekDay(date));
            // The display is week-based year, week and weekday joined by dashes, without zero
            // padding.
            Assert.Equal(display, DateEx.DisplayISODate(date));
        }
    }
}
