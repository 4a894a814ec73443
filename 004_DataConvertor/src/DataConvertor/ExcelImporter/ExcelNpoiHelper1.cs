/*
 * A runnable step that opens the workbook read-only while letting others write to it, reads only
 * its first sheet, and writes each present row as one line. Every line is padded to the widest
 * row's cell count. Cell text comes from ExcelReader.CellValueGet and style from the cell's font.
 * The row count and paths go to the task log.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CatalogLoaderCommon;
using NPOI.SS.UserModel;

namespace DataConvertor.ExcelImporter
{
    /// <summary>
    /// Dumps the first sheet of ExcelFile into ExcelFileDump (Encoding.Default): a line a row, '~' around
    /// each field and '^' between them, each cell's text followed by its description "[[[...]]]" in
    /// ExcelCellTemplateEntry's form (column, bold, italic, the row's outline level).
    /// </summary>
    public class ExcelNpoiHelper1 : Runnable
    {
        public string ExcelFile;
        public string ExcelFileDump;

        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);
            IWorkbook workbook;
            using (var stream = new FileStream(ExcelFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The workbook is built from the stream before the using block closes it.
                workbook = WorkbookFactory.Create(stream);
            }
            ISheet sheet = workbook.GetSheetAt(0);
            // GetRow gives null for rows that were never written, and those are dropped here.
            // Blank rows leave no line, so with sheet rows 0, 1 and 3 the dump has three lines.
            var rows = Enumerable.Range(sheet.FirstRowNum, sheet.LastRowNum - sheet.FirstRowNum + 1).Select(sheet.GetRow).Where(r => r != null).ToList();
            // LastCellNum is one past the last cell index, so rows with 1 and 3 cells give 3
            // fields per line. An empty sheet gives 0.
            int columns = rows.Select(r => (int)r.LastCellNum).DefaultIfEmpty(0).Max();
            using (var writer = new StreamWriter(ExcelFileDump, false, Encoding.Default))
            {
                foreach (var row in rows)
                {
                    var fields = new List<string>();
                    for (int c = 0; c < columns; c++)
                    {
                        ICell cell = row.GetCell(c);
                        // A missing cell has no font, so it is written as Bold=False;Italic=False.
                        IFont font = cell == null ? null : cell.CellStyle.GetFont(workbook);
                        string text = string.Format("{0}[[[Column={1};Bold={2};Italic={3};Outline={4}]]]",
                            ExcelReader.CellValueGet(cell), c + 1, font != null && font.IsBold, font != null && font.IsItalic, row.OutlineLevel);
                        // Inner '~' is doubled before wrapping, so "a~b" becomes
                        // "~a~~b[[[...]]]~".
                        fields.Add("~" + text.Replace("~", "~~") + "~");
                    }
                    writer.WriteLine(string.Join("^", fields));
                }
            }
            m_ti.AddLogInfo(string.Format("{0} rows of {1} dumped to {2}", rows.Count, ExcelFile, ExcelFileDump));
        }
    }
}
