/*
 * Writes and reads audit log rows through Dapper, opening a fresh connection from the injected
 * factory for each call and disposing it when the method returns. Timestamps are stored as
 * round-trip ("o") text, so the read side's range filter and descending sort work on that text.
 */
using System.Data;
using Dapper;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories;

public sealed class AuditRepository : IAuditRepository
{
    private readonly Func<IDbConnection> _connectionFactory;
    public AuditRepository(Func<IDbConnection> connectionFactory) => _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));

    public void InsertAuditLog(AuditLog entry)
    {
        using var conn = _connectionFactory();
        conn.Open();
        string query = @"INSERT INTO AuditLogs (UserId, Username, ActionType, Description, Timestamp, MetadataJson)
                                  VALUES (@UserId, @Username, @ActionType, @Description, @Timestamp, @MetadataJson);";
        // The anonymous object's property names must match the @ placeholders, and Timestamp is
        // named explicitly because it is converted to text first.
        conn.Execute(query, new
        {
            entry.UserId,
            entry.Username,
            entry.ActionType,
            entry.Description,
            Timestamp = entry.Timestamp.ToString("o"),
            entry.MetadataJson
        });
    }
    public List<AuditLog> GetAuditLogs(DateTime? from = null, DateTime? to = null)
    {
        using var conn = _connectionFactory();
        conn.Open();
        var whereParts = new List<string>();
        var parameters = new DynamicParameters();

        if (from.HasValue)
        {
            whereParts.Add("Timestamp >= @From");
            // From and To use the same "o" format as the insert so the text comparison lines up.
            parameters.Add("From", from.Value.ToString("o"));
        }
        if (to.HasValue)
        {
            whereParts.Add("Timestamp <= @To");
            parameters.Add("To", to.Value.ToString("o"));
        }

        // With no bounds the WHERE clause is left out; with both it becomes " WHERE Timestamp >=
        // @From AND Timestamp <= @To".
        string where = whereParts.Count > 0 ? " WHERE " + string.Join(" AND ", whereParts) : "";
        // At most the 1000 newest rows come back.
        string query = "SELECT Id, UserId, Username, ActionType, Description, Timestamp, MetadataJson FROM AuditLogs" + where + " ORDER BY Timestamp DESC LIMIT 1000;";
        return conn.Query<AuditLog>(query, parameters).AsList();
    }
}
