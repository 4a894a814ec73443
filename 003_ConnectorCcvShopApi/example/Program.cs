/*
 * The program is its own shop connection. Main fills the three values from the arguments or local
 * defaults and registers itself as the app-wide connection, so every context called with a null
 * connection uses it. It then creates an attribute, adds a value, lists all of that attribute's
 * values across pages, and prints the combinations of product 77.
 */
using System;
using System.Linq;
using Connector.CcvShop.Api.Attributes;
using Connector.CcvShop.Interface;

namespace ShopApiExample
{
    /// <summary>
    /// Runs a few calls against a shop API: ShopApiExample.exe [base url] [public key] [secret key].
    /// </summary>
    public class Program : IConnectionCcvShop
    {
        public string BaseUrl { get; set; }
        public string PublicKey { get; set; }
        public string SecretKey { get; set; }

        static void Main(string[] args)
        {
            // This has to be set before any context call, since ExecuteParams reads the default
            // connection when it is built.
            AppInformation.Instance.Connection = new Program
            {
                BaseUrl = args.Length > 0 ? args[0] : "http://localhost:8010/",
                PublicKey = args.Length > 1 ? args[1] : "public",
                SecretKey = args.Length > 2 ? args[2] : "secret"
            };
            var attributes = new AttributesContext();
            var size = attributes.Post(null, new AttributesTemplate { name = "Size", type = "option_menu" }).Result;
            // A null result ends the program before any later call.
            if (size == null)
            {
                Console.WriteLine("The shop refused the call: check the address and the keys.");
                return;
            }
            Console.WriteLine("Created attribute {0} '{1}'", size.id, size.name);
            var values = new AttributeValuesContext();
            // Wait blocks until the value is posted, and the result is discarded.
            values.Post(null, size.id, new AttributeValuesTemplate { name = "XL", default_price = 2.5 }).Wait();
            // SelectMany flattens the pages into one sequence of values.
            foreach (var value in values.GetAll(null, size.id).Result.SelectMany(page => page.items))
            {
                Console.WriteLine("  value {0} '{1}' +{2}", value.id, value.name, value.default_price);
            }
            foreach (var combination in new AttributeCombinationsContext().Get(null, 77).Result.items)
            {
                Console.WriteLine("Combination {0} of product 77: {1}, stock {2}", combination.id, combination.note, combination.stock);
            }
        }
    }
}
