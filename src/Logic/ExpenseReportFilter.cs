/*
 * Selects cash-outflow cashbook entries within an inclusive date range and builds the category
 * choices for them. Both methods use the same expense test, date bounds and category normalising,
 * so each listed option matches at least one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    public static class ExpenseReportFilter
    {
        public const string AllCategories = "All Categories";
        public const string Uncategorized = "Uncategorized";

        /// <summary>
        /// Both cash-out and bank-out entries count as expenses. Every other flow type is left out.
        /// </summary>
        public static bool IsExpense(CashFlowType flowType) =>
            flowType == CashFlowType.Out || flowType == CashFlowType.BankOut;

        /// <summary>
        /// "  Rent " becomes "Rent"; null, "" and "   " all become "Uncategorized".
        /// </summary>
        public static string NormalizeCategory(string category) =>
            string.IsNullOrWhiteSpace(category) ? Uncategorized : category.Trim();

        /// <summary>
        /// Both date bounds are inclusive, and null entries give an empty list. A blank category or
        /// AllCategories skips the category filter. Choosing "Uncategorized" matches entries whose
        /// category is blank, because entries are normalised before comparing.
        /// </summary>
        public static List<CashbookEntry> FilterExpenses(
            IEnumerable<CashbookEntry> entries,
            DateTime startInclusive,
            DateTime endInclusive,
            string category)
        {
            if (entries == null)
                return new List<CashbookEntry>();

            var query = entries.Where(e =>
                IsExpense(e.FlowType) &&
                e.Date >= startInclusive &&
                e.Date <= endInclusive);

            // Category matching here is case-insensitive, like the options list below, which
            // de-duplicates case-insensitively.
            if (!string.IsNullOrWhiteSpace(category) && category != AllCategories)
                query = query.Where(e => string.Equals(NormalizeCategory(e.Category), category, StringComparison.OrdinalIgnoreCase));

            // Newest entries come first.
            return query.OrderByDescending(e => e.Date).ToList();
        }

        /// <summary>
        /// AllCategories is always the first option, even when entries is null.
        /// </summary>
        public static List<string> GetCategoryOptions(
            IEnumerable<CashbookEntry> entries,
            DateTime startInclusive,
            DateTime endInclusive)
        {
            var options = new List<string> { AllCategories };

            if (entries == null)
                return options;

            // Distinct keeps the first spelling it sees: "Rent", "rent", " Fuel" give All
            // Categories, Fuel, Rent.
            var categories = entries
                .Where(e => IsExpense(e.FlowType) && e.Date >= startInclusive && e.Date <= endInclusive)
                .Select(e => NormalizeCategory(e.Category))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(c => c, StringComparer.OrdinalIgnoreCase);

            options.AddRange(categories);
            return options;
        }
    }
}
