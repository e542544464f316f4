/*
 * Drives the static GeoLocator and the address helpers with in-process fake providers, so no
 * network is involved. Address is a minimal IAddress built on PhoneBookEntry. Provider returns a
 * fixed coordinate and uses its quality number both for ranking and as the width of its address
 * image. Failing throws from two of its calls. GeoLocator keeps providers and event handlers in
 * static state, so every test removes what it added in a finally block.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using ralnotra.Utils.Geo;
using ralnotra.Utils.Phone;
using Xunit;

namespace IxreTro.Tests
{
    public class GeoTests
    {
        class Address : PhoneBookEntry, IAddress
        {
            public AddressDefinitionLevel DefinitionLevel { get { return this.GetDefinitionLevel(); } }
            public string AdditionalInfo { get; set; }
            public CoordinateReliability CoordinateReliability { get; set; }
            public Image Image { get; set; }
            public AddressImageConfirmation ImageConfirmation { get; set; }
            public void SetAddress(string zip, string streetName, string houseNumber, string cityName = null, string countryName = null)
            { ZipCode = zip; StreetName = streetName; HouseNumber = houseNumber; CityName = cityName; CountryName = countryName; }
            public void SetCoordinates(double latitude, double longitude, CoordinateReliability reliability, int accuracyMeters = 0)
            { Latitude = latitude; Longitude = longitude; CoordinateReliability = reliability; AccuracyMeters = accuracyMeters; }
            /// <summary>
            /// The update brackets do nothing here, because the fake stores each value as soon as
            /// it is set.
            /// </summary>
            public void BeginUpdateAddress() { }
            public void EndUpdateAddress() { }
            public void BeginUpdateCoordinates() { }
            public void EndUpdateCoordinates() { }
        }

        class Provider : IGeoDataProvider
        {
            readonly GeoCoordinate coordinate;
            public Provider(int quality, GeoCoordinate coordinate) { GeoLocationQuality = quality; this.coordinate = coordinate; }
            public int GeoLocationQuality { get; private set; }
            public int AddressImageQuality { get { return GeoLocationQuality; } }
            public CoordinateResultHelper AddressToCoordinates(IAddress address) { return new CoordinateResultHelper { Provider = this, Coordinate = coordinate }; }
            /// <summary>
            /// Ignores the text and delegates with a null address, so it returns the same fixed
            /// coordinate.
            /// </summary>
            public CoordinateResultHelper AddressToCoordinates(string singleLineAddress) { return AddressToCoordinates((IAddress)null); }
            public AddressResultHelper CoordinatesToAddress(IAddressCore address)
            { return new AddressResultHelper { Provider = this, Success = true, StreetName = "Seestrasse", HouseNumber = "4", ZipCode = "6000", CityName = "Luzern" }; }
            /// <summary>
            /// The width equals the quality, so a test can tell from the width which provider's
            /// image was taken. Quality 0 gives new Bitmap(0, 1), which System.Drawing rejects with
            /// an ArgumentException.
            /// </summary>
            public ImageResultHelper GetAddressImage(IAddress address) { return new ImageResultHelper { Provider = this, Image = new Bitmap(GeoLocationQuality, 1) }; }
            public DrivingInfos GetDrivingInfos(IAddressCore start, IAddressCore destination) { return new DrivingInfos(); }
        }

        /// <summary>
        /// Listing IGeoDataProvider again re-maps the interface onto the two new methods, so calls
        /// made through the interface throw. The other members come from Provider. Quality 99 ranks
        /// it above every other fake.
        /// </summary>
        class Failing : Provider, IGeoDataProvider
        {
            public Failing() : base(99, null) { }
            public new CoordinateResultHelper AddressToCoordinates(IAddress address) { throw new InvalidOperationException(); }
            public new DrivingInfos GetDrivingInfos(IAddressCore start, IAddressCore destination) { throw new InvalidOperationException(); }
        }

        [Fact]
        public void LocatesWithTheProvidersHandedIn()
        {
            var precise = new Provider(5, new GeoCoordinate(47.05, 8.30));
            var near = new Provider(3, new GeoCoordinate(47.05003, 8.30003));
            var approximate = new Provider(9, new GeoCoordinate(47.0, 8.0) { Approximation = true });
            var empty = new Provider(1, new GeoCoordinate()); var failing = new Failing();
            // Synchronized is set because this test asserts right after each call.
            GeoLocator.Enabled = true; GeoLocator.Synchronized = true;
            foreach (var p in new IGeoDataProvider[] { precise, near, approximate, empty, failing }) GeoLocator.RegisterProvider(p);
            try
            {
                var address = new Address { StreetName = "Seestrasse", HouseNumber = "4", ZipCode = "6000" };
                // precise and near differ by only 0.00003 degrees, and the expected outcome is
                // MultiSource with precise's latitude. The throwing provider and the empty
                // coordinate must not change that.
                GeoLocator.AddressToCoordinates(address);
                Assert.Equal(CoordinateReliability.MultiSource, address.CoordinateReliability);
                Assert.Equal(47.05, address.Latitude);

                // With near gone, one exact source is left, giving SingleSource. Once precise is
                // removed as well, only the approximation remains.
                GeoLocator.UnregisterProvider(near);
                GeoLocator.AddressToCoordinates(address);
                Assert.Equal(CoordinateReliability.SingleSource, address.CoordinateReliability);

                GeoLocator.UnregisterProvider(precise);
                GeoLocator.AddressToCoordinates(address);
                Assert.Equal(CoordinateReliability.Approximation, address.CoordinateReliability);

                var located = new Address { Type = AddressType.Coordinates, Latitude = 47.05, Longitude = 8.3 };
                GeoLocator.CoordinatesToAddress(located, true);
                Assert.Equal("Seestrasse 4, 6000 Luzern,", located.ToSingleLine(coordinatesAsAddress: true));

                // The width 99 shows the image came from Failing, which inherits Provider's
                // GetAddressImage. The confirmation stays Unknown.
                GeoLocator.GetAddressImage(address);
                Assert.Equal(99, address.Image.Width);
                Assert.Equal(AddressImageConfirmation.Unknown, address.ImageConfirmation);

                // Failing throws from GetDrivingInfos, so the result is expected from approximate,
                // the next provider by quality (9). The fake never sets Provider on DrivingInfos,
                // so the locator has to fill it in.
                Assert.Same(approximate, GeoLocator.GetDrivingInfos(located, address).Provider);
            }
            finally
            {
                foreach (var p in new IGeoDataProvider[] { precise, near, approximate, empty, failing }) GeoLocator.UnregisterProvider(p);
            }
        }

        [Fact]
        public async Task FinishesTheWorkItStartsWhenNotSynchronized()
        {
            // Quality 0 makes the later image request fail through the zero-width Bitmap.
            var provider = new Provider(0, new GeoCoordinate(47.05, 8.30));
            // Each of the three calls below raises WorkStarted and WorkFinished once. Each Wait
            // consumes one release of the semaphore.
            int started = 0; var finished = new SemaphoreSlim(0);
            EventHandler<EventArgs> onStarted = (s, e) => started++, onFinished = (s, e) => finished.Release();
            GeoLocator.Enabled = true; GeoLocator.Synchronized = false; GeoLocator.RegisterProvider(provider);
            GeoLocator.WorkStarted += onStarted; GeoLocator.WorkFinished += onFinished;
            try
            {
                var address = new Address { StreetName = "Seestrasse", HouseNumber = "4", ZipCode = "6000" };
                // Without synchronization the call can return before the work is done, so the test
                // waits for WorkFinished before reading the latitude.
                await Task.Run(() => GeoLocator.AddressToCoordinates(address));
                Assert.True(finished.Wait(5000));
                Assert.Equal(47.05, address.Latitude);

                Assert.Equal(8.30, (await GeoLocator.AddressToCoordinates("Seestrasse 4, 6000 Luzern")).Longitude);
                Assert.True(finished.Wait(5000));

                GeoLocator.GetAddressImage(address);
                Assert.True(finished.Wait(5000));
                // The failed image request leaves the confirmation at NoImage.
                Assert.Equal(AddressImageConfirmation.NoImage, address.ImageConfirmation);
                Assert.Equal(3, started);
            }
            finally
            {
                GeoLocator.WorkStarted -= onStarted; GeoLocator.WorkFinished -= onFinished;
                GeoLocator.UnregisterProvider(provider);
            }
        }

        [Fact]
        public void AssignsAccuracyAndMissingImage()
        {
            var source = new Address { StreetName = "Seestrasse", HouseNumber = "4", ZipCode = "6000" };
            source.SetCoordinates(47.05, 8.30, CoordinateReliability.SingleSource, 25);
            var dest = new Address { Image = new Bitmap(1, 1) };
            // AssignFrom must copy AccuracyMeters (25) and replace the destination's image with
            // the source's null image.
            dest.AssignFrom(source);
            Assert.Equal(25, dest.AccuracyMeters);
            Assert.Null(dest.Image);
        }
    }
}
