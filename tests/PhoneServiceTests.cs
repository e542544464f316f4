/*
 * Runs the phone book providers against a local PhoneServiceHost instead of the public services.
 * Each test instance starts its own host on a loopback port. The host serves an Atom directory
 * feed and a list of located phones, and the providers' static URLs are pointed at it. Dispose
 * shuts the host down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using PhoneServices;
using ralnotra.Utils.Phone;
using ralnotra.Utils.Phone.Providers;
using Xunit;

namespace IxreTro.Tests
{
    public class PhoneServiceTests : IDisposable
    {
        readonly PhoneServiceHost host;

        public PhoneServiceTests()
        {
            // Binding to port 0 lets the operating system pick a free port. The port number is
            // read and the listener is stopped so the host can take that port.
            var free = new TcpListener(IPAddress.Loopback, 0); free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port; free.Stop();
            var directory = XDocument.Parse(
                "<feed xmlns='http://www.w3.org/2005/Atom'>" +
                "<entry><type>Person</type><name>Muster</name><firstname>Hans</firstname><city>Luzern</city><zip>6000</zip>" +
                "<street>Seestrasse</street><streetno>4</streetno><phone>+41791234567</phone><extra type='email'>hans@example.org</extra></entry>" +
                "<entry><type>Organisation</type><name>Andere AG</name><phone>+41410000000</phone></entry></feed>");
            // Only the person's number has a location, five minutes old; the organisation's number
            // has none.
            var locations = new List<Location> { new Location { Phone = "+41791234567", Latitude = 47.05, Longitude = 8.31, AccuracyMeters = 50, LocatedAt = DateTime.Now.AddMinutes(-5) } };
            // "secret" is the key the host accepts. The error test builds a provider with a
            // different key.
            host = new PhoneServiceHost(port, "secret", directory, locations);
            host.Start();
            SearchCHPhoneProvider.UrlScheme = host.SearchChUrlScheme;
            Echo112PhoneProvider.ServiceUrl = host.Echo112Url;
        }

        public void Dispose()
        {
            host.Dispose();
        }

        [Fact]
        public void PhoneBookMergesBothServices()
        {
            // The first constructor argument is the quality, so the directory entry is expected to
            // carry 10.
            var searchCh = new SearchCHPhoneProvider(10, "secret"); var echo = new Echo112PhoneProvider(5);
            PhoneBook.RegisterProvider(searchCh); PhoneBook.RegisterProvider(echo);
            try
            {
                // Both providers' results come back in one list and are told apart by Provider
                // name: one entry from the directory feed and one from the location list.
                var entries = PhoneBook.GetEntriesByPhone("+41791234567");
                var person = Assert.Single(entries, e => e.Provider == "tel.search.ch");
                Assert.Equal("Muster", person.Name);
                Assert.Equal(PhoneEntryType.Person, person.EntryType);
                Assert.Equal("hans@example.org", person.EMail);
                Assert.Equal(10, person.Quality);
                var located = Assert.Single(entries, e => e.Provider == "Echo112");
                Assert.Equal(47.05, located.Latitude);
                Assert.Equal(50, located.AccuracyMeters);
            }
            finally
            {
                PhoneBook.UnregisterProvider(searchCh); PhoneBook.UnregisterProvider(echo);
            }
        }

        [Fact]
        public void ServiceErrorsSurfaceAsTheProvidersSay()
        {
            // With the wrong key the host answers 403, and the search provider raises it as an
            // ApplicationException that names the code. Echo112 returns an empty list both for an
            // unknown number and for a number that is in the directory but has no location.
            var ex = Assert.Throws<ApplicationException>(() => new SearchCHPhoneProvider(10, "wrong").GetEntriesByPhone("+41791234567"));
            Assert.Contains("403", ex.Message);
            Assert.Empty(new Echo112PhoneProvider(5).GetEntriesByPhone("+41780000000"));
            Assert.Empty(new Echo112PhoneProvider(5).GetEntriesByPhone("+41410000000"));
        }
    }
}
