using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Pure-logic CSV builder. Operates over plain string headers + object cells so it's
    /// fully testable without Windows Forms.
    /// </summary>
    public static class GridCsvExporter
    {
        /// <summary>
        /// Null headers throw and null rows give a header-only CSV. Every line ends with CRLF,
        /// including the last.
        /// </summary>
        public static string ToCsv(
            IReadOnlyList<string> headers,
            IEnumerable<IReadOnlyList<object?>> rows)
        {
            if (headers == null) throw new ArgumentNullException(nameof(headers));

            var sb = new StringBuilder();
            sb.Append(string.Join(",", headers.Select(h => EscapeField(h ?? string.Empty))));
            sb.Append("\r\n");

            foreach (var row in rows ?? Enumerable.Empty<IReadOnlyList<object?>>())
            {
                // A null row will throw here; cells are not padded to the header count.
                sb.Append(string.Join(",", row.Select(v => EscapeField(FormatValue(v)))));
                sb.Append("\r\n");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Formats a grid cell value for export. Numbers use the invariant culture so the CSV
        /// stays stable on any Windows region setting; DateTimes serialise as yyyy-MM-dd HH:mm;
        /// everything else falls back to ToString().
        /// </summary>
        public static string FormatValue(object? value)
        {
            if (value is null) return string.Empty;

            return value switch
            {
                decimal d  => d.ToString(CultureInfo.InvariantCulture),
                double d   => d.ToString(CultureInfo.InvariantCulture),
                float f    => f.ToString(CultureInfo.InvariantCulture),
                int i      => i.ToString(CultureInfo.InvariantCulture),
                long l     => l.ToString(CultureInfo.InvariantCulture),
                DateTime dt => dt.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
                bool b     => b ? "true" : "false",
                _          => value.ToString() ?? string.Empty
            };
        }

        /// <summary>
        /// RFC 4180 escape: wrap in double-quotes when the field contains a comma, a quote,
        /// CR or LF; double internal quotes.
        /// </summary>
        public static string EscapeField(string field)
        {
            if (field is null) return string.Empty;
            bool needsQuoting = field.Contains(',') || field.Contains('"') ||
                                field.Contains('\r') || field.Contains('\n');
            if (!needsQuoting) return field;
            // For example, the field say "hi" becomes "say ""hi""" with the whole field wrapped in
            // quotes.
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Builds a default filename for a saved CSV export, sanitising the report
        /// name and encoding the period.
        /// </summary>
        public static string SuggestFileName(string? reportName, DateTime start, DateTime end)
        {
            string safe = string.IsNullOrWhiteSpace(reportName) ? "Report" : reportName.Trim();
            // Replace characters that are illegal in Windows filenames, plus spaces, with dashes.
            var invalid = new HashSet<char>(Path.GetInvalidFileNameChars()) { ' ', '/', '\\' };
            safe = new string(safe.Select(c => invalid.Contains(c) ? '-' : c).ToArray());
            return $"{safe}_{start:yyyy-MM-dd}_to_{end:yyyy-MM-dd}.csv";
        }
    }
}
