using System;
using System.IO;
using System.Text;
using LumenWorks.Framework.IO.Csv;

namespace DataConvertor.ExcelImporter
{
    /// <summary>
    /// Reads a delimited file record by record, raising OnLineRead for each and OnFileFinished at the end.
    /// </summary>
    public class CsvSmartReader
    {
        public char CsvDelimeter = ',';
        public char CsvWrapper = '"';
        public Encoding Enc = Encoding.Default;
        public string SourceFile;
        public CsvReader _csvReader;

        public event Action<CsvSmartReader> OnLineRead;
        public event Action<CsvSmartReader> OnFileFinished;

        /// <summary>
        /// The field of the current record; false when the record has no such field.
        /// </summary>
        public bool GetCsvValue(int field, out string value)
        {
            try
            {
                value = _csvReader[field];
                return true;
            }
            catch (IndexOutOfRangeException)
            {
                value = null;
                return false;
            }
        }

        public void Read()
        {
            using (_csvReader = new CsvReader(new StreamReader(SourceFile, Enc), false, CsvDelimeter, CsvWrapper, CsvWrapper, '\0', ValueTrimmingOptions.None, 4096, null))
            {
                while (_csvReader.ReadNextRecord())
                {
                    OnLineRead?.Invoke(this);
                }
            }
            OnFileFinished?.Invoke(this);
        }
    }
}
