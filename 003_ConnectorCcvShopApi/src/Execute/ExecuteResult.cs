/*
 * Outcome of one HTTP call: a success flag plus the raw response body, convertible to a typed
 * object. Methods supplies the HTTP verb strings.
 */
using Newtonsoft.Json;

namespace Connector.CcvShop.Api.Execute
{
    internal class ExecuteResult
    {
        public bool Success { get; set; }
        public string Response { get; set; }

        /// <summary>
        /// Deserializes Response with Json.NET only when Success is true.
        /// </summary>
        public T ConvertToData<T>()
        {
            if (!Success)
                return default(T);
            return JsonConvert.DeserializeObject<T>(Response);
        }

        public ExecuteResult(bool success, string response)
        {
            Success = success;
            Response = response;
        }
    }
    internal class Methods{
        public static string Get => "GET";
        public static string Post => "POST";
        public static string Patch => "PATCH";
        public static string Delete => "DELETE";
        public static string Put => "PUT";
    }
}
