/*
 * Loads the first worksheet of an .xls or .xlsx workbook into a DataTable of string columns. The
 * path overload opens the file and passes the lowercased extension to the stream overload. That
 * overload builds the workbook with NPOI, sizes the table to the widest row, names columns from
 * row 0 and copies each cell as text through CellValueGet. GetDataTable_old is a separate OLE DB
 * route that reads the first sheet found by GetExcelSheetNames; both build their connection
 * strings with ConnectionStringGet.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace DataConvertor
{
    public class ExcelReader
    {
        private static string ConnectionStringGet(string fileName, bool withHeader = false)
        {
            bool isOpenXml = Path.GetExtension(fileName).ToLower() == ".xlsx";

            string hdr = withHeader ? "YES" : "NO";
            // Uses the ACE provider with Excel 12.0 Xml only for .xlsx, and the Jet provider with
            // Excel 8.0 plus IMEX=1 otherwise. Single quotes in the path are doubled so the quoted
            // Data Source stays intact, e.g. it's.xls becomes it''s.xls.
            return $@"Provider={(isOpenXml ? "Microsoft.ACE.OLEDB.11.0" : "Microsoft.Jet.OLEDB.4.0")};Data Source='{fileName.Replace("'", "''")}';Extended Properties=""{(isOpenXml ? "Excel 12.0 Xml" : "Excel 8.0")};HDR={hdr}{(isOpenXml ? "" : ";IMEX=1;")}""";
        }

        public static DataTable GetDataTable(string fileName, bool returnAllData)
        {
            // FileShare.ReadWrite lets the file be read while another program, such as Excel,
            // still has it open.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                string extention = Path.GetExtension(fileName).ToLower();
                return GetDataTable(fs, returnAllData, extention);
            }
        }

        public static DataTable GetDataTable(Stream stream, bool returnAllData, string extention = ".xls")
        {
            IWorkbook workbook = null;

            // The comparison is case-sensitive, so callers must pass a lowercased extension. Any
            // extension other than .xlsx or .xls throws FileLoadException.
            if (extention.Equals(".xlsx"))
                workbook = new XSSFWorkbook(stream);
            else if (extention.Equals(".xls"))
                workbook = new HSSFWorkbook(stream);
            else
                throw new FileLoadException(string.Format("Создание базы данных из '{0}' не поддерживается!", extention));

            ISheet sheet = workbook.GetSheetAt(0);
            int colCount = 0;

            // Find out column count.
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row != null)
                    colCount = Math.Max(colCount, row.LastCellNum);
            }
            // Row 0 supplies the column names but is also read by the enumerator below, so it
            // becomes the first data row too.
            IRow headerRow = sheet.GetRow(0);

            // Create DataTable columns.
            DataTable table = new DataTable();
            for (int j = 0; j < colCount; j++)
            {
                string columnName = "";
                if (headerRow != null)
                {
                    ICell cell = headerRow.GetCell(j);
                    columnName = CellValueGet(cell);
                }
                // Blank or non-text header cells give null or empty names, which DataTable
                // replaces with Column1, Column2 and so on. Repeated non-empty header text throws
                // DuplicateNameException.
                table.Columns.Add(columnName ?? "");
            }
            // Fill table rows with sheet data.
            var rowIter = sheet.GetRowEnumerator();
            while (rowIter.MoveNext())
            {
                // Without returnAllData the table stops at 100 rows, counting the header row. The
                // check runs before each add, so 100 is the exact cap.
                if (!returnAllData && table.Rows.Count >= 100)
                    break;
                DataRow newRow = table.NewRow();
                IRow sheetRow = rowIter.Current as IRow;

                for (int j = 0; j < colCount; j++)
                {
                    // GetCell returns null for absent cells or cells past the end of a short row,
                    // and those fields stay DBNull.
                    ICell cell = sheetRow.GetCell(j);
                    string val = CellValueGet(cell);

                    if (cell != null)
                    {
                        newRow[j] = val;
                    }
                }
                table.Rows.Add(newRow);
            }
            return table;
        }

        /// <summary>
        /// Converts a cell to text. A hyperlink's address takes precedence over the cell content.
        /// Strings, numbers and booleans are converted directly, and any other type, including
        /// formulas and blanks, yields null. Numbers use the current culture, and date cells give
        /// their numeric serial value. Any exception is written to the debug output and null is
        /// returned.
        /// </summary>
        public static string CellValueGet(ICell cell)
        {
            string val = null;
            try
            {
                if (cell != null)
                {
                    if (cell.Hyperlink == null)
                    {
                        switch (cell.CellType)
                        {
                            case CellType.String:
                                val = cell.StringCellValue;
                                break;

                            case CellType.Numeric:
                                val = cell.NumericCellValue.ToString();
                                break;

                            case CellType.Boolean:
                                val = cell.BooleanCellValue.ToString();
                                break;
                        }
                    }
                    else
                        val = cell.Hyperlink.Address;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.ToString());
            }
            return val;
        }
        
        /// <summary>
        /// Accepts any extension starting with .xls and reads every row of the first sheet listed
        /// by GetExcelSheetNames. When cbHasHeader is false, columns are renamed "Столбец 1",
        /// "Столбец 2" and so on. Errors are rethrown as a plain Exception that carries only the
        /// original message.
        /// </summary>
        public DataTable GetDataTable_old(string fileName, bool returnAllData, bool cbHasHeader)
        {
            DataTable dt = new DataTable();
            try
            {
                FileInfo fi = new FileInfo(fileName);

                if (fi.Extension.ToLower().StartsWith(".xls"))
                {
                    using (OleDbConnection cn = new OleDbConnection(ConnectionStringGet(fileName, cbHasHeader)))
                    {
                        // A workbook with no listed tables makes the [0] index throw, and the
                        // catch below turns that into a plain Exception.
                        string[] excelSheets = GetExcelSheetNames(fileName);
                        OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + excelSheets[0] + "]", cn);
                        // Fill opens and closes the connection itself, which is why cn is never
                        // opened explicitly.
                        da.Fill(dt);
                        if (!cbHasHeader)
                        {
                            for (int i = 0; i < dt.Columns.Count; i++)
                                dt.Columns[i].ColumnName = "Столбец " + (i + 1);
                        }
                    }
                }
                else
                    throw new Exception("Only xls*");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return dt;
        }

        /// <summary>
        /// Opens its own connection with HDR=NO, reads the provider's table schema and returns each
        /// TABLE_NAME in the order the provider lists them. Every failure, including the
        /// null-schema case, surfaces as an Exception prefixed with "Connection error 2.". The
        /// finally block closes the connection and disposes the schema table after the names have
        /// been copied out.
        /// </summary>
        private static string[] GetExcelSheetNames(string excelFile)
        {
            OleDbConnection objConn = null;
            DataTable dt = null;

            try
            {
                // Connection String.
                String connString = ConnectionStringGet(excelFile);
                // Create connection object by using the preceding connection string.
                objConn = new OleDbConnection(connString);
                // Open connection with the database.
                objConn.Open();
                // Get the data table containg the schema.
                dt = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);

                if (dt == null)
                {
                    throw new Exception("Connection error 1");
                }

                String[] excelSheets = new String[dt.Rows.Count];
                int i = 0;

                // Add the sheet name to the string array.
                foreach (DataRow row in dt.Rows)
                {
                    excelSheets[i] = row["TABLE_NAME"].ToString();
                    i++;
                }

                return excelSheets;
            }
            catch (Exception ex)
            {
                throw new Exception("Connection error 2. " + ex.Message);
            }
            finally
            {
                // Clean up.
                if (objConn != null)
                {
                    objConn.Close();
                    objConn.Dispose();
                }
                if (dt != null)
                {
                    dt.Dispose();
                }
            }
        }
    }
}
