/*
 * Get and GetAll deserialize responses, while Patch and Post return the raw result. All four go
 * through Execute, which resolves the path against the connection's base URL, serializes Data as
 * JSON, signs the request and sends it through one HttpClient shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Connector.CcvShop.Api.Execute;
using Newtonsoft.Json;

namespace Connector.CcvShop.Api.Base
{
    /// <summary>
    /// Sends the request an ExecuteParams describes, signed as the shop API asks: x-public, x-date and
    /// x-hash, the lowercase hex HMAC-SHA512 (secret key) of "public key|METHOD|uri with query|body|x-date".
    /// </summary>
    public class ContextBase
    {
        /// <summary>
        /// The client is static so every context reuses its connections. Each request carries its
        /// own headers, so no header state is shared.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        private protected async Task<T> Get<T>(ExecuteParams p)
        {
            var result = await Execute(Methods.Get, p);
            return result.ConvertToData<T>();
        }

        /// <summary>
        /// Every page from the first, following each page's next link until there is none.
        /// </summary>
        private protected async Task<List<T>> GetAll<T>(ExecuteParams p) where T : MultipleResultBase
        {
            var pages = new List<T>();
            // The loop also stops when a page comes back null; each following request goes out
            // after SetUri has pointed p at the next link.
            for (var page = await Get<T>(p); page != null; page = await Get<T>(p))
            {
                pages.Add(page);
                if (page.next == null)
                {
                    break;
                }
                // SetUri reduces an absolute next link to its path and query, so Execute joins it
                // with BaseUrl again.
                p.SetUri(page.next.ToString());
            }
            return pages;
        }

        internal Task<ExecuteResult> Patch(ExecuteParams p)
        {
            return Execute(Methods.Patch, p);
        }

        internal Task<ExecuteResult> Post(ExecuteParams p)
        {
            return Execute(Methods.Post, p);
        }

        private async Task<ExecuteResult> Execute(string method, ExecuteParams p)
        {
            // Standard Uri joining: a path starting with '/' replaces the base's path, while one
            // without it goes after the base's last '/'.
            var uri = new Uri(new Uri(p.Connection.BaseUrl), p.Uri);
            // The same string is hashed and sent. Without data it is empty, so the hash text gets
            // nothing between two bars.
            string body = p.Data == null ? "" : JsonConvert.SerializeObject(p.Data);
            // UTC, invariant culture, to the second. The header and the hash use this one string,
            // so they always agree.
            string date = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            var request = new HttpRequestMessage(new HttpMethod(method), uri);
            request.Headers.Add("x-public", p.Connection.PublicKey);
            request.Headers.Add("x-date", date);
            // With no body the signed text is "public key|method|/path?query||x-date".
            request.Headers.Add("x-hash", Hash(p.Connection.SecretKey, string.Join("|", p.Connection.PublicKey, method, uri.PathAndQuery, body, date)));
            if (!string.IsNullOrEmpty(p.Language))
            {
                request.Headers.Add("Accept-Language", p.Language);
            }
            if (p.Data != null)
            {
                request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }
            using (var response = await Client.SendAsync(request))
            {
                // Failing statuses do not throw; the success flag and the body text are passed on
                // together.
                return new ExecuteResult(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            }
        }

        private static string Hash(string secretKey, string text)
        {
            using (var hmac = new HMACSHA512(Encoding.UTF8.GetBytes(secretKey)))
            {
                // "x2" gives two lowercase hex digits per byte, so the 64-byte SHA-512 digest
                // becomes 128 characters.
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }
    }
}
