/*
 * Formats every entry as local time, kind and text, appends it to the shared Log under a lock on
 * that list, then echoes it to the console. The public AddLog methods only pick the kind and build
 * the text.
 */
using System;
using System.Collections.Generic;

namespace CatalogLoaderCommon
{
    /// <summary>
    /// The log of one running task: each line is kept in Log and written to the console.
    /// </summary>
    public class TaskInfo
    {
        public readonly List<string> Log = new List<string>();

        private void Add(string kind, string text)
        {
            // The stamp carries only the time of day, so a line reads like "14:03:27 INFO:
            // started".
            string line = string.Format("{0:HH:mm:ss} {1}: {2}", DateTime.Now, kind, text);
            lock (Log)
            {
                Log.Add(line);
            }
            // The console write is outside the lock, so concurrent callers may print in a
            // different order than Log holds.
            Console.WriteLine(line);
        }

        public void AddLogError(Exception e)
        {
            Add("ERROR", e.Message);
        }

        public void AddLogError(string text)
        {
            Add("ERROR", text);
        }

        public void AddLogError(string place, string text)
        {
            Add("ERROR", place + ". " + text);
        }

        public void AddLogInfo(string text)
        {
            Add("INFO", text);
        }

        public void AddLogProduct(Product product, string text)
        {
            // TrimEnd drops the trailing space when text is empty, giving for example "A1 'Kettle'
            // 990".
            Add("PRODUCT", string.Format("{0} '{1}' {2} {3}", product.Art, product.Name, product.Price, text).TrimEnd());
        }

        public bool CanContinue()
        {
            // Always true.
            return true;
        }
    }
}
