/*
 * Reads and writes member rows through Dapper, on connections from a supplied factory, and also
 * records and lists balance transactions. Most methods open their own connection and dispose it.
 * Update and InsertTransaction can instead reuse the connection of a caller's transaction, so
 * several writes commit or roll back together. Archive keeps the row but hides it from the name
 * and membership-ID lookups, while Delete removes it. HasHistory reports whether any transaction
 * or bill rows still reference the member.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories;

public sealed class MemberRepository : IMemberRepository
{
    /// <summary>
    /// Shared select list, so every member query maps the same columns onto Member, including
    /// IsArchived.
    /// </summary>
    private const string Columns = "Id, Name, MembershipId, PhoneNumber, Balance, AdvancedFrames6Red, AdvancedFrames10Red, AdvancedFrames15Red, IsArchived";
    private readonly Func<IDbConnection> _connectionFactory;

    public MemberRepository(Func<IDbConnection> connectionFactory)
    {
        _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
    }

    /// <summary>
    /// No IsArchived filter is applied, so archived members are returned too;
    /// GenerateNextMembershipId builds on this list.
    /// </summary>
    public List<Member> GetAll()
    {
        using var connection = _connectionFactory();
        connection.Open();

        return connection.Query<Member>($"SELECT {Columns} FROM Members;").ToList();
    }

    /// <summary>
    /// Unlike the name and membership-ID lookups, this also finds archived members; it returns null
    /// when no row has the id.
    /// </summary>
    public Member? GetById(int id)
    {
        using var connection = _connectionFactory();
        connection.Open();

        return connection.QueryFirstOrDefault<Member>($"SELECT {Columns} FROM Members WHERE Id = @Id;", new { Id = id });
    }

    public Member? GetByName(string name)
    {
        using var connection = _connectionFactory();
        connection.Open();

        return connection.QueryFirstOrDefault<Member>($"SELECT {Columns} FROM Members WHERE Name = @Name AND IsArchived = 0;", new { Name = name });
    }

    public Member? GetByMembershipId(string membershipId)
    {
        using var connection = _connectionFactory();
        connection.Open();

        return connection.QueryFirstOrDefault<Member>($"SELECT {Columns} FROM Members WHERE MembershipId = @MembershipId AND IsArchived = 0;", new { MembershipId = membershipId });
    }

    public Member Insert(Member member)
    {
        if (member == null) throw new ArgumentNullException(nameof(member));

        using var connection = _connectionFactory();
        connection.Open();

        // Ensure new members are active by default
        const string sql = @"
                INSERT INTO Members (Name, MembershipId, PhoneNumber, Balance, AdvancedFrames6Red, AdvancedFrames10Red, AdvancedFrames15Red, IsArchived)
                VALUES (@Name, @MembershipId, @PhoneNumber, @Balance, @AdvancedFrames6Red, @AdvancedFrames10Red, @AdvancedFrames15Red, 0);
                SELECT last_insert_rowid();
            ";

        // ExecuteScalar returns the first column of the first row, which comes from the SELECT
        // because the INSERT yields no rows. SQLite's last_insert_rowid gives the new Id, which is
        // narrowed to int and written back onto the passed object.
        var id = connection.ExecuteScalar<long>(sql, member);
        member.Id = (int)id;
        return member;
    }

    public void Update(Member member, IDbTransaction? transaction = null)
    {
        if (member == null) throw new ArgumentNullException(nameof(member));

        // With a transaction, the caller owns its connection, which must already be open and is
        // not disposed here. Without one, a fresh connection is opened and then disposed after the
        // write.
        var connection = transaction?.Connection ?? _connectionFactory();
        var ownsConnection = transaction == null;

        // IsArchived is not in the SET list, so Update cannot archive or restore a member.
        const string sql = @"
                UPDATE Members
                SET Name = @Name, MembershipId = @MembershipId, PhoneNumber = @PhoneNumber, Balance = @Balance,
                    AdvancedFrames6Red = @AdvancedFrames6Red, AdvancedFrames10Red = @AdvancedFrames10Red, AdvancedFrames15Red = @AdvancedFrames15Red
                WHERE Id = @Id;
            ";

        if (ownsConnection)
        {
            using (connection)
            {
                connection.Open();
                connection.Execute(sql, member);
            }
        }
        else
        {
            connection.Execute(sql, member, transaction);
        }
    }

    public void Archive(int id)
    {
        using var connection = _connectionFactory();
        connection.Open();

        // Appends '_Archived_' and a fourteen-digit UTC timestamp from SQLite's strftime to both
        // Name and MembershipId. For example, 'M-004' becomes 'M-004_Archived_' followed by the
        // digits, which frees the original values for active members.
        var sql = "UPDATE Members SET IsArchived = 1, Name = Name || '_Archived_' || strftime('%Y%m%d%H%M%S', 'now'), MembershipId = MembershipId || '_Archived_' || strftime('%Y%m%d%H%M%S', 'now') WHERE Id = @Id;";
        connection.Execute(sql, new { Id = id });
    }

    public void Delete(int id)
    {
        using var connection = _connectionFactory();
        connection.Open();

        // Hard delete
        connection.Execute("DELETE FROM Members WHERE Id = @Id;", new { Id = id });
    }

    public bool HasHistory(int memberId)
    {
        using var connection = _connectionFactory();
        connection.Open();

        // Three separate counts run on one connection, and the member has history if any of the
        // tables references it.
        var transactions = connection.ExecuteScalar<int>("SELECT COUNT(1) FROM Transactions WHERE MemberId = @MemberId;", new { MemberId = memberId });
        var bills = connection.ExecuteScalar<int>("SELECT COUNT(1) FROM PlayerBills WHERE MemberId = @MemberId;", new { MemberId = memberId });
        var billDetails = connection.ExecuteScalar<int>("SELECT COUNT(1) FROM PlayerBillDetails WHERE MemberId = @MemberId;", new { MemberId = memberId });

        return transactions > 0 || bills > 0 || billDetails > 0;
    }

    public string GenerateNextMembershipId()
    {
        var allMembers = GetAll();
        // Only IDs starting with 'M-' count, and the tail after those two characters is parsed.
        // Archived IDs carry a suffix, so they fail to parse and are ignored.
        var existingIds = allMembers.Select(m => m.MembershipId).Where(id => id != null && id.StartsWith("M-")).ToList();
        var maxNumeric = 0;
        
        foreach (var id in existingIds)
        {
            if (int.TryParse(id.Substring(2), out var num) && num > maxNumeric)
            {
                maxNumeric = num;
            }
        }
        
        // D3 pads to at least three digits. 'M-007' and 'M-012' give 'M-013', no IDs give 'M-001',
        // and a maximum of 999 gives 'M-1000'.
        return $"M-{(maxNumeric + 1):D3}";
    }

    public void InsertTransaction(Snooker_Manager_POS.Models.Transaction transaction, IDbTransaction? dbTransaction = null)
    {
        var connection = dbTransaction?.Connection ?? _connectionFactory();
        var ownsConnection = dbTransaction == null;

        // @Type and @Date bind to the model's Type and Date properties, but the columns are
        // TransactionType and Timestamp; the reads below alias them back.
        const string sql = "INSERT INTO Transactions (MemberId, Amount, TransactionType, Timestamp, Description) VALUES (@MemberId, @Amount, @Type, @Date, @Description);";

        if (ownsConnection)
        {
            using (connection)
            {
                connection.Open();
                connection.Execute(sql, transaction);
            }
        }
        else
        {
            connection.Execute(sql, transaction, dbTransaction);
        }
    }

    public List<Snooker_Manager_POS.Models.Transaction> GetAllTransactions()
    {
        using var connection = _connectionFactory();
        connection.Open();

        return connection.Query<Snooker_Manager_POS.Models.Transaction>("SELECT Id, MemberId, Amount, TransactionType as Type, Timestamp as Date, Description FROM Transactions;").ToList();
    }

    public List<Snooker_Manager_POS.Models.Transaction> GetAllTransactionsByDateRange(DateTime startDate, DateTime endDate)
    {
        using var connection = _connectionFactory();
        connection.Open();

        // Both bounds are inclusive, so a row stamped exactly at endDate is returned.
        const string sql = "SELECT Id, MemberId, Amount, TransactionType as Type, Timestamp as Date, Description FROM Transactions WHERE Timestamp >= @StartDate AND Timestamp <= @EndDate;";

        return connection.Query<Snooker_Manager_POS.Models.Transaction>(sql, new { StartDate = startDate, EndDate = endDate }).ToList();
    }
}
