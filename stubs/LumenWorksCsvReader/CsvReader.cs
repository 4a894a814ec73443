// Stand-in for the LumenWorks CSV reader (stubs/), which no registry serves here: only the members that
// 004_DataConvertor calls, with the parsing handed on to the CsvHelper package.
using System;
using System.Globalization;
using System.IO;
using CsvHelper.Configuration;

namespace LumenWorks.Framework.IO.Csv
{
    public enum ValueTrimmingOptions
    {
        None
    }

    public enum MissingFieldAction
    {
        ParseError,
        ReplaceByEmpty
    }

    /// <summary>
    /// Reads records one by one. FieldCount is known from the start: the header's length, or the first
    /// record's, which then is still the first one ReadNextRecord gives. A '\0' quote reads without
    /// quoting; a '\0' comment turns comments off.
    /// </summary>
    public class CsvReader : IDisposable
    {
        private readonly CsvHelper.CsvReader _reader;
        private readonly string[] _headers;
        private string[] _record;
        private bool _firstRecordPending;

        public MissingFieldAction MissingFieldAction { get; set; } = MissingFieldAction.ParseError;
        public int FieldCount { get; }
        public long CurrentRecordIndex { get; private set; } = -1;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment,
            ValueTrimmingOptions trimmingOptions, int bufferSize, string nullValue)
        {
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter.ToString(),
                HasHeaderRecord = hasHeaders,
                Mode = quote == '\0' ? CsvHelper.CsvMode.NoEscape : CsvHelper.CsvMode.RFC4180,
                Quote = quote == '\0' ? '"' : quote,
                Escape = escape == '\0' ? (quote == '\0' ? '"' : quote) : escape,
                AllowComments = comment != '\0',
                Comment = comment == '\0' ? '#' : comment,
                BadDataFound = null,
                MissingFieldFound = null,
                DetectColumnCountChanges = false,
                BufferSize = bufferSize
            };
            _reader = new CsvHelper.CsvReader(reader, configuration);
            if (_reader.Read())
            {
                _record = _reader.Parser.Record;
                if (hasHeaders)
                {
                    _headers = _record;
                }
                else
                {
                    _firstRecordPending = true;
                }
                FieldCount = _record.Length;
            }
        }

        public string[] GetFieldHeaders()
        {
            return _headers ?? new string[0];
        }

        public bool ReadNextRecord()
        {
            if (_firstRecordPending)
            {
                _firstRecordPending = false;
            }
            else if (_reader.Read())
            {
                _record = _reader.Parser.Record;
            }
            else
            {
                return false;
            }
            CurrentRecordIndex++;
            return true;
        }

        public string this[int field]
        {
            get
            {
                if (field < _record.Length)
                {
                    return _record[field];
                }
                if (MissingFieldAction == MissingFieldAction.ReplaceByEmpty && field < FieldCount)
                {
                    return "";
                }
                // A missing field under ParseError throws IndexOutOfRangeException from this
                // indexer, where LumenWorks signals the same case with its
                // MissingFieldCsvException.
                throw new IndexOutOfRangeException(string.Format("Record {0} has no field {1}", CurrentRecordIndex, field));
            }
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
