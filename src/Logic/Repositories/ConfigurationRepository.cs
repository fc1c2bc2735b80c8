/*
 * Stores club settings as string key/value rows in the ClubConfiguration table and maps them to
 * and from a ClubConfiguration object. GetConfigValue and SetConfigValue are the single-key
 * primitives, and the seeding, loading and saving methods all go through them or the same table.
 * GetClubConfiguration reads every row, routes each through ApplyKey, then fills the list
 * properties from the sibling repositories. UpdateClubConfiguration walks the object's public
 * properties, serializes each scalar with SerializeValue and writes it under the property's name,
 * so ApplyKey's case labels must match those property names for a value to round-trip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Newtonsoft.Json;
using Dapper;
using Snooker_Manager_POS.Models;
using Snooker_Manager_POS.Properties;

namespace Snooker_Manager_POS.Logic.Repositories
{
    /// <summary>
    /// Owns no rows besides ClubConfiguration; the list properties it returns come from the
    /// repositories it builds in the constructor.
    /// </summary>
    public sealed class ConfigurationRepository : IConfigurationRepository
    {
        private readonly Func<IDbConnection> _connectionFactory;
        private readonly IMemberRepository _members;
        private readonly ITableRepository _tables;
        private readonly ICanteenRepository _canteen;
        private readonly ICashbookRepository _cashbook;
        private readonly IReservationRepository _reservations;
        private readonly IUserRepository _users;

        /// <summary>
        /// Every sibling repository shares the same factory, and this class opens and disposes
        /// whatever the factory returns, so each call must hand back a new, unopened connection.
        /// </summary>
        public ConfigurationRepository(Func<IDbConnection> connectionFactory)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));

            _members      = new MemberRepository(connectionFactory);
            _tables       = new TableRepository(connectionFactory, new SessionRepository(connectionFactory));
            _canteen      = new CanteenRepository(connectionFactory);
            _cashbook     = new CashbookRepository(connectionFactory);
            _reservations = new ReservationRepository(connectionFactory);
            _users        = new UserRepository(connectionFactory);
        }

        public string GetConfigValue(string key, IDbTransaction transaction = null)
        {
            // With a transaction, its connection is reused as-is (assumed open) and left
            // undisposed, because the transaction's owner controls its lifetime; without one, a
            // fresh connection is opened and disposed per call.
            IDbConnection conn = transaction?.Connection ?? _connectionFactory();
            string sql = "SELECT ConfigValue FROM ClubConfiguration WHERE ConfigKey = @ConfigKey;";

            // Returns null both when no row has this key and when the stored value is NULL; the
            // seeding methods treat null as "key missing".
            if (transaction != null)
                return conn.ExecuteScalar<string>(sql, new { ConfigKey = key }, transaction);

            using (conn)
            {
                conn.Open();
                return conn.ExecuteScalar<string>(sql, new { ConfigKey = key });
            }
        }

        public void SetConfigValue(string key, string value, IDbTransaction transaction = null)
        {
            IDbConnection conn = transaction?.Connection ?? _connectionFactory();
            // INSERT OR REPLACE acts as an upsert only if ConfigKey carries a unique or primary
            // key constraint; the existing row for the key is then replaced.
            string sql = "INSERT OR REPLACE INTO ClubConfiguration (ConfigKey, ConfigValue) VALUES (@ConfigKey, @ConfigValue);";

            if (transaction != null)
            {
                conn.Execute(sql, new { ConfigKey = key, ConfigValue = value }, transaction);
            }
            else
            {
                using (conn)
                {
                    conn.Open();
                    conn.Execute(sql, new { ConfigKey = key, ConfigValue = value });
                }
            }
        }

        /// <summary>
        /// One-time seed: copies the app-settings keys into ClubConfiguration ONLY if the DB copy is empty.
        /// Does NOT delete the app.config versions.
        /// </summary>
        public void MigrateSettingsIfNeeded()
        {
            // Only ClubName is checked as the seed marker. If the app setting for ClubName is
            // empty, Seed writes no ClubName row, so the whole migration runs again on the next
            // call.
            if (GetConfigValue("ClubName") != null)
                return; // already seeded — nothing to do

            var s = Settings.Default;

            // Empty or null values are skipped, so an unset app setting leaves no row and
            // GetClubConfiguration keeps the model's default for that key.
            void Seed(string key, string value)
            {
                if (!string.IsNullOrEmpty(value))
                    SetConfigValue(key, value);
            }

            Seed("ClubName",              s.ClubName ?? string.Empty);
            Seed("ContactInfo",           s.ContactInfo ?? string.Empty);
            Seed("ClubOwnerContact",      s.ClubOwnerContact ?? string.Empty);
            Seed("ClubAddress",           s.ClubAddress ?? string.Empty);
            // A null Theme seeds "Light", but an empty one is still skipped by Seed.
            Seed("Theme",                 s.Theme ?? "Light");
            Seed("BackupDirectory",       s.BackupDirectory ?? string.Empty);
            // These four keys bypass Seed and are always written. Booleans store "True"/"False",
            // which bool.TryParse in ApplyKey reads back without regard to case;
            // DefaultPrinterName can be stored as an empty string.
            SetConfigValue("IsPrintingEnabled",   s.IsPrintingEnabled.ToString());
            SetConfigValue("DefaultPrinterName",  s.DefaultPrinterName ?? string.Empty);
            SetConfigValue("AllowOverselling",    s.AllowOverselling.ToString());
            SetConfigValue("IsCanteenEnabled",    s.IsCanteenEnabled.ToString());
        }

        /// <summary>
        /// Credit-report output defaults: CreditReportDirectPrint (default false) and
        /// CreditReportLargeListThreshold (default 100). Seeds a key only when it's missing,
        /// never overwrites a value the user already set.
        /// </summary>
        public void EnsureConfigDefaults()
        {
            // Only a missing row (or NULL value) triggers the default; a stored empty string
            // counts as already set and is left alone.
            if (GetConfigValue("CreditReportDirectPrint") == null)
                SetConfigValue("CreditReportDirectPrint", "false");

            if (GetConfigValue("CreditReportLargeListThreshold") == null)
                SetConfigValue("CreditReportLargeListThreshold", "100");
        }

        /// <summary>
        /// Starts from a new ClubConfiguration, so any key absent from the table or failing to
        /// parse keeps that type's default value.
        /// </summary>
        public ClubConfiguration GetClubConfiguration()
        {
            var config = new ClubConfiguration();

            using (var conn = _connectionFactory())
            {
                conn.Open();
                // Each row's two columns fill the tuple in select order, key first.
                var rows = conn.Query<(string Key, string Value)>(
                    "SELECT ConfigKey, ConfigValue FROM ClubConfiguration;");

                // NULL values become empty strings, so string properties never receive null from
                // here; for numeric, bool and enum keys an empty string fails TryParse and the
                // default stays.
                foreach (var (key, value) in rows)
                    ApplyKey(config, key, value ?? string.Empty);
            }

            // Child collections — each hydrated by its owning repository.
            try { config.Tables           = _tables.GetAll(); }
            catch { config.Tables         = new List<SnookerTable>(); }

            // Each list is loaded in its own try block, so one failing repository yields an empty
            // list rather than failing the whole load; an empty list may therefore mean a read
            // error as well as no data.
            try { config.Members          = _members.GetAll(); }
            catch { config.Members        = new List<Member>(); }

            try { config.CanteenItems     = _canteen.GetAllItems(); }
            catch { config.CanteenItems   = new List<CanteenItem>(); }

            try { config.Reservations     = _reservations.GetAll(); }
            catch { config.Reservations   = new List<Reservation>(); }

            // Transactions are read through the member repository, not a repository of their own.
            try { config.Transactions     = _members.GetAllTransactions(); }
            catch { config.Transactions   = new List<Transaction>(); }

            try { config.HeldCanteenBills = _canteen.GetAllHeldBills(); }
            catch { config.HeldCanteenBills = new List<HeldCanteenBill>(); }

            try { config.CashbookEntries  = _cashbook.GetAll(); }
            catch { config.CashbookEntries = new List<CashbookEntry>(); }

            try { config.Users            = _users.GetAll(); }
            catch { config.Users          = new List<User>(); }

            return config;
        }

        public void UpdateClubConfiguration(ClubConfiguration config)
        {
            // A null config is ignored without error.
            if (config == null) return;

            // Writes back scalar properties only; child collections are owned by their repositories.
            var failures = new List<Exception>();
            // Every public instance property is visited, including any that ApplyKey has no case
            // for; those are still written as rows but are never read back into the object.
            foreach (var prop in config.GetType().GetProperties(
                         System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                // Each property is written in its own try block. A failed write skips that key and
                // keeps the earlier writes, and nothing is rolled back; the failures are thrown
                // together after the loop, so the caller knows the settings were not all saved.
                try
                {
                    // Only List<T> properties are skipped; any other collection type (an array,
                    // for example) falls through to SerializeValue and is stored as JSON.
                    if (prop.PropertyType.IsGenericType &&
                        prop.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                        continue; // child collection → owned by its repository, skip here.

                    // The key is the exact property name, e.g. a PerMinuteRate of 12.5m is stored
                    // as ConfigKey "PerMinuteRate" with value "12.5".
                    string serialized = SerializeValue(prop.GetValue(config));
                    SetConfigValue(prop.Name, serialized);
                }
                catch (Exception ex) { failures.Add(ex); /* never let one bad key stop the whole loop. */ }
            }
            // Thrown only after every property has been attempted, so all successful writes have
            // already been committed by then.
            if (failures.Count > 0)
                throw new AggregateException("Some configuration values could not be saved.", failures);
        }

        /// <summary>
        /// Turns a property value into the string stored in ConfigValue; numbers use the invariant
        /// culture so the decimal separator is always '.'.
        /// </summary>
        private static string SerializeValue(object raw)
        {
            switch (raw)
            {
                // Null is saved as an empty string, which GetClubConfiguration cannot tell apart
                // from a value that was genuinely empty.
                case null: return string.Empty;
                case string s: return s;
                case decimal d: return d.ToString(CultureInfo.InvariantCulture);
                case double db: return db.ToString(CultureInfo.InvariantCulture);
                case float f: return f.ToString(CultureInfo.InvariantCulture);
                case int _:
                case long _:
                case short _:
                case byte _:
                    // Whole-number types go through Convert so one branch covers all four.
                    return Convert.ToString(raw, CultureInfo.InvariantCulture) ?? string.Empty;
                // Writes "True" or "False".
                case bool bo: return bo.ToString();
                // The "o" round-trip format keeps full tick precision and the DateTimeKind.
                case DateTime dt: return dt.ToString("o");
                default:
                    // Enums have no case above and land here; Json.NET writes an enum as its
                    // number by default, e.g. the second member becomes "1", which Enum.TryParse
                    // in ApplyKey accepts as a numeric string.
                    return SafeJsonSerialize(raw);
            }
        }

        private static string SafeJsonSerialize(object raw)
        {
            // If JSON serialization throws, the value's ToString() is stored instead, so a save
            // attempt still writes some text for the key.
            try { return JsonConvert.SerializeObject(raw); }
            catch { return raw?.ToString() ?? string.Empty; }
        }

        /// <summary>
        /// Maps one ConfigKey (PascalCase, case-sensitive) back onto its
        /// ClubConfiguration property. Parse failures / unknown keys are SKIPPED.
        /// </summary>
        private static void ApplyKey(ClubConfiguration config, string key, string value)
        {
            // The try wraps the whole switch so that an exception from any property setter only
            // skips this one key.
            try
            {
                switch (key)
                {
                    // String keys are assigned as stored, so an empty ConfigValue overwrites the
                    // model's default with "".
                    case "CurrencySymbol":              config.CurrencySymbol = value; break;
                    // These decimal parses use the current culture, while SerializeValue writes
                    // with the invariant culture.
                    case "PerFrameRate6Red":            if (decimal.TryParse(value, out var r6)) config.PerFrameRate6Red = r6; break;
                    case "PerFrameRate10Red":           if (decimal.TryParse(value, out var r10)) config.PerFrameRate10Red = r10; break;
                    case "PerFrameRate15Red":           if (decimal.TryParse(value, out var r15)) config.PerFrameRate15Red = r15; break;
                    case "PerMinuteRate":               if (decimal.TryParse(value, out var pm)) config.PerMinuteRate = pm; break;
                    case "SpecialTablePerFrameRate6Red":  if (decimal.TryParse(value, out var s6)) config.SpecialTablePerFrameRate6Red = s6; break;
                    case "SpecialTablePerFrameRate10Red": if (decimal.TryParse(value, out var s10)) config.SpecialTablePerFrameRate10Red = s10; break;
                    case "SpecialTablePerFrameRate15Red": if (decimal.TryParse(value, out var s15)) config.SpecialTablePerFrameRate15Red = s15; break;
                    case "SpecialTablePerMinuteRate":     if (decimal.TryParse(value, out var spm)) config.SpecialTablePerMinuteRate = spm; break;
                    case "DefaultBillingMode":          config.DefaultBillingMode = value; break;
                    case "IsRoundingEnabled":           if (bool.TryParse(value, out var ir)) config.IsRoundingEnabled = ir; break;
                    case "AutoPrintReceipt":            if (bool.TryParse(value, out var apr)) config.AutoPrintReceipt = apr; break;
                    case "IsPro":                       if (bool.TryParse(value, out var ip)) config.IsPro = ip; break;
                    case "BilliardPerGameRate":         if (decimal.TryParse(value, out var bpg)) config.BilliardPerGameRate = bpg; break;
                    case "BilliardPerMinuteRate":       if (decimal.TryParse(value, out var bpm)) config.BilliardPerMinuteRate = bpm; break;
                    case "SpecialBilliardPerGameRate":  if (decimal.TryParse(value, out var sbpg)) config.SpecialBilliardPerGameRate = sbpg; break;
                    case "SpecialBilliardPerMinuteRate":if (decimal.TryParse(value, out var sbpm)) config.SpecialBilliardPerMinuteRate = sbpm; break;
                    case "ClubName":                    config.ClubName = value; break;
                    case "ContactInfo":                 config.ContactInfo = value; break;
                    case "ClubOwnerContact":            config.ClubOwnerContact = value; break;
                    case "ClubAddress":                 config.ClubAddress = value; break;
                    case "IsCanteenEnabled":            if (bool.TryParse(value, out var ic)) config.IsCanteenEnabled = ic; break;
                    case "AllowOverselling":            if (bool.TryParse(value, out var ao)) config.AllowOverselling = ao; break;
                    // Enum.TryParse accepts a member name (case-sensitive with this overload) or a
                    // numeric string; a number with no defined member still parses and is
                    // assigned.
                    case "TimedBillingRule":            if (Enum.TryParse<TimedBillingRule>(value, out var tbr)) config.TimedBillingRule = tbr; break;
                    case "ShiftsEnabled":               if (bool.TryParse(value, out var sft)) config.ShiftsEnabled = sft; break;
                    case "CashReconciliationEnabled":   if (bool.TryParse(value, out var crc)) config.CashReconciliationEnabled = crc; break;
                    case "IsPrintingEnabled":           if (bool.TryParse(value, out var ipe)) config.IsPrintingEnabled = ipe; break;
                    case "DefaultPrinterName":          config.DefaultPrinterName = value; break;
                    case "Theme":                       config.Theme = value; break;
                    case "BackupDirectory":             config.BackupDirectory = value; break;
                    case "ReservationGapEnabled":       if (bool.TryParse(value, out var rge)) config.ReservationGapEnabled = rge; break;
                    // Whole-minute values are parsed with the current culture; a non-integer
                    // string leaves the default.
                    case "ReservationGapMinutes":       if (int.TryParse(value, out var rgm)) config.ReservationGapMinutes = rgm; break;
                    case "ReservationDefaultChargeBasis":
                        if (Enum.TryParse<ReservationChargeBasis>(value, out var rcb)) config.ReservationDefaultChargeBasis = rcb; break;
                    case "ReservationHoldMinutes":      if (int.TryParse(value, out var rhm)) config.ReservationHoldMinutes = rhm; break;
                    case "ReservationOvertimePolicy":
                        if (Enum.TryParse<ReservationOvertimePolicy>(value, out var rop)) config.ReservationOvertimePolicy = rop; break;
                    case "ReservationOvertimeGraceMinutes": if (int.TryParse(value, out var rogm)) config.ReservationOvertimeGraceMinutes = rogm; break;
                    // Unlike the other decimal keys, this one and ReservationDepositAmount parse
                    // with the invariant culture, matching how SerializeValue writes decimals.
                    case "ReservationOvertimeRate":     if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var roxr)) config.ReservationOvertimeRate = roxr; break;
                    case "ReservationFixedEarlyEndPolicy":
                        if (Enum.TryParse<ReservationFixedEarlyEndPolicy>(value, out var rfp)) config.ReservationFixedEarlyEndPolicy = rfp; break;
                    case "ReservationDepositMode":
                        if (Enum.TryParse<ReservationDepositMode>(value, out var rdm)) config.ReservationDepositMode = rdm; break;
                    case "ReservationNoShowPolicy":
                        if (Enum.TryParse<ReservationNoShowPolicy>(value, out var rnp)) config.ReservationNoShowPolicy = rnp; break;
                    case "ReservationDepositAmount":    if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var rda)) config.ReservationDepositAmount = rda; break;
                    case "ReservationAutomationLevel":
                        if (Enum.TryParse<ReservationAutomationLevel>(value, out var ral)) config.ReservationAutomationLevel = ral; break;
                    // An unknown key matches no case and is ignored, which is how rows for
                    // properties without a case here are passed over.
                    case "ReservationsModuleEnabled":
                        if (bool.TryParse(value, out var rme)) config.ReservationsModuleEnabled = rme; break;
                }
            }
            catch
            {
                // Bad value for a known key — leave the property at its default rather than crashing the load.
            }
        }
    }
}
