namespace CatalogLoader.Properties
{
    public static class Resources
    {
        /// <summary>
        /// The Excel macro CatalogLoader_ExcelCsvExport: writes the first sheet to d:\test.txt (the caller
        /// puts its own file there) as ExcelNpoiHelper1 dumps it: '~' around fields, '^' between them, each
        /// cell's text followed by its description in "[[[...]]]".
        /// </summary>
        public static string ExcelCsvExport =>
@"Sub CatalogLoader_ExcelCsvExport()
    Dim sheet, r, c, line, cell
    Set sheet = ActiveWorkbook.Worksheets(1)
    Open ""d:\test.txt"" For Output As #1
    For r = 1 To sheet.UsedRange.Row + sheet.UsedRange.Rows.Count - 1
        line = """"
        For c = 1 To sheet.UsedRange.Column + sheet.UsedRange.Columns.Count - 1
            Set cell = sheet.Cells(r, c)
            If c > 1 Then line = line & ""^""
            line = line & ""~"" & Replace(cell.Text, ""~"", ""~~"") & ""[[[Column="" & c & "";Bold="" & cell.Font.Bold & _
                "";Italic="" & cell.Font.Italic & "";Outline="" & (sheet.Rows(r).OutlineLevel - 1) & ""]]]~""
        Next
        Print #1, line
    Next
    Close #1
End Sub";
    }
}
