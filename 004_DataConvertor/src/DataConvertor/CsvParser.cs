/*
 * Reads a delimited text file into a DataTable of string columns using the LumenWorks CSV reader.
 * Column names come from the header record or are generated as Column_1, Column_2 and so on. Every
 * record is then copied field by field until the file ends or the row limit is passed.
 */
using LumenWorks.Framework.IO.Csv;
using System.Data;
using System.IO;
using System.Text;

namespace DataConvertor
{
    public static class CsvParser
    {
        public static DataTable ParseCsv(string fileName, Encoding encoding, bool hasHeaders, char delimiter, char quote, char escape, char comment, int maxRowCount)
        {
            DataTable result = new DataTable();
            // The StreamReader's true flag lets a byte order mark in the file override the given
            // encoding. Values are not trimmed, and the reader buffers 4096 characters.
            using (CsvReader csv = new CsvReader(new StreamReader(fileName, encoding, true), hasHeaders, delimiter, quote, escape, comment, ValueTrimmingOptions.None, 4096, null))
            {
                int fieldCount = csv.FieldCount;
                // Records shorter than the field count get empty strings for the absent fields
                // instead of raising an error.
                csv.MissingFieldAction = MissingFieldAction.ReplaceByEmpty;
                string[] headers;
                if (hasHeaders)
                {
                    headers = csv.GetFieldHeaders();
                }
                else
                {
                    headers = new string[fieldCount];
                    for (int i = 0; i < fieldCount; i++)
                        headers[i] = "Column_" + (i + 1).ToString(); 
                }
                for (int i = 0; i < fieldCount; i++)
                {
                    // Blank header cells get the generated name for their position, so an empty
                    // third header becomes Column_3. Names are then cut to 30 characters. If two
                    // names end up equal, Columns.Add throws DuplicateNameException.
                    headers[i] = string.IsNullOrEmpty(headers[i]) ? "Column_" + (i + 1).ToString() : headers[i];
                    headers[i] = headers[i].Length > 30 ? headers[i].Substring(0, 30) : headers[i];
                    result.Columns.Add(headers[i]);
                }
                int rowCounter = 0;
                while (csv.ReadNextRecord())
                {
                    DataRow row = result.NewRow();
                    for (int i = 0; i < fieldCount; i++)
                    {
                        row[headers[i]] = csv[i];
                    }
                    result.Rows.Add(row);
                    rowCounter++;
                    // The limit is tested after the row is added, so a maxRowCount of 5 yields 6
                    // rows. A maxRowCount of 0 means no limit.
                    if (rowCounter > maxRowCount && maxRowCount != 0)
                        break;
                }
            }
            return result;
        }
    }
}
