/*
 * Plain data holders for a parsing template. A template stores the source file, the delimiter,
 * quote, escape and comment strings, a header flag, and counts of leading and trailing rows to
 * ignore. It also holds a list of ColumnSetting entries, each pairing a column position with an
 * attribute name.
 */
using System.Collections.Generic;

namespace DataConvertor
{
    public class SimpleTemplateSettings
    {
        public string FileName;
        public string Delimiter;
        public bool HasHeader;
        /// <summary>
        /// Starts as an empty list, so entries can be added without a null check.
        /// </summary>
        public List<ColumnSetting> ColSettings = new List<ColumnSetting>();
        public string Quote;
        public string Escape;
        public string Comment;

        public int IgnoreFirst;
        public int IgnoreLast;
    }

    public class ColumnSetting
    {
        public ColumnSetting() { }

        public ColumnSetting(int columnIndex, string attribute)
        {
            ColumnIndex = columnIndex;
            Attribute = attribute;
        }

        public int ColumnIndex;

        public string Attribute;
    }
}
