/*
 * Builds every repository and service the app uses from one database service, one notification
 * service and one logger, and exposes them through IAppServices. A process-wide instance is kept
 * in Default, and Default is null until SetDefault is called. The repositories are built once in
 * the constructor and shared for as long as the object lives. The Create methods return a new
 * processor, manager or service on each call.
 */
using System;
using Snooker_Manager_POS.Logic.Repositories;

namespace Snooker_Manager_POS.Logic
{
    public sealed class AppServices : IAppServices
    {
        /// <summary>
        /// Initialised to null with the null-forgiving operator, so reading it before SetDefault
        /// gives null rather than an error.
        /// </summary>
        public static IAppServices Default { get; private set; } = null!;

        public static void SetDefault(IAppServices services)
        {
            // A null argument throws, so Default can only be set to a real instance.
            Default = services ?? throw new ArgumentNullException(nameof(services));
        }

        /// <summary>
        /// Gives a working instance when no logger is set up: errors go to message boxes and log
        /// calls are discarded.
        /// </summary>
        public static IAppServices BuildFallback(IDatabaseService database) =>
            new AppServices(database, new MessageBoxNotificationService(), NullLogger.Instance);

        public AppServices(IDatabaseService database, INotificationService notifications, ILogger logger)
        {
            Database = database ?? throw new ArgumentNullException(nameof(database));
            Notifications = notifications ?? throw new ArgumentNullException(nameof(notifications));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Each repository gets the GetConnection method itself as a delegate, so it asks for a
            // connection when it needs one instead of holding one fixed at construction.
            Configuration = new ConfigurationRepository(Database.GetConnection);
            Members = new MemberRepository(Database.GetConnection);
            Sessions = new SessionRepository(Database.GetConnection);
            // Tables is built after Sessions because it takes the session repository as a
            // dependency; moving this line above Sessions would pass null.
            Tables = new TableRepository(Database.GetConnection, Sessions);
            History = new HistoryRepository(Database.GetConnection);
            Canteen = new CanteenRepository(Database.GetConnection);
            Cashbook = new CashbookRepository(Database.GetConnection);
            Users = new UserRepository(Database.GetConnection);
            Audit = new AuditRepository(Database.GetConnection);
            Shifts = new ShiftRepository(Database.GetConnection);
            Reservations = new ReservationRepository(Database.GetConnection);
            // CanteenReport is built only from the session repository and gets no connection
            // delegate of its own.
            CanteenReport = new CanteenReportRepository(Sessions);
            Transactions = new TransactionRepository(Database.GetConnection);
        }

        public IDatabaseService Database { get; }
        public INotificationService Notifications { get; }
        public ILogger Logger { get; }

        public IConfigurationRepository Configuration { get; }
        public IMemberRepository Members { get; }
        public ISessionRepository Sessions { get; }
        public ITableRepository Tables { get; }
        public IHistoryRepository History { get; }
        public ICanteenRepository Canteen { get; }
        public ICashbookRepository Cashbook { get; }
        public IUserRepository Users { get; }
        public IAuditRepository Audit { get; }
        public IShiftRepository Shifts { get; }
        public IReservationRepository Reservations { get; }

        public ICanteenReportRepository CanteenReport { get; }
        public ITransactionRepository Transactions { get; }

        public PaymentProcessor CreatePaymentProcessor() => new PaymentProcessor(this);
        /// <summary>
        /// TableManager is given the database service directly, not one of the repositories.
        /// </summary>
        public TableManager CreateTableManager() => new TableManager(Database);
        public AuditLogger CreateAuditLogger() => new AuditLogger(Audit);

        public TimedRoundEndService CreateTimedRoundEndService() => new TimedRoundEndService();
        public SessionSegmentService CreateSessionSegmentService() => new SessionSegmentService();

        /// <summary>
        /// Each call builds fresh segment and round-end services for this service, so no instances
        /// are shared with other callers.
        /// </summary>
        public SessionTransitionService CreateSessionTransitionService() =>
            new SessionTransitionService(CreateSessionSegmentService(), CreateTimedRoundEndService());

        public MoveFlowService CreateMoveFlowService() =>
            new MoveFlowService(CreateSessionSegmentService(), CreateTimedRoundEndService());

        public ReservationManager CreateReservationManager() =>
            new ReservationManager(Reservations, Sessions, Members, null, Configuration, Tables);
    }
}
