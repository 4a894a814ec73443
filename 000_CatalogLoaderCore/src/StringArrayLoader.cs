using System;

namespace CatalogLoaderCommon.Data
{
    public static class StringArrayLoader
    {
        /// <summary>
        /// Sets the target's public fields from "Name=Value" lines. The value is everything after the
        /// first '=', untrimmed, so a tab survives; lines without '=' or naming no field are skipped.
        /// </summary>
        public static void LoadFromLines(string[] lines, object target)
        {
            foreach (var line in lines)
            {
                int split = line.IndexOf('=');
                var field = split > 0 ? target.GetType().GetField(line.Substring(0, split)) : null;
                if (field != null)
                {
                    field.SetValue(target, Convert.ChangeType(line.Substring(split + 1), field.FieldType));
                }
            }
        }
    }
}
