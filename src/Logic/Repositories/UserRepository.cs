/*
 * Stores and loads application users in the Users table with Dapper, keeping the three write
 * statements as shared constants. Reads always open a fresh connection; Insert, Update and Delete
 * run on the caller's transaction connection when one is given, without opening or disposing it,
 * and otherwise open and dispose their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories
{
    public sealed class UserRepository : IUserRepository
    {
        private readonly Func<IDbConnection> _getConn;
        /// <summary>
        /// Id is left to the database on insert; the PasswordHash property is written as given,
        /// with no hashing in this class.
        /// </summary>
        private const string InsertSql = "INSERT INTO Users (Username, PasswordHash, Role) VALUES (@Username, @PasswordHash, @Role);";
        /// <summary>
        /// Every column is overwritten from the user object, matched by Id; an Id with no row
        /// changes nothing and raises no error, as the affected-row count is ignored.
        /// </summary>
        private const string UpdateSql = "UPDATE Users SET Username = @Username, PasswordHash = @PasswordHash, Role = @Role WHERE Id = @Id;";
        private const string DeleteSql = "DELETE FROM Users WHERE Id = @Id;";

        public UserRepository(Func<IDbConnection> getConnection)
        {
            _getConn = getConnection ?? throw new ArgumentNullException(nameof(getConnection));
        }

        public List<User> GetAll()
        {
            const string sql = "SELECT Id, Username, PasswordHash, Role FROM Users;";
            using var conn = _getConn();
            conn.Open();
            return conn.Query<User>(sql).AsList();
        }

        public User? GetByUsername(string username)
        {
            const string sql = "SELECT Id, Username, PasswordHash, Role FROM Users WHERE Username = @Username;";
            using var conn = _getConn();
            conn.Open();
            // Username is compared with SQL equality; null when no user matches, and the first row
            // if several do.
            return conn.QueryFirstOrDefault<User>(sql, new { Username = username });
        }

        public void Insert(User user, IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? _getConn();
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    connection.Execute(InsertSql, user);
                }
            }
            else
            {
                // The caller's transaction stays open after this call; committing or rolling back
                // and closing its connection are left to the caller.
                connection.Execute(InsertSql, user, transaction);
            }
        }

        public void Update(User user, IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? _getConn();
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    connection.Execute(UpdateSql, user);
                }
            }
            else
            {
                connection.Execute(UpdateSql, user, transaction);
            }
        }

        public void Delete(int id, IDbTransaction? transaction = null)
        {
            var connection = transaction?.Connection ?? _getConn();
            if (transaction == null)
            {
                using (connection)
                {
                    connection.Open();
                    connection.Execute(DeleteSql, new { Id = id });
                }
            }
            else
            {
                connection.Execute(DeleteSql, new { Id = id }, transaction);
            }
        }
    }
}
