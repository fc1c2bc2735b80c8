using Dapper;
using Microsoft.Data.Sqlite;
using RemoteDatabaseServer;
using Snooker_Manager_POS.Logic;
using Snooker_Manager_POS.Logic.Repositories;
using Snooker_Manager_POS.Models;

namespace SnookerManagerPOS.Tests;

public class RemoteDatabaseTests
{
    private static string FreeLoopbackUrl() => $"http://127.0.0.1:{FreePort.Next()}/";

    [Fact]
    public void TerminalWorksOnTheServersDatabaseAndARolledBackTransactionLeavesNothing()
    {
        string serverDb = Path.Combine(Path.GetTempPath(), "pos-server-" + Guid.NewGuid().ToString("N") + ".db");
        string url = FreeLoopbackUrl();
        try
        {
            using var server = new DatabaseServer(url, serverDb);
            using var test = new TestServices(new RemoteDatabaseService(url));
            var services = test.Services;
            var member = services.Members.Insert(new Member { Name = "Bilal", MembershipId = "M-100" });
            services.Tables.Insert(new SnookerTable { Name = "Table 1", GameCategory = TableGameCategory.Snooker });
            var table = services.Tables.GetByName("Table 1");
            Assert.Equal("M-100", services.Members.GetById(member.Id).MembershipId);

            using (var connection = services.Database.GetConnection())
            using (var transaction = connection.BeginTransaction())
            {
                services.Members.Update(new Member { Id = member.Id, Name = "Changed", Balance = 50m }, transaction);
                services.Cashbook.Insert(new CashbookEntry { Description = "Float", Amount = 50m, FlowType = CashFlowType.In }, transaction);
                transaction.Rollback();
            }
            Assert.Equal("Bilal", services.Members.GetById(member.Id).Name);
            Assert.Empty(services.Cashbook.GetAll());

            var session = new PlayerSession { TableId = table.Id, TableName = table.Name, MemberId = member.Id, PlayerName = member.Name,
                BillingMode = TableBillingMode.PerFrame, FramesLost15Red = 2 };
            services.Sessions.Insert(session);
            Assert.True(services.CreatePaymentProcessor().FinalizeSessionPayment(session, table, 100m, "Cash",
                new PaymentDecisions { AddRemainingToCredit = true }));

            // A second terminal starting on the same server sees the first one's work.
            Assert.Equal(-200m, new MemberRepository(new RemoteDatabaseService(url).GetConnection).GetById(member.Id).Balance);

            services.Database.BackupDatabase(serverDb + ".backup");
            using var copy = new SqliteConnection("Data Source=" + serverDb + ".backup");
            Assert.Equal(100.0, copy.ExecuteScalar<double>("SELECT Amount FROM CashbookEntries;"));
        }
        finally
        {
            SqliteConnection.ClearAllPools();
            foreach (var suffix in new[] { "", "-wal", "-shm", ".backup" }) File.Delete(serverDb + suffix);
        }
    }

    [Fact]
    public void TerminalWithoutItsServerFailsToStart()
    {
        // HttpClient's exception reaches the caller (the test project does not reference System.Net.Http).
        var error = Record.Exception(() => new RemoteDatabaseService(FreeLoopbackUrl()));
        Assert.Equal("System.Net.Http.HttpRequestException", error?.GetType().FullName);
    }
}
