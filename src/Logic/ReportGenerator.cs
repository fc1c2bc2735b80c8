using System.Globalization;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// The end-of-day figures of a business day, read from what the other screens store: the saved
/// bills, the standalone canteen sales, the cashbook and the members' credit transactions.
/// </summary>
public class ReportGenerator
{
    private readonly IAppServices _services;

    public ReportGenerator(IAppServices services)
    {
        _services = services;
    }

    /// <summary>
    /// Totals everything stored from startTime to endTime, both ends included.
    /// </summary>
    public EndOfDayReportData GenerateEndOfDayReport(DateTime startTime, DateTime endTime)
    {
        var history = _services.History;
        // The bills are read as the player report reads them: from the summaries (the newest 500),
        // then each bill in full.
        var bills = history.GetAllBillSummaries()
            .Where(b => b.Timestamp >= startTime && b.Timestamp <= endTime)
            .Select(b => history.GetBillById(b.BillId)?.Bill ?? new PlayerBill())
            .ToList();
        decimal canteenSales = _services.Canteen.GetStandaloneSalesByDateRange(startTime, endTime).Sum(s => s.TotalAmount);
        var transactions = _services.Members.GetAllTransactionsByDateRange(startTime, endTime);

        // The cashbook summary covers one calendar day, so a business day that runs past midnight
        // is summed over each of its dates.
        var entries = _services.Cashbook.GetByDateRange(startTime, endTime);
        var days = Enumerable.Range(0, Math.Max(0, (endTime.Date - startTime.Date).Days + 1))
            .Select(d => CashbookLogic.CalculateCashbookSummary(null, startTime.Date.AddDays(d), entries))
            .ToList();

        var data = new EndOfDayReportData
        {
            StartTime = startTime,
            EndTime = endTime,
            TotalFramesSales = bills.Sum(b => b.FramesCost + b.BilliardGamesCost),
            TotalTimeBasedSales = bills.Sum(b => b.TimeCost + b.FixedReservationCost + b.OvertimeCost),
            TotalCanteenSales = bills.Sum(b => b.CanteenCost) + canteenSales,
            TotalDiscount = bills.Sum(b => b.FramesDiscount + b.CanteenDiscount),
            // What was billed: the bills' totals (after rounding, discounts and extra charges) and
            // the standalone canteen sales.
            TotalSale = bills.Sum(b => b.TotalBill) + canteenSales,
            TotalCashIn = days.Sum(s => s.TotalCashIn),
            TotalCashOut = days.Sum(s => s.TotalCashOut),
            TotalBankIn = days.Sum(s => s.TotalBankIn),
            TotalBankOut = days.Sum(s => s.TotalBankOut),
            TotalCreditIssuedToday = transactions.Where(t => t.Type == TransactionType.Credit).Sum(t => t.Amount),
            TotalPaymentsReceivedToday = transactions.Where(t => t.Type == TransactionType.Payment).Sum(t => t.Amount),
            TotalWaiveOffsToday = transactions.Where(t => t.Type == TransactionType.WaiveOff).Sum(t => t.Amount),
            TotalExtraCharges = history.GetExtraChargesTotal(startTime, endTime)
        };
        // The day's own movements; an End Shift adds the shift's starting cash to the cash.
        data.CashInHand = data.TotalCashIn - data.TotalCashOut;
        data.BankBalance = data.TotalBankIn - data.TotalBankOut;
        return data;
    }

    /// <summary>
    /// The same figures as GenerateEndOfDayReport, one per line, as CSV.
    /// </summary>
    public string ExportEndOfDayToCsv(DateTime startTime, DateTime endTime)
    {
        var d = GenerateEndOfDayReport(startTime, endTime);
        var rows = new (string, object)[]
        {
            ("Start Time", d.StartTime), ("End Time", d.EndTime),
            ("Frames Sales", d.TotalFramesSales), ("Time-Based Sales", d.TotalTimeBasedSales),
            ("Canteen Sales", d.TotalCanteenSales), ("Total Discount", d.TotalDiscount), ("Total Sale", d.TotalSale),
            ("Total Cash In", d.TotalCashIn), ("Total Cash Out", d.TotalCashOut), ("Cash In Hand", d.CashInHand),
            ("Bank In", d.TotalBankIn), ("Bank Out", d.TotalBankOut), ("Bank Balance", d.BankBalance),
            ("Credit Issued", d.TotalCreditIssuedToday), ("Payments Received", d.TotalPaymentsReceivedToday),
            ("Write-Offs", d.TotalWaiveOffsToday), ("Extra Charges", d.TotalExtraCharges)
        };
        // Amounts are written with two decimals whatever scale their sums came out with.
        return GridCsvExporter.ToCsv(new[] { "Item", "Value" }, rows.Select(r => new object[]
        {
            r.Item1, r.Item2 is decimal m ? m.ToString("0.00", CultureInfo.InvariantCulture) : r.Item2
        }));
    }
}
