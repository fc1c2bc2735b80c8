using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Dapper;
using Newtonsoft.Json;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// Keeps only the resolved file path between calls; no connection is held as state, so each
    /// method opens and disposes its own connection or uses the one it is handed.
    /// </summary>
    public class DatabaseService : IDatabaseService
    {
        /// <summary>
        /// Set only by the public constructor, after any relative path has been rooted; the
        /// protected constructor leaves it null.
        /// </summary>
        private readonly string _databasePath;

        /// <summary>
        /// Resolves the file in this order: the SNOOKER_POS_TEST_DB environment variable if it is
        /// set, otherwise snooker_pos.db inside a Snooker Manager POS folder under the user's
        /// roaming application data folder.
        /// </summary>
        public static string GetDefaultDatabasePath() {
            var testPath = Environment.GetEnvironmentVariable("SNOOKER_POS_TEST_DB");
            if (!string.IsNullOrEmpty(testPath)) return testPath;

            var appDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Snooker Manager POS");
            var appDataDbPath = Path.Combine(appDataFolder, "snooker_pos.db");
            
            // First-run seeding: when the per-user file is missing but a copy sits beside the
            // executable, that copy goes into the per-user folder, and later runs use and change
            // only the per-user file. If neither file exists, the per-user path is still returned
            // and the file is created on first open, because connections use Mode=ReadWriteCreate.
            if (!File.Exists(appDataDbPath)) {
                var localDbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "snooker_pos.db");
                if (File.Exists(localDbPath)) {
                    // File.Copy fails if the target folder does not exist, so the folder is
                    // created right before the copy.
                    Directory.CreateDirectory(appDataFolder);
                    File.Copy(localDbPath, appDataDbPath);
                }
            }
            return appDataDbPath;
        }

        /// <summary>
        /// Returns true when the file is sound or absent, and false with a message otherwise. A
        /// missing file counts as healthy because there is nothing to check yet.
        /// </summary>
        public static bool PerformIntegrityCheck(string dbPath, [System.Diagnostics.CodeAnalysis.NotNullWhen(false)] out string? errorMessage) {
            // On success errorMessage is an empty string, not null; the attribute only promises a
            // non-null value when the method returns false.
            errorMessage = string.Empty;
            if (!File.Exists(dbPath)) return true;

            try {
                // ReadOnly mode means the check neither creates nor writes the file. A file that
                // cannot be opened throws, and the catch turns that into false.
                using var connection = new SqliteConnection($"Data Source={dbPath};Mode=ReadOnly;");
                connection.Open();
                using var command = connection.CreateCommand();
                command.CommandText = "PRAGMA integrity_check;";
                using var result = command.ExecuteReader();
                // SQLite's integrity_check yields a single row reading ok for a sound file, or
                // rows that describe problems. Only the first row is examined and put into the
                // message. If no row comes back, the method returns true.
                if (result.Read()) {
                    string status = result.GetString(0);
                    if (status != "ok") {
                        errorMessage = $"Database integrity check failed: {status}";
                        return false;
                    }
                }
                return true;
            } catch (Exception ex) {
                errorMessage = $"Could not access database: {ex.Message}";
                return false;
            }
        }

        /// <summary>
        /// Pooled connections keep the database file open after Dispose. Clearing every pool closes
        /// them, so the file can afterwards be copied, replaced or deleted.
        /// </summary>
        public static void CloseAllConnections() {
            SqliteConnection.ClearAllPools();
        }

        /// <summary>
        /// Path precedence is an explicit dbPath, then the test environment variable, then
        /// GetDefaultDatabasePath. A relative path is resolved against the application's base
        /// directory, so data/pos.db becomes BaseDirectory/data/pos.db whatever the current working
        /// directory is.
        /// </summary>
        public DatabaseService(string? dbPath = null)
        {
            if (string.IsNullOrEmpty(dbPath))
            {
                // The variable is read here as well so that a relative test path gets rooted by
                // the rule below; GetDefaultDatabasePath would return it unchanged.
                var testPath = Environment.GetEnvironmentVariable("SNOOKER_POS_TEST_DB");
                if (!string.IsNullOrEmpty(testPath)) dbPath = testPath;
            }

            if (string.IsNullOrEmpty(dbPath))
            {
                _databasePath = GetDefaultDatabasePath();
            }
            else
            {
                _databasePath = Path.IsPathRooted(dbPath) ? dbPath : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dbPath);
            }

            // SQLite cannot create a file in a folder that does not exist, so the parent is
            // created first. Any error here is swallowed, which leaves the first open in
            // InitializeDatabase to report the problem.
            try {
                var parent = Path.GetDirectoryName(_databasePath);
                if (!string.IsNullOrEmpty(parent)) {
                    Directory.CreateDirectory(parent);
                }
            }
            catch { }

            // Runs synchronously, so a constructor that returns has already created the tables,
            // applied the migrations and built the indexes.
            InitializeDatabase();
        }

        /// <summary>For a subclass whose database is elsewhere: sets no local path and creates no file.</summary>
        protected DatabaseService() { }

        /// <summary>
        /// Returns a new, already opened connection that the caller must dispose. ReadWriteCreate
        /// creates the file if it is absent. The method is virtual, so a subclass built with the
        /// protected constructor can supply its own connection.
        /// </summary>
        public virtual IDbConnection GetConnection()
        {
            var connection = new SqliteConnection($"Data Source={_databasePath};Mode=ReadWriteCreate;");
            connection.Open();
            
            // Apply connection-level PRAGMAs
            using var command = connection.CreateCommand();
            command.CommandText = "PRAGMA busy_timeout = 5000; PRAGMA synchronous = FULL; PRAGMA foreign_keys = ON;";
            command.ExecuteNonQuery();

            return connection;
        }

        /// <summary>
        /// Every table uses CREATE TABLE IF NOT EXISTS, so existing tables and their data are left
        /// alone on each start. Editing a definition here changes only new databases; existing
        /// files change only through ApplyMigrations. One command object is reused throughout, with
        /// only its text changing between steps.
        /// </summary>
        public void InitializeDatabase()
        {
            using (var connection = GetConnection())
            {
            var command = connection.CreateCommand();
            // WAL mode is stored in the database file itself, so it persists once set. It lets
            // readers keep working while one connection writes, and it keeps -wal and -shm files
            // beside the database.
            command.CommandText = "PRAGMA journal_mode = WAL;";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS Members (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Name TEXT NOT NULL,
                        MembershipId TEXT,
                        PhoneNumber TEXT,
                        Balance REAL NOT NULL DEFAULT 0,
                        AdvancedFrames6Red INTEGER NOT NULL DEFAULT 0,
                        AdvancedFrames10Red INTEGER NOT NULL DEFAULT 0,
                        AdvancedFrames15Red INTEGER NOT NULL DEFAULT 0
                    );
                ";
            command.ExecuteNonQuery();

            // Seed dummy member row if table is empty
            command.CommandText = "SELECT COUNT(*) FROM Members";
            // Microsoft.Data.Sqlite returns COUNT(*) as a long, which the pattern match below
            // requires. A result of any other type skips the seed step.
            var countObj = command.ExecuteScalar();
            // The sample member is inserted only into an empty table. It appears once on a new
            // database and returns only if every member row is later deleted.
            if (countObj is long count && count == 0)
            {
                command.CommandText = @"
                        INSERT INTO Members (Name, MembershipId, PhoneNumber, Balance)
                        VALUES ('Sample Member', 'M-001', '00000000000', 0);
                    ";
                command.ExecuteNonQuery();
            }

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS Transactions (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        MemberId INTEGER,
                        Amount REAL NOT NULL,
                        TransactionType TEXT NOT NULL,
                        Timestamp TEXT NOT NULL,
                        Description TEXT,
                        FOREIGN KEY (MemberId) REFERENCES Members(Id)
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS CashbookEntries (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Date TEXT NOT NULL,
                        Description TEXT NOT NULL,
                        Amount REAL NOT NULL,
                        Type TEXT NOT NULL
                    );
                ";
            command.ExecuteNonQuery();

            // Rows inserted without these columns get a purchase price of 0 and a low-stock
            // threshold of 5.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS CanteenItems (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Name TEXT NOT NULL,
                        Price REAL NOT NULL,
                        PurchasePrice REAL NOT NULL DEFAULT 0,
                        Stock INTEGER NOT NULL,
                        LowStockThreshold INTEGER NOT NULL DEFAULT 5
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS Reservations (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        TableName TEXT NOT NULL,
                        CustomerName TEXT NOT NULL,
                        ReservationTime TEXT NOT NULL,
                        DurationMinutes INTEGER NOT NULL,
                        Status TEXT NOT NULL
                    );
                ";
            command.ExecuteNonQuery();

            // TableName is UNIQUE even for archived rows, which is why ApplyMigrations renames
            // archived tables on each start.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS SnookerTables (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        TableName TEXT NOT NULL UNIQUE,
                        Status TEXT NOT NULL,
                        StartTime TEXT,
                        CurrentSessionJson TEXT,
                        IsSpecial INTEGER NOT NULL DEFAULT 0,
                        IsArchived INTEGER NOT NULL DEFAULT 0
                    );
                ";
            command.ExecuteNonQuery();

            // SessionId is a text primary key and SessionJson holds the full serialized session.
            // This definition has no Status column; migration 1 adds it to new and old databases
            // alike.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS PlayerSessions (
                        SessionId TEXT PRIMARY KEY,
                        TableId INTEGER NOT NULL,
                        PlayerName TEXT,
                        StartTime TEXT NOT NULL,
                        EndTime TEXT,
                        TotalAmount REAL NOT NULL,
                        IsPaid INTEGER NOT NULL,
                        SessionJson TEXT NOT NULL,
                        FOREIGN KEY (TableId) REFERENCES SnookerTables(Id)
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS Users (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Username TEXT NOT NULL UNIQUE,
                        PasswordHash TEXT NOT NULL,
                        Role TEXT NOT NULL
                    );
                ";
            command.ExecuteNonQuery();

            // ConfigKey is UNIQUE, and the INSERT OR IGNORE default in ApplyMigrations depends on
            // that to keep a value already saved.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS ClubConfiguration (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        ConfigKey TEXT NOT NULL UNIQUE,
                        ConfigValue TEXT
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS AdvancedMatchHistoryEntries (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Player1Name TEXT NOT NULL,
                        Player2Name TEXT,
                        GameType TEXT NOT NULL,
                        FramesPlayed INTEGER NOT NULL,
                        WinnerName TEXT,
                        Timestamp TEXT NOT NULL,
                        TotalBillAmount REAL NOT NULL,
                        TableId INTEGER,
                        TableName TEXT,
                        FramesDiscount REAL NOT NULL DEFAULT 0,
                        CanteenDiscount REAL NOT NULL DEFAULT 0
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS PlayerBills (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        SessionId INTEGER NOT NULL,
                        MemberId INTEGER,
                        BillAmount REAL NOT NULL,
                        IsPaid INTEGER NOT NULL, -- SQLite uses INTEGER for boolean (0 for false, 1 for true)
                        Timestamp TEXT NOT NULL,
                        FOREIGN KEY (MemberId) REFERENCES Members(Id)
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS FinancialRecords (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Date TEXT NOT NULL,
                        Description TEXT NOT NULL,
                        Amount REAL NOT NULL,
                        Type TEXT NOT NULL,
                        Category TEXT
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS CanteenSales (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Type TEXT NOT NULL, -- 'standalone' or 'held'
                        Date TEXT NOT NULL,
                        CustomerName TEXT,
                        TotalAmount REAL NOT NULL,
                        ItemsJson TEXT NOT NULL,
                        Status TEXT NOT NULL -- 'completed' or 'held'
                    );
                ";
            command.ExecuteNonQuery();

            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS AuditLogs (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        UserId INTEGER,
                        Username TEXT,
                        ActionType TEXT NOT NULL,
                        Description TEXT NOT NULL,
                        Timestamp TEXT NOT NULL,
                        MetadataJson TEXT
                    );
                ";
            command.ExecuteNonQuery();

            // Status defaults to Active, while EndTime and the ending-cash and discrepancy columns
            // are nullable.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS CashierShifts (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        UserId INTEGER NOT NULL,
                        Username TEXT NOT NULL,
                        StartTime TEXT NOT NULL,
                        EndTime TEXT,
                        StartingCash REAL NOT NULL DEFAULT 0,
                        ExpectedEndingCash REAL,
                        ActualEndingCash REAL,
                        Discrepancy REAL,
                        DiscrepancyReason TEXT,
                        Status TEXT NOT NULL DEFAULT 'Active'
                    );
                ";
            command.ExecuteNonQuery();

            // CreateIndexes puts a unique index on SessionId, so each session can have at most one
            // bill row. BillJson keeps the whole serialized bill next to the broken-out cost
            // columns.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS PlayerBillDetails (
                        BillId           INTEGER PRIMARY KEY AUTOINCREMENT,
                        SessionId        TEXT    NOT NULL,
                        MemberId         INTEGER NOT NULL,
                        PlayerName       TEXT    NOT NULL,
                        TableId          INTEGER NOT NULL,
                        TableName        TEXT    NOT NULL,
                        Timestamp        TEXT    NOT NULL,
                        TotalAmount      REAL    NOT NULL,
                        TimeCost         REAL    NOT NULL DEFAULT 0,
                        FramesCost       REAL    NOT NULL DEFAULT 0,
                        BilliardGamesCost REAL   NOT NULL DEFAULT 0,
                        CanteenCost      REAL    NOT NULL DEFAULT 0,
                        FramesDiscount   REAL    NOT NULL DEFAULT 0,
                        CanteenDiscount  REAL    NOT NULL DEFAULT 0,
                        PaymentMethod    TEXT,
                        AmountPaid       REAL    NOT NULL DEFAULT 0,
                        IsAdvancedGame   INTEGER NOT NULL DEFAULT 0,
                        BillJson         TEXT    NOT NULL,
                        FOREIGN KEY (MemberId) REFERENCES Members(Id)
                    );
                ";
            command.ExecuteNonQuery();

            // Segments are deleted with their bill through ON DELETE CASCADE. This works only on
            // connections that have foreign_keys turned on, which GetConnection does.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS PlayerBillSegments (
                        SegmentId         INTEGER PRIMARY KEY AUTOINCREMENT,
                        BillId            INTEGER NOT NULL,
                        GameCategory      TEXT    NOT NULL,
                        BillingMode       TEXT    NOT NULL,
                        TableName         TEXT,
                        IsSpecialTable    INTEGER NOT NULL DEFAULT 0,
                        DurationSeconds   INTEGER NOT NULL DEFAULT 0,
                        TimeCost          REAL    NOT NULL DEFAULT 0,
                        FramesCost        REAL    NOT NULL DEFAULT 0,
                        BilliardGamesCost REAL    NOT NULL DEFAULT 0,
                        FramesLost6Red    INTEGER NOT NULL DEFAULT 0,
                        FramesLost10Red   INTEGER NOT NULL DEFAULT 0,
                        FramesLost15Red   INTEGER NOT NULL DEFAULT 0,
                        BilliardGameType  TEXT,
                        BilliardGamesPlayed INTEGER NOT NULL DEFAULT 0,
                        SegmentJson       TEXT    NOT NULL,
                        FOREIGN KEY (BillId) REFERENCES PlayerBillDetails(BillId) ON DELETE CASCADE
                    );
                ";
            command.ExecuteNonQuery();

            // Every total defaults to 0, so a row inserted with only the time and closer columns
            // reads as zero totals.
            command.CommandText = @"
                    CREATE TABLE IF NOT EXISTS EndOfDayHistory (
                        Id                    INTEGER PRIMARY KEY AUTOINCREMENT,
                        DayStartTime          TEXT    NOT NULL,
                        DayEndTime            TEXT    NOT NULL,
                        ClosedAt              TEXT    NOT NULL,
                        ClosedByUserId        INTEGER,
                        ClosedByUsername      TEXT,
                        TotalFramesSales      REAL    NOT NULL DEFAULT 0,
                        TotalTimeBasedSales   REAL    NOT NULL DEFAULT 0,
                        TotalCanteenSales     REAL    NOT NULL DEFAULT 0,
                        TotalSales            REAL    NOT NULL DEFAULT 0,
                        TotalDiscount         REAL    NOT NULL DEFAULT 0,
                        TotalCashIn           REAL    NOT NULL DEFAULT 0,
                        TotalCashOut          REAL    NOT NULL DEFAULT 0,
                        CashInHand            REAL    NOT NULL DEFAULT 0,
                        TotalBankIn           REAL    NOT NULL DEFAULT 0,
                        TotalBankOut          REAL    NOT NULL DEFAULT 0,
                        BankBalance           REAL    NOT NULL DEFAULT 0,
                        TotalCreditIssued     REAL    NOT NULL DEFAULT 0,
                        TotalPaymentsReceived REAL    NOT NULL DEFAULT 0,
                        TotalWaiveOffs        REAL    NOT NULL DEFAULT 0
                    );
                ";
            command.ExecuteNonQuery();
            }

            // Runs after the using block has disposed the schema connection. Migrations must come
            // before indexes because IX_PlayerSessions_Status covers a column that only migration
            // 1 adds.
            ApplyMigrations();
            CreateIndexes();
        }

        /// <summary>
        /// Every index uses IF NOT EXISTS, so running this on each start leaves existing indexes as
        /// they are.
        /// </summary>
        private void CreateIndexes()
        {
            using var connection = GetConnection();
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerSessions_TableId ON PlayerSessions(TableId);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerSessions_Status ON PlayerSessions(Status);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerSessions_PlayerName ON PlayerSessions(PlayerName);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerSessions_EndTime ON PlayerSessions(EndTime);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_CashbookEntries_Date ON CashbookEntries(Date);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_Transactions_MemberId ON Transactions(MemberId);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_CanteenSales_Date ON CanteenSales(Date);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerBills_Timestamp ON PlayerBills(Timestamp);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_AuditLogs_Timestamp ON AuditLogs(Timestamp);");
            // A second bill row with the same session text fails with a constraint error, which
            // backs up the count check in SavePlayerBillCore. Creating this index fails on a
            // database that already holds duplicate SessionId rows.
            connection.Execute("CREATE UNIQUE INDEX IF NOT EXISTS UX_PlayerBillDetails_SessionId ON PlayerBillDetails(SessionId);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerBillDetails_PlayerName ON PlayerBillDetails(PlayerName);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerBillDetails_Timestamp ON PlayerBillDetails(Timestamp);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerBillDetails_MemberId ON PlayerBillDetails(MemberId);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_PlayerBillSegments_BillId ON PlayerBillSegments(BillId);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_AuditLogs_UserId ON AuditLogs(UserId);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_CashierShifts_UserId ON CashierShifts(UserId);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_CashierShifts_Status ON CashierShifts(Status);");
            connection.Execute("CREATE INDEX IF NOT EXISTS IX_EndOfDayHistory_DayEndTime ON EndOfDayHistory(DayEndTime);");
        }

        // ApplyMigrations() runs on EVERY app start before CreateIndexes() runs.
        // All ALTER TABLE statements MUST be guarded with a column-existence check
        // (PRAGMA table_info). Never add a bare ALTER TABLE statement here.
        private void ApplyMigrations() {
            // One connection serves every step below. Besides adding columns, each start renames
            // archived snooker tables by appending _Archived_ and the row Id; Table 3 with Id 7
            // becomes Table 3_Archived_7, which frees the name under the UNIQUE rule. The NOT LIKE
            // filter stops a second suffix on later starts; in LIKE, the underscore matches any
            // single character. The TimedBillingRule default goes in with INSERT OR IGNORE, so a
            // value already saved is kept.
            using var conn = GetConnection();
            
            // 1. Add Status column to PlayerSessions if missing
            var hasStatus = conn.ExecuteScalar<int>("SELECT COUNT(*) FROM pragma_table_info('PlayerSessions') WHERE name='Status';");
            if (hasStatus == 0)
            {
                // Rows that already exist take the Active default as their Status.
                conn.Execute("ALTER TABLE PlayerSessions ADD COLUMN Status TEXT DEFAULT 'Active';");
            }

            // 2. Add GameCategory column to SnookerTables if missing
            var hasGameCategory = conn.ExecuteScalar<int>("SELECT COUNT(*) FROM pragma_table_info('SnookerTables') WHERE name='GameCategory';");
            if (hasGameCategory == 0)
            {
                // SQLite accepts an added NOT NULL column only with a non-null default, so every
                // existing table gets category 0.
                conn.Execute("ALTER TABLE SnookerTables ADD COLUMN GameCategory INTEGER NOT NULL DEFAULT 0;");
            }

            // 3. Fix Archived Tables Name to prevent UNIQUE constraint violations
            conn.Execute(@"UPDATE SnookerTables SET TableName = TableName || '_Archived_' || Id WHERE IsArchived = 1 AND TableName NOT LIKE '%_Archived_%';");

            // 4. Set default ClubConfiguration TimedBillingRule
            conn.Execute(@"
                    INSERT OR IGNORE INTO ClubConfiguration (ConfigKey, ConfigValue)
                    VALUES ('TimedBillingRule', 'OnePlayerPays');
                ");

            // 5. Advanced Reservations expansions
            var resCols = conn.Query<string>("SELECT name FROM pragma_table_info('Reservations');").ToHashSet();
            // The set of column names is read once and not refreshed. Each name is checked only
            // once, so the stale set causes no repeat ALTER.
            if (!resCols.Contains("PhoneNumber")) conn.Execute("ALTER TABLE Reservations ADD COLUMN PhoneNumber TEXT;");
            if (!resCols.Contains("BookingPrice")) conn.Execute("ALTER TABLE Reservations ADD COLUMN BookingPrice REAL NOT NULL DEFAULT 0;");
            if (!resCols.Contains("Notes")) conn.Execute("ALTER TABLE Reservations ADD COLUMN Notes TEXT;");
            // Existing reservations get TableId 0, which the backfill below treats as not yet
            // linked to a table.
            if (!resCols.Contains("TableId")) conn.Execute("ALTER TABLE Reservations ADD COLUMN TableId INTEGER NOT NULL DEFAULT 0;");

            // 7. CashbookEntries: add Category TEXT column if not already
            var cashbookCols = conn.Query<string>("SELECT name FROM pragma_table_info('CashbookEntries');").ToHashSet();
            if (!cashbookCols.Contains("Category"))
                conn.Execute("ALTER TABLE CashbookEntries ADD COLUMN Category TEXT;");

            // 8. Add SessionBillingRuleOverride column if it doesn't exist
            var sessionCols = conn.Query<string>("SELECT name FROM pragma_table_info('PlayerSessions');");
            // Dapper buffers the query by default, so Contains runs over a list of names. If the
            // ALTER throws, the error is discarded.
            if (!sessionCols.Contains("SessionBillingRuleOverride")) {
                try {
                    conn.Execute("ALTER TABLE PlayerSessions ADD COLUMN SessionBillingRuleOverride INTEGER NULL;");
                } catch { }
            }

            // 9. Add IsArchived column to Members if it doesn't exist
            try {
                // There is no column check before this ALTER. On every start after the column
                // exists, the ALTER fails with a duplicate-column error that the empty catch
                // discards, and existing members keep their values.
                conn.Execute("ALTER TABLE Members ADD COLUMN IsArchived INTEGER NOT NULL DEFAULT 0;");
            } catch { }

            // 10. PlayerBillDetails: add ExtraCharges
            var playerBillCols = conn.Query<string>("SELECT name FROM pragma_table_info('PlayerBillDetails');");
            if (!playerBillCols.Contains("ExtraCharges")) {
                try {
                    // Existing bills get 0. SavePlayerBillCore does not list this column, so bills
                    // it writes also get the default 0.
                    conn.Execute("ALTER TABLE PlayerBillDetails ADD COLUMN ExtraCharges DECIMAL NOT NULL DEFAULT 0;");
                } catch { }
            }

            // 11. EndOfDayHistory: add TotalExtraCharges
            var eodCols = conn.Query<string>("SELECT name FROM pragma_table_info('EndOfDayHistory');");
            if (!eodCols.Contains("TotalExtraCharges")) {
                try {
                    // DECIMAL gives the column numeric affinity in SQLite, and existing end-of-day
                    // rows get 0.
                    conn.Execute("ALTER TABLE EndOfDayHistory ADD COLUMN TotalExtraCharges DECIMAL NOT NULL DEFAULT 0;");
                } catch { }
            }

            // 12. Reservations: add MemberId
            var resColsMem = conn.Query<string>("SELECT name FROM pragma_table_info('Reservations');");
            if (!resColsMem.Contains("MemberId")) {
                try {
                    // The column is nullable, so existing reservations have no member.
                    conn.Execute("ALTER TABLE Reservations ADD COLUMN MemberId INTEGER NULL;");
                } catch { }
            }

            // Create Index and backfill TableId
            conn.Execute("CREATE INDEX IF NOT EXISTS IX_Reservations_TableId_Status ON Reservations (TableId, Status);");
            // Links a reservation to a table by name only while its TableId is still 0 or NULL and
            // exactly one snooker table carries that name. With two matching tables or none, the
            // row keeps 0. Archived tables were renamed earlier in this method, so they do not
            // share a name with an active table. Re-running on each start touches only rows that
            // are still unlinked.
            conn.Execute(@"
                    UPDATE Reservations
                    SET TableId = (SELECT Id FROM SnookerTables t WHERE t.TableName = Reservations.TableName)
                    WHERE (TableId IS NULL OR TableId = 0)
                      AND (SELECT COUNT(*) FROM SnookerTables t2 WHERE t2.TableName = Reservations.TableName) = 1;");

            // 13. Reservations ChargeBasis
            var resColsBasis = conn.Query<string>("SELECT name FROM pragma_table_info('Reservations');");
            if (!resColsBasis.Contains("ChargeBasis")) {
                try {
                    conn.Execute("ALTER TABLE Reservations ADD COLUMN ChargeBasis TEXT NULL;");
                } catch { }
            }

            // 14. Reservations deposit block
            var resColsDep = conn.Query<string>("SELECT name FROM pragma_table_info('Reservations');");
            // The column list is read once for all four deposit columns. Each check is
            // independent, so a partly upgraded database gets only the columns it lacks.
            if (!resColsDep.Contains("DepositPaid")) {
                try {
                    // Existing reservations start with a deposit of 0, while method, collection
                    // time and outcome stay NULL.
                    conn.Execute("ALTER TABLE Reservations ADD COLUMN DepositPaid DECIMAL NOT NULL DEFAULT 0;");
                } catch { }
            }
            if (!resColsDep.Contains("DepositMethod")) {
                try {
                    conn.Execute("ALTER TABLE Reservations ADD COLUMN DepositMethod TEXT NULL;");
                } catch { }
            }
            if (!resColsDep.Contains("DepositCollectedAt")) {
                try {
                    conn.Execute("ALTER TABLE Reservations ADD COLUMN DepositCollectedAt TEXT NULL;");
                } catch { }
            }
            if (!resColsDep.Contains("DepositOutcome")) {
                try {
                    conn.Execute("ALTER TABLE Reservations ADD COLUMN DepositOutcome TEXT NULL;");
                } catch { }
            }

            // 15. PlayerBillDetails & PlayerBillSegments extensions
            var pbCols = conn.Query<string>("SELECT name FROM pragma_table_info('PlayerBillDetails');");
            // Both cost columns default to 0. SavePlayerBillCore does not write them, so bills it
            // saves keep 0 in each.
            if (!pbCols.Contains("FixedReservationCost")) {
                try {
                    conn.Execute("ALTER TABLE PlayerBillDetails ADD COLUMN FixedReservationCost DECIMAL NOT NULL DEFAULT 0;");
                } catch { }
            }
            if (!pbCols.Contains("OvertimeCost")) {
                try {
                    conn.Execute("ALTER TABLE PlayerBillDetails ADD COLUMN OvertimeCost DECIMAL NOT NULL DEFAULT 0;");
                } catch { }
            }
        }

        /// <summary>
        /// Writes one row linking a session id to a canteen item and a quantity, outside any
        /// transaction. Values are bound by name from the anonymous object instead of being placed
        /// into the SQL text.
        /// </summary>
        public void InsertPlayerSessionCanteenItem(string playerSessionId, int canteenItemId, int quantity)
        {
            using var connection = GetConnection();
            connection.Open();
            var sql = "INSERT INTO PlayerSessionCanteenItems (PlayerSessionId, CanteenItemId, Quantity) VALUES (@PlayerSessionId, @CanteenItemId, @Quantity);";
            connection.Execute(sql, new { PlayerSessionId = playerSessionId, CanteenItemId = canteenItemId, Quantity = quantity });
        }

        /// <summary>
        /// Same pattern as the session variant, but here the canteen item id is passed as a string.
        /// </summary>
        public void InsertHeldCanteenBillItem(string heldCanteenBillId, string canteenItemId, int quantity)
        {
            using var connection = GetConnection();
            connection.Open();
            var sql = "INSERT INTO HeldCanteenBillItems (HeldCanteenBillId, CanteenItemId, Quantity) VALUES (@HeldCanteenBillId, @CanteenItemId, @Quantity);";
            connection.Execute(sql, new { HeldCanteenBillId = heldCanteenBillId, CanteenItemId = canteenItemId, Quantity = quantity });
        }

        /// <summary>
        /// The query must return three columns in this order: session JSON, status and end time.
        /// Dapper fills the tuple by position, so the column names in the query do not matter.
        /// </summary>
        private List<PlayerSession> DeserializeSessions(string sql, object? parameters = null)
        {
            var rows = new List<(string? SessionJson, string? StatusFromDb, string? EndTimeFromDb)>();
            using var conn = GetConnection();
            conn.Open();
            rows = conn.Query<(string?, string?, string?)>(sql, parameters).ToList();

            var result = new List<PlayerSession>();
            foreach (var row in rows)
            {
                // Rows with no JSON are skipped instead of producing empty sessions.
                if (string.IsNullOrEmpty(row.SessionJson)) continue;
                try
                {
                    var session = JsonConvert.DeserializeObject<PlayerSession>(row.SessionJson);
                    // Column values take precedence over the JSON copy. A non-empty status column
                    // replaces session.Status, and an empty player name becomes Unknown.
                    if (session != null)
                    {
                        // Fallbacks
                        if (string.IsNullOrEmpty(session.PlayerName)) session.PlayerName = "Unknown";
                        
                        // Map columns to properties
                        if (!string.IsNullOrEmpty(row.StatusFromDb))
                            session.Status = row.StatusFromDb;
                        
                        // The end-time column also overrides the JSON. A null or empty column
                        // clears EndTime, while text that fails to parse leaves the value from the
                        // JSON unchanged.
                        if (!string.IsNullOrEmpty(row.EndTimeFromDb))
                        {
                           if (DateTime.TryParse(row.EndTimeFromDb, out var endTime))
                               session.EndTime = endTime;
                        }
                        else session.EndTime = null;

                        result.Add(session);
                    }
                }
                catch (JsonException)
                {
                    // Only a JsonException is caught here. The malformed row is dropped and the
                    // other rows still load.
                    continue;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns completed standalone sales only; the WHERE clause excludes held sales and every
        /// other type. When a transaction is passed, the query runs on that transaction's
        /// connection and so sees its uncommitted writes.
        /// </summary>
        public List<StandaloneCanteenSale> GetAllStandaloneCanteenSales(IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? GetConnection();
            if (transaction is null) { using (connection) { connection.Open(); } }

            const string sql =@"SELECT Id, Date, CustomerName, TotalAmount, ItemsJson FROM CanteenSales WHERE Type = 'standalone' AND Status = 'completed';";
            // TotalAmount is read from the REAL column as a decimal.
            var rows = connection.Query<(int Id, string Date, string CustomerName, decimal TotalAmount, string ItemsJson)>(sql, transaction: transaction); 

            var result = new List<StandaloneCanteenSale>();
            foreach (var r in rows) {
                // Date must be readable by DateTime.Parse and ItemsJson must be valid JSON. A row
                // that fails either is skipped, and JSON that deserializes to null becomes an
                // empty item list.
                try {
                    var sale = new StandaloneCanteenSale {
                        SaleId = r.Id, Date = DateTime.Parse(r.Date), CustomerName = r.CustomerName,
                        TotalAmount = r.TotalAmount, Items = JsonConvert.DeserializeObject<List<CartItem>>(r.ItemsJson) ?? new List<CartItem>()
                    };
                    result.Add(sale);
                } catch (Exception ex) when (ex is JsonException || ex is FormatException) { continue; }
            }
            return result;
        }

         /// <summary>
         /// Stores the sale with the fixed values standalone and completed, and writes the new row
         /// id back into sale.SaleId.
         /// </summary>
         public void InsertStandaloneCanteenSale(StandaloneCanteenSale sale, IDbTransaction? transaction = null)
         {
             var connection = transaction?.Connection ?? GetConnection();
             if (transaction is null) { using (connection) { connection.Open(); } }

             const string sql =@"INSERT INTO CanteenSales (Type, Date, CustomerName, TotalAmount, ItemsJson, Status) VALUES ('standalone', @Date, @CustomerName, @TotalAmount, @ItemsJson, 'completed'); SELECT last_insert_rowid();";
            // The Date column takes the current local time in round-trip o format, not a value
            // from the sale, and GetAllStandaloneCanteenSales parses that text back. A null Items
            // list is stored as an empty JSON array. Because last_insert_rowid runs in the same
            // command on the same connection, it returns the id of this insert.
            var newId = connection.QuerySingle<long>(sql, new { Date = DateTime.Now.ToString("o"), sale.CustomerName, sale.TotalAmount, ItemsJson = JsonConvert.SerializeObject(sale.Items ?? new List<CartItem>()) }, transaction: transaction);
            // checked makes a row id above int.MaxValue throw OverflowException instead of
            // wrapping to a negative id.
            sale.SaleId = checked((int)newId);
         }

         /// <summary>
         /// Accepts any object that exposes SaleId, ItemId and Quantity. Values are read through
         /// dynamic binding and converted with Convert.ToInt32, so numeric strings such as "12" and
         /// long values also work.
         /// </summary>
         public void InsertStandaloneCanteenSaleItem(object saleItem)
         {
             try
             {
                 dynamic s = saleItem;
                 // A missing property, a non-numeric value or a database error inside the int
                 // overload all land in the empty catch, so the call returns with no sign of
                 // failure.
                 int saleId = Convert.ToInt32(s.SaleId);
                 int itemId = Convert.ToInt32(s.ItemId);
                 int quantity = Convert.ToInt32(s.Quantity);
                 InsertStandaloneCanteenSaleItem(saleId, itemId, quantity);
             }
             catch
             {
                 // Skip invalid entries
             }
         }

        public void InsertStandaloneCanteenSaleItem(string saleId, string itemId, int quantity)
        {
            // Non-numeric ids are ignored silently instead of throwing. For example, saleId "12"
            // with itemId "abc" writes nothing.
            if (!int.TryParse(saleId, out int sId)) return;
            if (!int.TryParse(itemId, out int iId)) return;
            InsertStandaloneCanteenSaleItem(sId, iId, quantity);
        }

         /// <summary>
         /// If the target table declares a uniqueness rule, INSERT OR REPLACE deletes any row that
         /// conflicts with it and writes the new one. A repeat call for the same key then replaces
         /// the earlier quantity instead of adding a second row.
         /// </summary>
         public void InsertStandaloneCanteenSaleItem(int saleId, int canteenItemId, int quantity)
         {
             using var connection = GetConnection();
             connection.Open();
             var sql = "INSERT OR REPLACE INTO StandaloneCanteenSaleItems (SaleId, CanteenItemId, Quantity) VALUES (@SaleId, @CanteenItemId, @Quantity);";
             connection.Execute(sql, new { SaleId = saleId, CanteenItemId = canteenItemId, Quantity = quantity });
         }

         /// <summary>
         /// VACUUM INTO writes a compacted, self-consistent copy of the open database to the target
         /// file. It fails if that file already exists and is not empty, so any old backup at the
         /// path is deleted first.
         /// </summary>
         public virtual void BackupDatabase(string destinationPath)
         {
             if (File.Exists(destinationPath)) File.Delete(destinationPath);
             using (var connection = GetConnection())
             using (var command = connection.CreateCommand())
             {
                 // SQLite accepts a bound parameter here because the INTO target is an expression,
                 // so quotes in the path need no escaping.
                 command.CommandText = "VACUUM INTO @DestinationPath;";
                 var pathParameter = command.CreateParameter();
                 pathParameter.ParameterName = "@DestinationPath";
                 pathParameter.Value = destinationPath;
                 command.Parameters.Add(pathParameter);
                 command.ExecuteNonQuery();
             }
         }

        /// <summary>
        /// Writes one PlayerBillDetails row, plus one PlayerBillSegments row per segment, all on
        /// the caller's connection and transaction. The caller's commit or rollback therefore keeps
        /// or drops them together. Throws InvalidOperationException when the session already has a
        /// bill.
        /// </summary>
        private void SavePlayerBillCore(PlayerSession session, PlayerBill bill, SnookerTable table, string paymentMethod, decimal amountPaid, IDbConnection connection, IDbTransaction? transaction)
        {
            // Guard against concurrent/duplicate finalization of the same session.
            const string dupCheckSql = "SELECT COUNT(*) FROM PlayerBillDetails WHERE SessionId = @SessionId;";
            // The count runs inside the caller's transaction, so it also sees a bill inserted
            // earlier in that same transaction. If two callers both pass this check, the unique
            // index on SessionId still rejects the second insert.
            if (connection.ExecuteScalar<int>(dupCheckSql, new { SessionId = session.SessionId.ToString() }, transaction) > 0)
                throw new InvalidOperationException($"A bill for session {session.SessionId} has already been finalized. Concurrent finalization prevented.");

            // Despite the variable name, this holds the serialized bill, and it is stored as
            // BillJson.
            var sessionJson = JsonConvert.SerializeObject(bill);
            // A session counts as an advanced game whenever AdvancedGameId has a value; this is
            // stored as 1, otherwise 0.
            bool isAdvanced = session.AdvancedGameId.HasValue;

            const string insertBillSql = @"
                INSERT INTO PlayerBillDetails
                    (SessionId, MemberId, PlayerName, TableId, TableName, Timestamp,
                     TotalAmount, TimeCost, FramesCost, BilliardGamesCost, CanteenCost,
                     FramesDiscount, CanteenDiscount, PaymentMethod, AmountPaid, IsAdvancedGame, BillJson)
                VALUES
                    (@SessionId, @MemberId, @PlayerName, @TableId, @TableName, @Timestamp,
                     @TotalAmount, @TimeCost, @FramesCost, @BilliardGamesCost, @CanteenCost,
                     @FramesDiscount, @CanteenDiscount, @PaymentMethod, @AmountPaid, @IsAdvancedGame, @BillJson);
                SELECT last_insert_rowid();";

            // The INSERT and last_insert_rowid run as one command and return the new BillId, which
            // links every segment below. Timestamp is the session's EndTime, or the current time
            // when there is none, in round-trip format. A missing player or table name is stored
            // as Unknown.
            long newBillId = connection.ExecuteScalar<long>(insertBillSql, new
            {
                SessionId        = session.SessionId.ToString(),
                MemberId         = session.MemberId,
                PlayerName       = session.PlayerName ?? "Unknown",
                TableId          = session.TableId,
                TableName        = session.TableName ?? "Unknown",
                Timestamp        = (session.EndTime ?? DateTime.Now).ToString("o"),
                TotalAmount      = bill.TotalBill,
                TimeCost         = bill.TimeCost,
                FramesCost       = bill.FramesCost,
                BilliardGamesCost= bill.BilliardGamesCost,
                CanteenCost      = bill.CanteenCost,
                FramesDiscount   = bill.FramesDiscount,
                CanteenDiscount  = bill.CanteenDiscount,
                PaymentMethod    = paymentMethod,
                AmountPaid       = amountPaid,
                IsAdvancedGame   = isAdvanced ? 1 : 0,
                BillJson         = sessionJson
            }, transaction);

            // Persist each segment row (linked to the bill)
            foreach (var seg in bill.SegmentBills)
            {
                // Each segment keeps its full JSON next to the broken-out columns that queries
                // use.
                string segJson = JsonConvert.SerializeObject(seg);
                const string insertSegSql = @"
                    INSERT INTO PlayerBillSegments
                        (BillId, GameCategory, BillingMode, TableName, IsSpecialTable, DurationSeconds,
                         TimeCost, FramesCost, BilliardGamesCost,
                         FramesLost6Red, FramesLost10Red, FramesLost15Red,
                         BilliardGameType, BilliardGamesPlayed, SegmentJson)
                    VALUES
                        (@BillId, @GameCategory, @BillingMode, @TableName, @IsSpecialTable, @DurationSeconds,
                         @TimeCost, @FramesCost, @BilliardGamesCost,
                         @FramesLost6Red, @FramesLost10Red, @FramesLost15Red,
                         @BilliardGameType, @BilliardGamesPlayed, @SegmentJson);";

                // Enums are stored by name through ToString. Duration is truncated to whole
                // seconds, so 95.8 seconds is stored as 95. A null billiard game type stays NULL.
                connection.Execute(insertSegSql, new
                {
                    BillId            = newBillId,
                    GameCategory      = seg.GameCategory.ToString(),
                    BillingMode       = seg.BillingMode.ToString(),
                    TableName         = seg.TableName,
                    IsSpecialTable    = seg.IsSpecialTable ? 1 : 0,
                    DurationSeconds   = (long)seg.Duration.TotalSeconds,
                    TimeCost          = seg.TimeCost,
                    FramesCost        = seg.FramesCost,
                    BilliardGamesCost = seg.BilliardGamesCost,
                    FramesLost6Red    = seg.FramesLost6Red,
                    FramesLost10Red   = seg.FramesLost10Red,
                    FramesLost15Red   = seg.FramesLost15Red,
                    BilliardGameType  = seg.BilliardGameType?.ToString(),
                    BilliardGamesPlayed = seg.BilliardGamesPlayed,
                    SegmentJson       = segJson
                }, transaction);
            }
        }

        /// <summary>
        /// Turns Dapper dynamic rows into summaries, so each row must expose BillId, PlayerName,
        /// TableName, Timestamp, TotalAmount, PaymentMethod and SessionId. The explicit casts
        /// convert SQLite's long and double values to int and decimal at run time. Timestamp must
        /// be parseable text, such as the round-trip strings written by SavePlayerBillCore, and
        /// null text columns become empty strings.
        /// </summary>
        private static List<SavedBillSummary> MapSummaries(IEnumerable<dynamic> rows)
        {
            var list = new List<SavedBillSummary>();
            foreach (var r in rows)
            {
                list.Add(new SavedBillSummary
                {
                    BillId       = (int)r.BillId,
                    PlayerName   = r.PlayerName ?? "",
                    TableName    = r.TableName    ?? "",
                    Timestamp    = DateTime.Parse((string)r.Timestamp),
                    TotalAmount  = (decimal)r.TotalAmount,
                    PaymentMethod= r.PaymentMethod ?? "",
                    SessionId    = r.SessionId    ?? ""
                });
            }
            return list;
        }
    }
}
