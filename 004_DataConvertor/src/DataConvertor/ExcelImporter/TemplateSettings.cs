using System.Collections.Generic;

namespace DataConvertor.ExcelImporter
{
    /// <summary>
    /// How ExcelImporter reads one Excel file: the rules that give each attribute, a custom script (C#
    /// code), an optional category tree file, and whether categories follow the rows' outline.
    /// </summary>
    public class TemplateSettings
    {
        public string ExcelFile { get; set; }
        public List<ExcelExtractionEntityConfig> Rules { get; set; } = new List<ExcelExtractionEntityConfig>();
        public string Script { get; set; }
        public bool TreeUse { get; set; }
        public string TreeFile { get; set; }
        public bool OutlineUse { get; set; }
    }

    /// <summary>
    /// One rule: the attribute a cell gives when it fits the cell template (ExcelCellTemplateEntry's text form).
    /// </summary>
    public class ExcelExtractionEntityConfig
    {
        public string Rule { get; set; }
        public string AttributeName { get; set; }
    }

    /// <summary>
    /// The Excel access an entry may hold; the NPOI dump needs none.
    /// </summary>
    public class ExcelHelper
    {
    }
}
