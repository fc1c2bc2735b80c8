/*
 * Reads and writes rows of the Transactions table through Dapper, mapping the columns
 * TransactionType and Timestamp to the Type and Date properties in both directions. Insert runs
 * either on a caller's transaction, reusing its connection, or on a connection it opens and
 * disposes itself.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories
{
    public sealed class TransactionRepository : ITransactionRepository
    {
        private readonly Func<IDbConnection> _connectionFactory;

        public TransactionRepository(Func<IDbConnection> connectionFactory)
        {
            _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
        }

        public List<Transaction> GetAll()
        {
            using var connection = _connectionFactory();
            connection.Open();
            // The aliases map the column names onto the Transaction properties; rows come newest
            // first by Timestamp.
            const string sql = "SELECT Id, MemberId, Amount, TransactionType AS Type, Timestamp AS Date, Description FROM Transactions ORDER BY Timestamp DESC;";
            return connection.Query<Transaction>(sql).AsList();
        }

        public void Insert(Transaction transaction, IDbTransaction? dbTransaction = null)
        {
            if (dbTransaction != null)
            {
                const string insertTransSql = @"INSERT INTO Transactions (MemberId, Amount, TransactionType, Timestamp, Description)
                VALUES (@MemberId, @Amount, @Type, @Date, @Description);";
                // The Transaction object itself is the parameter set, so @Type and @Date are read
                // from its Type and Date properties; the null-forgiving operator only silences the
                // compiler, and a transaction with no connection would throw here.
                dbTransaction.Connection!.Execute(insertTransSql, transaction, dbTransaction);
            }
            else
            {
                using var conn = _connectionFactory();
                // Open the connection here as we are not using an external transaction
                conn.Open();
                
                const string insertTransSql = @"INSERT INTO Transactions (MemberId, Amount, TransactionType, Timestamp, Description)
                VALUES (@MemberId, @Amount, @Type, @Date, @Description);";
                conn.Execute(insertTransSql, transaction);
            }
        }
    }
}
