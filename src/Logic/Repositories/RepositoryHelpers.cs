/*
 * Builds a table repository that shares db.GetConnection as the connection factory with its
 * session repository.
 */
using Dapper;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories;

internal static class RepositoryHelpers
{
    public static ITableRepository TablesFor(IDatabaseService db) =>
        new TableRepository(db.GetConnection, new SessionRepository(db.GetConnection));
}
