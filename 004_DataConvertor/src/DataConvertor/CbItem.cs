/*
 * Pairs a display name with a text encoding. ToString returns the name, so a combo box holding
 * these items shows the key.
 */
using System.Text;

namespace DataConvertor
{
    public class CbItem
    {
        public CbItem(string key, Encoding value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; set; }

        public Encoding Value { get; set; }

        public override string ToString()
        {
            return Key;
        }
    }
}
