using System;
using System.Collections.Generic;
using System.Linq;

namespace DataConvertor.ExcelImporter
{
    /// <summary>
    /// A cell's description, or a rule's template of one, in one text form: "Column=2;Bold=True;Italic=False;Outline=1".
    /// Column is 1-based; Outline is the row's outline level. A template matches a cell when every property
    /// it names has the cell's value (case aside); a property it leaves out matches anything.
    /// </summary>
    public class ExcelCellTemplateEntry
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public int Column => int.Parse(Property("Column", "1"));
        public long Outline => long.Parse(Property("Outline", "0"));

        private string Property(string name, string defaultValue)
        {
            string value;
            return _properties.TryGetValue(name, out value) ? value : defaultValue;
        }

        public static ExcelCellTemplateEntry CreateFromString(string text)
        {
            var entry = new ExcelCellTemplateEntry();
            foreach (var pair in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int split = pair.IndexOf('=');
                if (split > 0)
                {
                    entry._properties[pair.Substring(0, split).Trim()] = pair.Substring(split + 1).Trim();
                }
            }
            return entry;
        }

        /// <summary>
        /// The description that the dump put after the text of the column's field, "[[[...]]]".
        /// </summary>
        public static ExcelCellTemplateEntry ReadExcelCellTemplateEntryFromCsv(int column, List<string> columns)
        {
            string field = column - 1 < columns.Count ? columns[column - 1] : "";
            int start = field.IndexOf("[[[");
            int end = field.LastIndexOf("]]]");
            var entry = CreateFromString(start >= 0 && end > start ? field.Substring(start + 3, end - start - 3) : "");
            entry._properties["Column"] = column.ToString();
            return entry;
        }

        public bool IsTheSame(ExcelCellTemplateEntry cell)
        {
            return _properties.All(p => string.Equals(cell.Property(p.Key, null), p.Value, StringComparison.OrdinalIgnoreCase));
        }
    }
}
