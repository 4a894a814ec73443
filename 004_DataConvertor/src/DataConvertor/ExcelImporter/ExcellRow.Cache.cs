using System.Collections.Generic;

namespace DataConvertor.ExcelImporter
{
    public partial class ExcellRow
    {
        /// <summary>
        /// The row's cell descriptions already read, by "row_column".
        /// </summary>
        private Dictionary<string, ExcelCellTemplateEntry> _key2Cell;
    }
}
