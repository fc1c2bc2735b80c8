using System;
using System.Collections.Generic;
using System.Data;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    public enum NotificationType
    {
        Information,
        Warning,
        Error
    }

    public enum DueActionType
    {
        HoldExpiredNoShowCandidate,
        UpcomingBookingAlert
    }

    /// <summary>
    /// Says why a session ended: ending everything on the table, ending in place, or moving to
    /// another table.
    /// </summary>
    public enum EndReason
    {
        EndAllOnTable,
        EndInPlace,
        Move
    }

    public interface ILogger
    {
        void LogInformation(string message);
        void LogWarning(string message);
        void LogError(string message, Exception ex = null);
    }

    public interface INotificationService
    {
        void ShowMessage(string message, string title, NotificationType type);
    }

    /// <summary>
    /// Three overloads of InsertStandaloneCanteenSaleItem take ids as object, as strings or as
    /// ints. Callers must pass the form their ids use.
    /// </summary>
    public interface IDatabaseService
    {
        IDbConnection GetConnection();
        void InitializeDatabase();
        void BackupDatabase(string destinationPath);
        void InsertPlayerSessionCanteenItem(string playerSessionId, int canteenItemId, int quantity);
        void InsertHeldCanteenBillItem(string heldCanteenBillId, string canteenItemId, int quantity);
        List<StandaloneCanteenSale> GetAllStandaloneCanteenSales(IDbTransaction transaction = null);
        void InsertStandaloneCanteenSale(StandaloneCanteenSale sale, IDbTransaction transaction = null);
        void InsertStandaloneCanteenSaleItem(object saleItem);
        void InsertStandaloneCanteenSaleItem(string saleId, string itemId, int quantity);
        void InsertStandaloneCanteenSaleItem(int saleId, int canteenItemId, int quantity);
    }

    /// <summary>
    /// One access point for every repository and service. The Create methods return a new service
    /// object on each call.
    /// </summary>
    public interface IAppServices
    {
        IDatabaseService Database { get; }
        IConfigurationRepository Configuration { get; }
        IMemberRepository Members { get; }
        ISessionRepository Sessions { get; }
        ITableRepository Tables { get; }
        IHistoryRepository History { get; }
        ICanteenRepository Canteen { get; }
        ICashbookRepository Cashbook { get; }
        IUserRepository Users { get; }
        IAuditRepository Audit { get; }
        IShiftRepository Shifts { get; }
        IReservationRepository Reservations { get; }
        ICanteenReportRepository CanteenReport { get; }
        ITransactionRepository Transactions { get; }
        INotificationService Notifications { get; }
        ILogger Logger { get; }

        PaymentProcessor CreatePaymentProcessor();
        TableManager CreateTableManager();
        AuditLogger CreateAuditLogger();
        TimedRoundEndService CreateTimedRoundEndService();
        SessionSegmentService CreateSessionSegmentService();
        SessionTransitionService CreateSessionTransitionService();
        MoveFlowService CreateMoveFlowService();
        ReservationManager CreateReservationManager();
    }
}
