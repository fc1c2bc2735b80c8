/*
 * Contract for the app's service container: the database service, notification service and logger,
 * one property per repository, and factory methods for processors, managers and billing services.
 * AppServices implements it and keeps a shared instance in AppServices.Default.
 */
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    public interface IAppServices
    {
        /// <summary>
        /// In AppServices these three are the constructor inputs, and every repository and factory
        /// below is built from them.
        /// </summary>
        IDatabaseService Database { get; }
        INotificationService Notifications { get; }
        ILogger Logger { get; }

        // Aggregate repositories (read-only access)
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

        // Specialized repositories (typed queries, header/detail moves).
        ICanteenReportRepository CanteenReport { get; }
        ITransactionRepository Transactions { get; }

        // Factory methods for transient processors/managers
        PaymentProcessor CreatePaymentProcessor();
        /// <summary>
        /// In AppServices each Create call returns a new object, so callers never share an instance
        /// through this interface.
        /// </summary>
        TableManager CreateTableManager();
        AuditLogger CreateAuditLogger();

        // Pure-logic services — constructed from the same sub-services.
        TimedRoundEndService CreateTimedRoundEndService();
        SessionSegmentService CreateSessionSegmentService();
        /// <summary>
        /// AppServices builds these two services with their own new segment and round-end services
        /// each time.
        /// </summary>
        SessionTransitionService CreateSessionTransitionService();
        MoveFlowService CreateMoveFlowService();
        ReservationManager CreateReservationManager();
    }
}
