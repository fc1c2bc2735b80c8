/*
 * A snapshot of one day's closing figures for sales, cash, bank and credit, copied from the
 * end-of-day report data together with who closed the day and when.
 */
using System;

namespace Snooker_Manager_POS.Models;

public class EndOfDayRecord
{
    public int Id { get; set; }
    public DateTime DayStartTime { get; set; }
    public DateTime DayEndTime { get; set; }
    public DateTime ClosedAt { get; set; }
    public int? ClosedByUserId { get; set; }
    public string? ClosedByUsername { get; set; }

    // Sales snapshot
    public decimal TotalFramesSales { get; set; }
    public decimal TotalTimeBasedSales { get; set; }
    public decimal TotalCanteenSales { get; set; }
    public decimal TotalSales { get; set; }
    public decimal TotalDiscount { get; set; }

    // Cash snapshot
    public decimal TotalCashIn { get; set; }
    public decimal TotalCashOut { get; set; }
    public decimal CashInHand { get; set; }

    // Bank snapshot
    public decimal TotalBankIn { get; set; }
    public decimal TotalBankOut { get; set; }
    public decimal BankBalance { get; set; }

    // Credit snapshot
    public decimal TotalCreditIssued { get; set; }
    public decimal TotalPaymentsReceived { get; set; }
    public decimal TotalWaiveOffs { get; set; }
    public decimal TotalExtraCharges { get; set; }

    /// <summary>
    /// This is true as soon as any one of the nine listed totals differs from zero, negative values
    /// included. CashInHand, BankBalance and TotalExtraCharges are not part of the test.
    /// </summary>
    public bool HasAnyActivity =>
        TotalSales != 0 || TotalDiscount != 0 ||
        TotalCashIn != 0 || TotalCashOut != 0 ||
        TotalBankIn != 0 || TotalBankOut != 0 ||
        TotalCreditIssued != 0 || TotalPaymentsReceived != 0 || TotalWaiveOffs != 0;

    /// <summary>
    /// Copies each report figure onto its matching field and stamps ClosedAt with the current local
    /// time, so the record shows when the day was closed as well as the report's period. Some names
    /// change on the way: TotalSale becomes TotalSales, and the credit figures drop their "Today"
    /// suffix. Id is left at its default.
    /// </summary>
    public static EndOfDayRecord FromReportData(Snooker_Manager_POS.Logic.EndOfDayReportData data, int? closedByUserId, string? closedByUsername)
    {
        return new EndOfDayRecord
        {
            DayStartTime = data.StartTime,
            DayEndTime = data.EndTime,
            ClosedAt = DateTime.Now,
            ClosedByUserId = closedByUserId,
            ClosedByUsername = closedByUsername,
            TotalFramesSales = data.TotalFramesSales,
            TotalTimeBasedSales = data.TotalTimeBasedSales,
            TotalCanteenSales = data.TotalCanteenSales,
            TotalSales = data.TotalSale,
            TotalDiscount = data.TotalDiscount,
            TotalCashIn = data.TotalCashIn,
            TotalCashOut = data.TotalCashOut,
            CashInHand = data.CashInHand,
            TotalBankIn = data.TotalBankIn,
            TotalBankOut = data.TotalBankOut,
            BankBalance = data.BankBalance,
            TotalCreditIssued = data.TotalCreditIssuedToday,
            TotalPaymentsReceived = data.TotalPaymentsReceivedToday,
            TotalWaiveOffs = data.TotalWaiveOffsToday,
            TotalExtraCharges = data.TotalExtraCharges
        };
    }
}
