using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Collects rows of named fields and writes them as comma-separated text. The header lists
    /// the field names in the order they were first set; a row lacking a field gets an empty cell.
    /// </summary>
    public class CsvExport
    {
        private readonly List<string> _fields = new List<string>();
        private readonly List<Dictionary<string, string>> _rows = new List<Dictionary<string, string>>();

        public void AddRow()
        {
            _rows.Add(new Dictionary<string, string>());
        }

        /// <summary>
        /// Sets a field of the row added last.
        /// </summary>
        public string this[string field]
        {
            set
            {
                if (!_fields.Contains(field))
                {
                    _fields.Add(field);
                }
                _rows.Last()[field] = value;
            }
        }

        public void ExportToFile(string path)
        {
            var builder = new StringBuilder();
            builder.AppendLine(string.Join(",", _fields.Select(MakeValueCsvFriendly)));
            foreach (var row in _rows)
            {
                builder.AppendLine(string.Join(",", _fields.Select(f => MakeValueCsvFriendly(row.TryGetValue(f, out var value) ? value : ""))));
            }
            File.WriteAllText(path, builder.ToString(), Encoding.UTF8);
        }

        /// <summary>
        /// A value holding a comma, a quote or a line break is quoted, with quotes doubled.
        /// </summary>
        private static string MakeValueCsvFriendly(string value)
        {
            if (value == null) return "";
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }
    }
}
