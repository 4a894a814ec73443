// Stand-in for the web shop's REST API (stubs/): a small HTTP server on localhost for the calls that
// 003_ConnectorCcvShopApi makes and nothing more. It checks each request's x-hash with its own key pair,
// keeps attributes, attribute values, attribute combinations (with photos) and apps in memory
// (combinations and apps come from seed.json), pages lists with start and size and a next link,
// creates on POST (a photo only so), changes only the sent fields on PATCH and answers 404 for an unknown id.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace ShopApiStandIn
{
    public class ShopApiServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _publicKey;
        private readonly string _secretKey;
        private readonly int _pageSize;
        private readonly JObject _store;
        private int _nextId = 1000;

        public string BaseUrl { get; }

        public ShopApiServer(int port, string publicKey, string secretKey, int pageSize, string seedFile)
        {
            BaseUrl = string.Format("http://localhost:{0}/", port);
            _publicKey = publicKey;
            _secretKey = secretKey;
            _pageSize = pageSize;
            _store = JObject.Parse(File.ReadAllText(seedFile));
            _store["attributes"] = new JArray();
            _store["attributevalues"] = new JArray();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _listener.BeginGetContext(OnContext, null);
        }

        private void OnContext(IAsyncResult asyncResult)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(asyncResult);
                _listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            int status;
            JToken answer;
            lock (_store)
            {
                answer = Answer(context.Request, body, out status);
            }
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(answer == null ? "" : answer.ToString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JToken Answer(HttpListenerRequest request, string body, out int status)
        {
            string method = request.HttpMethod;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string signed = string.Join("|", request.Headers["x-public"], method, request.Url.PathAndQuery, body, request.Headers["x-date"]);
            if (request.Headers["x-public"] != _publicKey || request.Headers["x-hash"] != Hash(signed))
            {
                status = 401;
                return new JObject { ["error"] = "Invalid hash" };
            }
            status = 200;
            var data = body.Length > 0 ? JObject.Parse(body) : new JObject();
            Match m;
            if ((m = Regex.Match(path, @"^/api/rest/v1/(attributes|products)/(\d+)/(attributevalues|attributecombinations)$")).Success)
            {
                string collection = m.Groups[3].Value;
                string parentKey = m.Groups[1].Value == "attributes" ? "attribute_id" : "product_id";
                int parentId = int.Parse(m.Groups[2].Value);
                if (method == "POST")
                {
                    data[parentKey] = parentId;
                    return Create(collection, data);
                }
                return Page(request, ((JArray)_store[collection]).Where(i => (int)i[parentKey] == parentId));
            }
            if ((m = Regex.Match(path, @"^/api/rest/v1/attributecombinations/(\d+)/attributecombinationphotos$")).Success)
            {
                if (method != "POST")
                {
                    status = 405;
                    return null;
                }
                var combination = Find("attributecombinations", m.Groups[1].Value);
                if (combination == null)
                {
                    status = 404;
                    return null;
                }
                data["id"] = _nextId++;
                ((JArray)combination["photos"]).Add(data);
                return data;
            }
            if ((m = Regex.Match(path, @"^/api/rest/v1/(attributes|attributevalues|attributecombinations|apps)(/(\d+))?$")).Success)
            {
                string collection = m.Groups[1].Value;
                if (!m.Groups[3].Success)
                {
                    return method == "POST" ? Create(collection, data) : Page(request, (JArray)_store[collection]);
                }
                var item = Find(collection, m.Groups[3].Value);
                if (item == null)
                {
                    status = 404;
                    return null;
                }
                if (method == "PATCH")
                {
                    item.Merge(data);
                }
                return item;
            }
            status = 404;
            return null;
        }

        private JObject Find(string collection, string id)
        {
            return ((JArray)_store[collection]).Cast<JObject>().FirstOrDefault(i => (string)i["id"] == id);
        }

        private JObject Create(string collection, JObject data)
        {
            data["id"] = _nextId++;
            data["href"] = BaseUrl + "api/rest/v1/" + collection + "/" + data["id"];
            ((JArray)_store[collection]).Add(data);
            return data;
        }

        private JObject Page(HttpListenerRequest request, System.Collections.Generic.IEnumerable<JToken> all)
        {
            int start = int.Parse(request.QueryString["start"] ?? "0");
            int size = int.Parse(request.QueryString["size"] ?? _pageSize.ToString());
            var items = all.ToList();
            var page = new JObject { ["start"] = start, ["size"] = size, ["items"] = new JArray(items.Skip(start).Take(size)) };
            if (start + size < items.Count)
            {
                page["next"] = new Uri(request.Url, string.Format("{0}?start={1}&size={2}", request.Url.AbsolutePath, start + size, size)).ToString();
            }
            return page;
        }

        private string Hash(string text)
        {
            using (var hmac = new HMACSHA512(Encoding.UTF8.GetBytes(_secretKey)))
            {
                return BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        /// <summary>
        /// ShopApiStandIn.exe [port] [public key] [secret key] [page size]; serves until Enter.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8010;
            using (var server = new ShopApiServer(port, args.Length > 1 ? args[1] : "public", args.Length > 2 ? args[2] : "secret",
                args.Length > 3 ? int.Parse(args[3]) : 100, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json")))
            {
                Console.WriteLine("Shop API stand-in on {0}; press Enter to stop", server.BaseUrl);
                Console.ReadLine();
            }
        }
    }
}
