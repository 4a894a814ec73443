/*
 * Exercises the CcvShop API client contexts for attributes, attribute values and attribute
 * combinations against a local ShopApiServer. The constructor starts a new server for each test on
 * a free loopback port, with keys public/secret, pages of two and seed data from seed.json. It
 * then points the global AppInformation.Instance at that server. Tests pass null as the connection
 * and expect success, so those calls go through the app's connection; _wrongSecret carries a bad
 * secret key, and its call is expected to give null. Dispose stops the server after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Connector.CcvShop.Api.Apps;
using Connector.CcvShop.Api.Attributes;
using Connector.CcvShop.Interface;
using ShopApiStandIn;
using Xunit;

namespace Tests.ShopApi
{
    /// <summary>
    /// Connection settings for the client; the default keys match those the server is started with.
    /// </summary>
    public class Connection : IConnectionCcvShop
    {
        public string BaseUrl { get; set; }
        public string PublicKey { get; set; } = "public";
        public string SecretKey { get; set; } = "secret";
    }

    /// <summary>
    /// Each test gets a fresh stand-in of the shop API (pages of 2) and the app's default connection to it.
    /// </summary>
    public class ShopApiTests : IDisposable
    {
        private readonly ShopApiServer _server;
        private readonly Connection _wrongSecret;
        private readonly AttributesContext _attributes = new AttributesContext();
        private readonly AttributeValuesContext _values = new AttributeValuesContext();
        private readonly AttributeCombinationsContext _combinations = new AttributeCombinationsContext();

        public ShopApiTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new ShopApiServer(port, "public", "secret", 2, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json"));
            // AppInformation.Instance is process-wide, so these values stay in place for any later
            // test.
            AppInformation.Instance.AppId = 1;
            AppInformation.Instance.Connection = new Connection { BaseUrl = _server.BaseUrl };
            _wrongSecret = new Connection { BaseUrl = _server.BaseUrl, SecretKey = "wrong" };
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// Posts an option_menu attribute over the default connection and waits for the created
        /// record.
        /// </summary>
        private AttributesResult PostAttribute(string name)
        {
            return _attributes.Post(null, new AttributesTemplate { name = name, type = "option_menu" }).Result;
        }

        [Fact]
        public void AppsVerifyPatchesTheApp()
        {
            Assert.True(new AppsContext().Verify().Result);
        }

        [Fact]
        public void AttributesPostGetByIdAndGet()
        {
            var posted = PostAttribute("Size");
            Assert.Equal("Size", _attributes.GetById(null, posted.id).Result.name);
            Assert.Equal(new[] { "Size" }, _attributes.Get().Result.items.Select(a => a.name));
            // An unknown id gives null rather than an exception.
            Assert.Null(_attributes.GetById(null, 999).Result);
            Assert.Null(_attributes.Post(_wrongSecret, new AttributesTemplate { name = "x" }).Result);
        }

        [Fact]
        public void AttributesGetAllFollowsEveryPage()
        {
            foreach (var name in new[] { "a", "b", "c", "d", "e" })
            {
                PostAttribute(name);
            }
            // Five attributes with pages of 2 make pages of 2, 2 and 1, so GetAll follows three
            // pages while Get returns only the first two.
            var pages = _attributes.GetAll().Result;
            Assert.Equal(3, pages.Count);
            Assert.Equal(new[] { "a", "b", "c", "d", "e" }, pages.SelectMany(p => p.items).Select(a => a.name));
            Assert.Equal(2, _attributes.Get().Result.items.Count);
        }

        [Fact]
        public void AttributesPatchSendsOnlySetFields()
        {
            var posted = PostAttribute("Size");
            // Only name is set in the template, so type keeps the option_menu value from
            // PostAttribute.
            Assert.True(_attributes.Patch(null, posted.id, new AttributesTemplate { name = "Maat" }).Result);
            var patched = _attributes.GetById(null, posted.id).Result;
            Assert.Equal("Maat", patched.name);
            Assert.Equal("option_menu", patched.type);
        }

        [Fact]
        public void AttributeValuesLiveUnderTheirAttribute()
        {
            var size = PostAttribute("Size");
            var other = PostAttribute("Color");
            var xl = _values.Post(null, size.id, new AttributeValuesTemplate { name = "XL", default_price = 2.5 }).Result;
            _values.Post(null, size.id, new AttributeValuesTemplate { name = "S" }).Wait();
            _values.Post(null, other.id, new AttributeValuesTemplate { name = "Red" }).Wait();
            Assert.Equal(size.id, xl.attribute_id);
            // Red belongs to Color, so listing Size's values gives only XL and S, in the order
            // they were posted.
            Assert.Equal(new[] { "XL", "S" }, _values.Get(null, size.id).Result.items.Select(v => v.name));

            Assert.True(_values.Patch(null, xl.id, new AttributeValuesTemplate { default_price = 3 }).Result);
            var patched = _values.GetById(null, xl.id).Result;
            Assert.Equal("XL", patched.name);
            Assert.Equal(3, patched.default_price);
        }

        [Fact]
        public void AttributeCombinationsOfAProduct()
        {
            // Product 77 and combinations 501 and 502 come from seed.json; product 78 has none.
            Assert.Equal(new[] { 501, 502 }, _combinations.Get(null, 77).Result.items.Select(c => c.id));
            Assert.Empty(_combinations.Get(null, 78).Result.items);

            Assert.True(_combinations.Patch(null, 502, new AttributeCombinationsTemplate { stock = 9 }).Result);
            var patched = _combinations.GetById(null, 502).Result;
            Assert.Equal(9, patched.stock);
            // The stock-only patch leaves note untouched, so it keeps its seeded value.
            Assert.Equal("red M", patched.note);

            Assert.True(_combinations.AttributeCombinationPhotosPost(null, 501, new AttributeCombinationPhotos { source = "aGk=", file_type = "png" }).Result);
        }
    }
}
