/*
 * Calls each web-service method over HTTP against the shared ServiceFixture and checks the JSON
 * answers for the sample catalog in shop.clp. Tests run one at a time but share the one running
 * service and its data folder, so files they add there, such as count.clp, stay for later tests.
 * Besides the normal answers, the tests cover error messages for unknown ids, the product-count
 * cache and the rendered attribute card. They also check that image and file requests don't serve
 * files outside their own folders.
 */
using System.IO;
using System.Linq;
using System.Net;
using CatalogLoader;
using CatalogLoaderWebAPI;
using CatalogLoaderWebAPI.JsonAnswerWrappers;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.WebApi
{
    [Collection("service")]
    public class ServiceTests
    {
        private readonly ServiceFixture _service;

        public ServiceTests(ServiceFixture service)
        {
            _service = service;
        }

        [Fact]
        public void StartPrintsUrlAndServesTest()
        {
            // The start-up output captured by the fixture names the address the service listens
            // on.
            Assert.Contains(_service.Url, _service.StartOutput);
            Assert.Contains("Started", _service.StartOutput);
            Assert.Contains("Test answer from CatalogLoader.WebAPI", new WebClient().DownloadString(_service.Url + "Test"));
        }

        [Fact]
        public void DatabasesGetListsClpFiles()
        {
            // The trailing ? sends the method with an empty query; database names are the .clp
            // file names without the extension.
            var result = _service.Get<DatabasesGetResult>("DatabasesGet?");
            Assert.Contains("shop", result.Items.Select(i => i.Name));
        }

        [Fact]
        public void CategoriesGetGivesRootThenChildren()
        {
            // An empty categoryId asks for the top level, whose items report the parent id root.
            var root = _service.Get<CategoriesGetResult>("CategoriesGet?databaseId=shop&categoryId=");
            Assert.Equal("Электроника", root.Items.Single().Name);
            Assert.Equal("root", root.Items.Single().ParentId);
            var children = _service.Get<CategoriesGetResult>("CategoriesGet?databaseId=shop&categoryId=1");
            // Children of Электроника come in the order SampleCatalog added them.
            Assert.Equal(new[] { "2", "3" }, children.Items.Select(i => i.Id));
        }

        [Fact]
        public void ErrorsAnswerWithMessage()
        {
            var unknownCategory = _service.Get<CategoriesGetResult>("CategoriesGet?databaseId=shop&categoryId=77");
            Assert.True(unknownCategory.HasError);
            Assert.Equal("Did not find category", unknownCategory.ErrorMessage);
            var unknownDatabase = _service.Get<CategoryGetResult>("CategoryGet?databaseId=nothere&categoryId=1");
            Assert.True(unknownDatabase.HasError);
            Assert.Contains("does not exist", unknownDatabase.ErrorMessage);
            // The database id is a URL-escaped colon, slash and NUL character; the service must
            // still answer with HasError set.
            var badId = _service.Get<ProductsGetResult>("ProductsGet?databaseId=a%3Ab%2F%00&categoryId=2");
            Assert.True(badId.HasError);
        }

        [Fact]
        public void CategoryGetGivesParent()
        {
            var item = _service.Get<CategoryGetResult>("CategoryGet?databaseId=shop&categoryId=2").Items.Single();
            Assert.Equal("Телефоны", item.Name);
            Assert.Equal("1", item.ParentId);
        }

        [Fact]
        public void ProductsCountComesFromDatabaseThenFromCache()
        {
            // A separate count.clp keeps the row duplication below away from shop.clp.
            DatabaseConverterHelper.ConvertCategory2Clp(ServiceFixture.SampleCatalog(), Path.Combine(_service.DataFolder, "count.clp"), null);
            Assert.Equal(2, _service.Get<CategoryProductsCountGetResult>("CategoryProductsCountGet?databaseId=count&categoryId=2").Count);
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(_service.DataFolder, "count.clp")))
            {
                connection.Open();
                // Doubles every product row, so a fresh count would be 4; getting 2 again shows
                // the second answer comes from the cached first one.
                new SqliteCommand("INSERT INTO products SELECT * FROM products", connection).ExecuteNonQuery();
            }
            Assert.Equal(2, _service.Get<CategoryProductsCountGetResult>("CategoryProductsCountGet?databaseId=count&categoryId=2").Count);
        }

        [Fact]
        public void ProductsGetListsCategoryProducts()
        {
            var result = _service.Get<ProductsGetResult>("ProductsGet?databaseId=shop&categoryId=2");
            Assert.Equal(new[] { "p1:Phone One", "p2:Phone Two" }, result.Items.Select(i => i.Id + ":" + i.Name));
        }

        [Fact]
        public void ProductGetGivesFullCard()
        {
            var item = _service.Get<ProductGetResult>("ProductGet?databaseId=shop&categoryId=2&productId=p1").Items.Single();
            Assert.Equal("Phone One", item.ProductName);
            Assert.Equal("100", item.Price);
            Assert.Equal("Small", item.SmallDescription);
            Assert.Equal(new[] { "http://img/p1.jpg" }, item.ImageUrls);
            Assert.Equal(new[] { "p1.jpg" }, item.ImageNames);
            Assert.Equal(new[] { "Цвет корпуса" }, item.DynamicAttributesNames);
            Assert.Equal(new[] { "black" }, item.DynamicAttributesValues);
            // DynamicAttributesInImage is a base64 image of the attribute card; with one attribute
            // the test expects a width of 200 and a height between 140 and 420 pixels.
            using (var card = System.Drawing.Image.FromStream(new MemoryStream(System.Convert.FromBase64String(item.DynamicAttributesInImage))))
            {
                Assert.Equal(200, card.Width);
                Assert.InRange(card.Height, 14 * 10, 14 * 30);
            }
            var payed = _service.Get<ProductGetResult>("ProductGet?databaseId=shop&categoryId=2&productId=p1&accessType=1").Items.Single();
            // With accessType=1 the card image is left out as an empty string.
            Assert.Equal("", payed.DynamicAttributesInImage);
            Assert.True(_service.Get<ProductGetResult>("ProductGet?databaseId=shop&categoryId=2&productId=none").HasError);
        }

        [Fact]
        public void PriceGetAnswersAsWritten()
        {
            Assert.Equal(0.01, _service.Get<PriceGetResult>("PriceGet?databaseId=shop&categoryId=2&productId=p1").Price);
        }

        [Fact]
        public void ProductImageGetServesOnlyImageStorage()
        {
            // ImageCacheUrlGet gives the cache path for image 0 of p1; three known bytes are
            // written there so the answer can be recognised.
            string image = Service.ImageCacheUrlGet("shop", "2", "p1", "0");
            Directory.CreateDirectory(Path.GetDirectoryName(image));
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            var wc = new WebClient();
            Assert.Equal(new byte[] { 1, 2, 3 }, wc.DownloadData(_service.Url + "ProductImageGet?databaseId=shop&categoryId=2&productId=p1&imageIndex=0"));
            Assert.Equal("image/jpeg", wc.ResponseHeaders["Content-Type"]);

            // With .. as the database id the path lands outside the image storage, and the bytes
            // written there must not come back.
            string outside = Service.ImageCacheUrlGet("..", "2", "p1", "0");
            Directory.CreateDirectory(Path.GetDirectoryName(outside));
            File.WriteAllBytes(outside, new byte[] { 1, 2, 3 });
            Assert.NotEqual(new byte[] { 1, 2, 3 }, wc.DownloadData(_service.Url + "ProductImageGet?databaseId=..&categoryId=2&productId=p1&imageIndex=0"));
        }

        [Fact]
        public void FileRequestServesFaviconAndNoFileOutsideItsFolder()
        {
            // The test expects this single byte back from FileRequest?file=favicon&extension=ico.
            File.WriteAllBytes(@"d:\favicon.ico", new byte[] { 7 });
            string rooted = Path.GetTempFileName();
            try
            {
                Assert.Equal(new byte[] { 7 }, new WebClient().DownloadData(_service.Url + "FileRequest?file=favicon&extension=ico"));
                // An absolute path, with its .tmp extension stripped and then URL-escaped, is
                // passed as file; the existing temp file must still give 404.
                var notFound = Assert.Throws<WebException>(() => new WebClient().DownloadData(_service.Url + "FileRequest?file="
                    + System.Uri.EscapeDataString(Path.ChangeExtension(rooted, null)) + "&extension=tmp"));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)notFound.Response).StatusCode);
            }
            finally
            {
                // Both files are removed even when an assertion fails.
                File.Delete(@"d:\favicon.ico");
                File.Delete(rooted);
            }
        }
    }
}
