using System.Collections.Generic;

namespace Connector.CcvShop.Core
{
    public static class Compare
    {
        /// <summary>
        /// The template's properties that are set (not null), by name: the body of a Patch or Post.
        /// </summary>
        public static object GetChanges<T>(T original)
        {
            var changes = new Dictionary<string, object>();
            foreach (var property in typeof(T).GetProperties())
            {
                var value = property.GetValue(original);
                if (value != null)
                {
                    changes[property.Name] = value;
                }
            }
            return changes;
        }
    }
}
