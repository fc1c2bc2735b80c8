using Dapper;
using Snooker_Manager_POS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Snooker_Manager_POS.Logic.Repositories
{
    public sealed class CashbookRepository : ICashbookRepository
    {
        private readonly Func<IDbConnection> _connectionFactory;

        public CashbookRepository(Func<IDbConnection> connectionFactory)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
        }

        /// <summary>
        /// Entry.FlowType is stored in the Type column, and Date as an "o" string as the range query
        /// compares it. With a transaction, the caller owns the connection and it is neither opened
        /// nor disposed here.
        /// </summary>
        public void Insert(CashbookEntry entry, IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? _connectionFactory();
            const string sql = "INSERT INTO CashbookEntries (Date, Description, Amount, Type, Category) " +
                               "VALUES (@Date, @Description, @Amount, @FlowType, @Category);";
            var row = new { Date = entry.Date.ToString("o"), entry.Description, entry.Amount, entry.FlowType, entry.Category };
            if (transaction is null)
            {
                using var conn = connection;
                conn.Open();
                conn.Execute(sql, row);
            }
            else
            {
                connection.Execute(sql, row, transaction);
            }
        }

        public List<CashbookEntry> GetAll()
        {
            using var connection = _connectionFactory();
            connection.Open();
            // Type is aliased back to FlowType so that Dapper can fill CashbookEntry.
            return connection.Query<CashbookEntry>(
                "SELECT Id, Date, Description, Amount, Type as FlowType, Category FROM CashbookEntries;").ToList();
        }

        /// <summary>
        /// Both ends are inclusive. Dates are compared as text against "o" strings.
        /// </summary>
        public List<CashbookEntry> GetByDateRange(DateTime from, DateTime to)
        {
            using var connection = _connectionFactory();
            connection.Open();
            return connection.Query<CashbookEntry>(
                "SELECT Id, Date, Description, Amount, Type as FlowType, Category FROM CashbookEntries WHERE Date >= @From AND Date <= @To;",
                new { From = from.ToString("o"), To = to.ToString("o") }).ToList();
        }
    }
}
