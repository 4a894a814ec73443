/*
 * A string-keyed dictionary of request parameters that can render itself as a URL query string.
 */
using System;
using System.Collections.Generic;

namespace Connector.CcvShop.Api.Base
{
    public abstract class ParameterBase : Dictionary<string, object>
    {
        internal string ConstructQueryString()
        {
            var items = new List<string>();
            foreach (var kv in this)
            {
                // Keys and values are percent-escaped; for example, {"size": 10, "q": "a b"}
                // renders as size=10&q=a%20b. A null value makes ToString throw.
                items.Add(String.Format("{0}={1}", Uri.EscapeDataString(kv.Key), Uri.EscapeDataString(kv.Value.ToString())));
            }
            // Pairs follow dictionary enumeration order; an empty dictionary gives an empty
            // string.
            return String.Join("&", items);
        }

        /// <summary>
        /// Adds the parameter or overwrites an existing value under the same name.
        /// </summary>
        protected void SetParam(string paramName, object item)
        {
            if (ContainsKey(paramName))
                this[paramName] = item;
            else
                Add(paramName, item);
        }
    }

}
