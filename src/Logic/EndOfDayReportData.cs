using System;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// The totals of one business day, from its start to its end, as the end-of-day screen shows them.
/// </summary>
public class EndOfDayReportData
{
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }

    public decimal TotalFramesSales { get; set; }
    public decimal TotalTimeBasedSales { get; set; }
    public decimal TotalCanteenSales { get; set; }
    public decimal TotalSale { get; set; }
    public decimal TotalDiscount { get; set; }

    public decimal TotalCashIn { get; set; }
    public decimal TotalCashOut { get; set; }
    public decimal CashInHand { get; set; }

    public decimal TotalBankIn { get; set; }
    public decimal TotalBankOut { get; set; }
    public decimal BankBalance { get; set; }

    public decimal TotalCreditIssuedToday { get; set; }
    public decimal TotalPaymentsReceivedToday { get; set; }
    public decimal TotalWaiveOffsToday { get; set; }
    public decimal TotalExtraCharges { get; set; }
}
