using System;
using System.Collections.Generic;
using System.Linq;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Pure cashbook calculation logic with no UI or database dependencies.
    /// </summary>
    public static class CashbookLogic
    {
        /// <summary>
        /// Calculate cashbook summary for the specified date.
        /// </summary>
        /// <param name="clubConfig">Club configuration containing all cashbook entries.</param>
        /// <param name="date">Target date to summarise (opening balance computed from prior entries).</param>
        /// <returns>A populated <see cref="CashbookSummary"/> for the given date.</returns>
        public static CashbookSummary CalculateCashbookSummary(ClubConfiguration clubConfig, DateTime date)
        {
            // The opening balance covers every entry before the target day: In and BankIn add, and
            // every other flow type subtracts.
            decimal opening = clubConfig.CashbookEntries.Where(entry => entry.Date.Date < date.Date)
                .Sum(entry => entry.FlowType == CashFlowType.In || entry.FlowType == CashFlowType.BankIn ? entry.Amount : -entry.Amount);

            // Today's entries are compared by calendar date only and listed newest first.
            List<CashbookEntry> todays = clubConfig.CashbookEntries.Where(entry => entry.Date.Date == date.Date)
                .OrderByDescending(entry => entry.Date).ToList();

            decimal totalIn = todays.Where(e => e.FlowType == CashFlowType.In).Sum(e => e.Amount);
            decimal totalOut = todays.Where(e => e.FlowType == CashFlowType.Out).Sum(e => e.Amount);
            decimal totalBankIn = todays.Where(e => e.FlowType == CashFlowType.BankIn).Sum(e => e.Amount);
            decimal totalBankOut = todays.Where(e => e.FlowType == CashFlowType.BankOut).Sum(e => e.Amount);

            // Bank inflows are counted with cash in, and below bank outflows with cash out, so the
            // closing balance nets all four flows, matching the opening rule.
            decimal cashNetFlow = totalIn + totalBankIn;
            decimal bankNetFlow = totalOut + totalBankOut;
            // Example: opening 1000, in 300, bank in 200, out 100, bank out 50 gives 1350.
            decimal closing = opening + cashNetFlow - bankNetFlow;

            return new CashbookSummary
            {
                OpeningBalance = opening,
                TotalCashIn = totalIn,
                TotalCashOut = totalOut,
                TotalBankIn = totalBankIn,
                TotalBankOut = totalBankOut,
                ClosingBalance = closing,
                TodaysEntries = todays
            };
        }

        /// <summary>
        /// Calculate cashbook summary for the specified date, using a provided list of entries.
        /// </summary>
        /// <param name="clubConfig">Club configuration (not used by this overload).</param>
        /// <param name="date">Target date to summarise.</param>
        /// <param name="allEntries">Full cashbook entry list from the database.</param>
        /// <returns>A populated <see cref="CashbookSummary"/> for the given date.</returns>
        public static CashbookSummary CalculateCashbookSummary(ClubConfiguration clubConfig, DateTime date, List<CashbookEntry> allEntries)
        {
            // Same calculation as the other overload, but over the supplied list; clubConfig is
            // not read.
            decimal opening = allEntries.Where(entry => entry.Date.Date < date.Date)
                .Sum(entry => entry.FlowType == CashFlowType.In || entry.FlowType == CashFlowType.BankIn ? entry.Amount : -entry.Amount);

            List<CashbookEntry> todays = allEntries.Where(entry => entry.Date.Date == date.Date)
                .OrderByDescending(entry => entry.Date).ToList();

            decimal totalIn = todays.Where(e => e.FlowType == CashFlowType.In).Sum(e => e.Amount);
            decimal totalOut = todays.Where(e => e.FlowType == CashFlowType.Out).Sum(e => e.Amount);
            decimal totalBankIn = todays.Where(e => e.FlowType == CashFlowType.BankIn).Sum(e => e.Amount);
            decimal totalBankOut = todays.Where(e => e.FlowType == CashFlowType.BankOut).Sum(e => e.Amount);

            decimal cashNetFlow = totalIn + totalBankIn;
            decimal bankNetFlow = totalOut + totalBankOut;
            decimal closing = opening + cashNetFlow - bankNetFlow;

            return new CashbookSummary
            {
                OpeningBalance = opening,
                TotalCashIn = totalIn,
                TotalCashOut = totalOut,
                TotalBankIn = totalBankIn,
                TotalBankOut = totalBankOut,
                ClosingBalance = closing,
                TodaysEntries = todays
            };
        }
    }
}
