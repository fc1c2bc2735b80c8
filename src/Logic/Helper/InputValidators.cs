using System;
using System.Text.RegularExpressions;

namespace Snooker_Manager_POS.Logic.Helper
{
    public static class InputValidators
    {
        // Letters, digits, spaces, hyphens, and display-friendly "(ID)" wrappers used by member combo boxes.
        private static readonly Regex AlphaSpaceRegex = new Regex(@"^[A-Za-z0-9() \-]+$", RegexOptions.Compiled);

        public static bool IsAlphaAndSpaces(string input)
        {
            if (string.IsNullOrWhiteSpace(input)) return false;
            // The input is trimmed first, so leading or trailing spaces never cause a rejection,
            // and null, empty or blank input returns false.
            return AlphaSpaceRegex.IsMatch(input.Trim());
        }

        /// <summary>
        /// Throws on null input, since Trim is called on it directly.
        /// </summary>
        public static string NormalizeSpaces(string input)
        {
            // Collapse repeated whitespace into a single space.
            return Regex.Replace(input.Trim(), @"\s+", " ");
        }
    }
}
