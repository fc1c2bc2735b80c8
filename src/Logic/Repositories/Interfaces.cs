/*
 * Declares the data-access contracts for members, tables, canteen, configuration, history,
 * sessions, transactions, users, audit, shifts, reservations, reports and the cashbook. Most write
 * methods take an optional IDbTransaction, so a caller can enlist several writes in one database
 * transaction or let each run on its own. Entities that may be referenced elsewhere offer both
 * Archive and Delete, next to a HasHistory check the caller can consult before choosing. Query
 * methods come in all-rows and date-range forms for the reporting screens.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Snooker_Manager_POS.Logic.Repositories
{
    public interface IMemberRepository
    {
        List<Member> GetAll();
        Member GetById(int id);
        Member GetByName(string name);
        Member GetByMembershipId(string membershipId);
        Member Insert(Member member);
        /// <summary>
        /// Passing the caller's transaction lets a balance update commit or roll back together with
        /// the InsertTransaction call below.
        /// </summary>
        void Update(Member member, IDbTransaction transaction = null);
        /// <summary>
        /// Archive and Delete both take only an id, so HasHistory is the caller's way to choose
        /// between them.
        /// </summary>
        void Archive(int id);
        void Delete(int id);
        bool HasHistory(int memberId);
        /// <summary>
        /// Returns the next membership id as a string.
        /// </summary>
        string GenerateNextMembershipId();
        /// <summary>
        /// Transactions can be written through this repository or through
        /// ITransactionRepository.Insert, and both accept an outer IDbTransaction.
        /// </summary>
        void InsertTransaction(Snooker_Manager_POS.Models.Transaction transaction, IDbTransaction dbTransaction = null);
        List<Snooker_Manager_POS.Models.Transaction> GetAllTransactions();
        List<Snooker_Manager_POS.Models.Transaction> GetAllTransactionsByDateRange(System.DateTime startDate, System.DateTime endDate);
    }

    public interface ITableRepository
    {
        void Insert(Snooker_Manager_POS.Models.SnookerTable table, IDbTransaction? transaction = null);
        void Update(Snooker_Manager_POS.Models.SnookerTable table, IDbTransaction? transaction = null);
        void Archive(int id, IDbTransaction? transaction = null);
        void Delete(int id, IDbTransaction? transaction = null);
        List<Snooker_Manager_POS.Models.SnookerTable> GetAll();
        Snooker_Manager_POS.Models.SnookerTable GetByName(string tableName);
        /// <summary>
        /// Exists alongside GetByName and differs by name only, so check the implementation before
        /// swapping one for the other.
        /// </summary>
        Snooker_Manager_POS.Models.SnookerTable GetByExactName(string tableName);
        Snooker_Manager_POS.Models.SnookerTable GetById(int id);
        bool HasHistory(int tableId);
        /// <summary>
        /// Looks up reservations by table name, not id, so renaming a table affects this check.
        /// </summary>
        bool HasFutureReservations(string tableName);
    }

    public interface ICanteenRepository
    {
        void InsertItem(Snooker_Manager_POS.Models.CanteenItem item, IDbTransaction transaction = null);
        Snooker_Manager_POS.Models.CanteenItem GetItemByName(string name);
        Snooker_Manager_POS.Models.CanteenItem GetItemById(int id);
        void UpdateItem(Snooker_Manager_POS.Models.CanteenItem item, IDbTransaction transaction = null);
        void DeleteItem(int id, IDbTransaction transaction = null);
        List<Snooker_Manager_POS.Models.CanteenItem> GetAllItems();
        List<Snooker_Manager_POS.Models.CanteenItem> GetLowStockItems();
        void InsertHeldBill(Snooker_Manager_POS.Models.HeldCanteenBill bill, IDbTransaction transaction = null);
        void UpdateHeldBill(Snooker_Manager_POS.Models.HeldCanteenBill bill, IDbTransaction transaction = null);
        /// <summary>
        /// The bill id is typed as object, unlike the int ids used elsewhere.
        /// </summary>
        void DeleteHeldBill(object billId, IDbTransaction transaction = null);
        List<Snooker_Manager_POS.Models.HeldCanteenBill> GetAllHeldBills();
        List<Snooker_Manager_POS.Models.HeldCanteenBill> GetHeldBillsByDateRange(System.DateTime from, System.DateTime to);
        void InsertStandaloneSale(Snooker_Manager_POS.Models.StandaloneCanteenSale sale, IDbTransaction transaction = null);
        List<Snooker_Manager_POS.Models.StandaloneCanteenSale> GetAllStandaloneSales();
        List<Snooker_Manager_POS.Models.StandaloneCanteenSale> GetStandaloneSalesByDateRange(System.DateTime from, System.DateTime to);
    }

    public interface IConfigurationRepository
    {
        Snooker_Manager_POS.Models.ClubConfiguration GetClubConfiguration();
        void UpdateClubConfiguration(Snooker_Manager_POS.Models.ClubConfiguration config);
        /// <summary>
        /// The nullable return type marks that a key may have no stored value.
        /// </summary>
        string? GetConfigValue(string key, IDbTransaction transaction = null);
        void SetConfigValue(string key, string value, IDbTransaction transaction = null);
        /// <summary>
        /// Two start-up style calls with no arguments and no return value.
        /// </summary>
        void MigrateSettingsIfNeeded();
        void EnsureConfigDefaults();
    }

    public interface IHistoryRepository
    {
        void InsertAdvancedMatch(Snooker_Manager_POS.Models.AdvancedMatchHistoryEntry entry, IDbTransaction transaction = null);
        List<Snooker_Manager_POS.Models.AdvancedMatchHistoryEntry> GetAllAdvancedMatches();
        List<Snooker_Manager_POS.Models.AdvancedMatchHistoryEntry> GetAdvancedMatchesByDateRange(System.DateTime from, System.DateTime to);
        /// <summary>
        /// Takes the session, its bill, the table, the payment method and the amount paid together,
        /// so one call records a full checkout.
        /// </summary>
        void SaveBill(PlayerSession session, Snooker_Manager_POS.Models.PlayerBill bill, Snooker_Manager_POS.Models.SnookerTable table, string paymentMethod, decimal amountPaid, IDbTransaction transaction = null);
        List<Snooker_Manager_POS.Models.SavedBillSummary> GetBillsByPlayerName(string playerName);
        List<Snooker_Manager_POS.Models.SavedBillSummary> GetAllBillSummaries();
        Snooker_Manager_POS.Models.SavedBillDetail? GetBillById(int billId);
        decimal GetExtraChargesTotal(DateTime from, DateTime to);
        /// <summary>
        /// Takes both the closing record and the start of the next business day.
        /// </summary>
        void CloseDay(Snooker_Manager_POS.Models.EndOfDayRecord record, DateTime newDayStart);
        /// <summary>
        /// Both bounds are optional, and at most limit rows are returned, 90 unless given.
        /// </summary>
        List<Snooker_Manager_POS.Models.EndOfDayRecord> GetEndOfDayHistory(DateTime? from, DateTime? to, int limit = 90);
    }

    public interface ISessionRepository
    {
        void Insert(PlayerSession session, IDbTransaction? transaction = null);
        void Update(PlayerSession session, IDbTransaction? transaction = null);
        void Delete(System.Guid sessionId, IDbTransaction transaction = null);
        List<PlayerSession> GetAllActive();
        List<PlayerSession> GetAll();
        List<PlayerSession> GetHeld();
        /// <summary>
        /// Two range queries: one filters on session end time, the other on a timestamp field.
        /// </summary>
        List<PlayerSession> GetByEndTimeRange(System.DateTime from, System.DateTime to);
        List<PlayerSession> GetByTimestampRange(System.DateTime from, System.DateTime to);
        PlayerSession GetActiveByPlayerName(string playerName);
        List<PlayerSession> GetActiveByTableId(int tableId);
        /// <summary>
        /// Returns only a bool, where GetActiveByPlayerName returns the session itself.
        /// </summary>
        bool IsPlayerActive(string playerName);
    }

    public interface ITransactionRepository
    {
        List<Models.Transaction> GetAll();
        void Insert(Models.Transaction transaction, IDbTransaction? dbTransaction = null);
    }

    public interface IUserRepository
    {
        List<Snooker_Manager_POS.Models.User> GetAll();
        Snooker_Manager_POS.Models.User GetByUsername(string username);
        void Insert(Snooker_Manager_POS.Models.User user, IDbTransaction transaction = null);
        void Update(Snooker_Manager_POS.Models.User user, IDbTransaction transaction = null);
        void Delete(int id, IDbTransaction transaction = null);
    }

    public interface IAuditRepository
    {
        void InsertAuditLog(Snooker_Manager_POS.Models.AuditLog entry);
        List<Snooker_Manager_POS.Models.AuditLog> GetAuditLogs(System.DateTime? from = null, System.DateTime? to = null);
    }

    public interface IShiftRepository
    {
        Snooker_Manager_POS.Models.CashierShift GetActive(int userId);
        bool HasActiveShift(int userId);
        /// <summary>
        /// Returns an int, and End is keyed by an int shift id.
        /// </summary>
        int Insert(int userId, string username, decimal startingCash);
        /// <summary>
        /// Stores the expected and the counted cash together with a reason for any difference.
        /// </summary>
        void End(int shiftId, decimal expectedCash, decimal actualCash, string discrepancyReason);
        List<Snooker_Manager_POS.Models.CashierShift> GetAll(System.DateTime? from = null, System.DateTime? to = null);
    }

    public interface IReservationRepository
    {
        List<Snooker_Manager_POS.Models.Reservation> GetAll();
        List<Snooker_Manager_POS.Models.Reservation> GetUpcoming(DateTime from);
        Snooker_Manager_POS.Models.Reservation GetById(int id);
        void Insert(Snooker_Manager_POS.Models.Reservation reservation, IDbTransaction transaction = null);
        void Update(Snooker_Manager_POS.Models.Reservation reservation, IDbTransaction transaction = null);
        void Delete(int id, IDbTransaction transaction = null);
        /// <summary>
        /// Takes the expected current status as well as the target, unlike Update, which rewrites
        /// the whole reservation.
        /// </summary>
        bool TryTransitionStatus(int id, Snooker_Manager_POS.Models.ReservationStatus from, Snooker_Manager_POS.Models.ReservationStatus to, IDbTransaction transaction = null);
    }

    public interface ICanteenReportRepository
    {
        decimal GetTotalRevenueFromSessions(DateTime start, DateTime end);
        decimal GetTotalProfitFromSessions(DateTime start, DateTime end);
        /// <summary>
        /// Same as GetTotalRevenueFromSessions, but limited to one player by name.
        /// </summary>
        decimal GetRevenueFromSessionsForPlayer(string playerName, DateTime start, DateTime end);
        List<Snooker_Manager_POS.Models.MatchCanteenSaleRow> GetMatchCanteenSales(DateTime start, DateTime end);
    }

    public interface ICashbookRepository
    {
        void Insert(Snooker_Manager_POS.Models.CashbookEntry entry, IDbTransaction transaction = null);
        List<Snooker_Manager_POS.Models.CashbookEntry> GetAll();
        List<Snooker_Manager_POS.Models.CashbookEntry> GetByDateRange(System.DateTime from, System.DateTime to);
    }
}
