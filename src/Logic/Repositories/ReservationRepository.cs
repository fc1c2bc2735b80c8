/*
 * Stores and loads reservation rows with Dapper, on connections from a supplied factory. Reads
 * open and dispose their own connection. Insert, Update, Delete and TryTransitionStatus either do
 * the same or join a caller's transaction on its connection, so they commit together with other
 * writes. Status is stored as an integer, and TryTransitionStatus changes it only while the row
 * still holds the expected value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using Snooker_Manager_POS.Models;

namespace Snooker_Manager_POS.Logic.Repositories;

public sealed class ReservationRepository : IReservationRepository
{
    /// <summary>
    /// Shared select list, so every query maps the same columns, deposit fields included, onto
    /// Reservation.
    /// </summary>
    private const string SelectColumns = "Id, TableName, TableId, CustomerName, PhoneNumber, MemberId, ReservationTime, DurationMinutes, BookingPrice, Notes, Status, ChargeBasis, DepositPaid, DepositMethod, DepositCollectedAt, DepositOutcome";
    private readonly Func<IDbConnection> _connectionFactory;

    public ReservationRepository(Func<IDbConnection> connectionFactory)
    {
        _connectionFactory = connectionFactory ?? throw new ArgumentNullException(nameof(connectionFactory));
    }

    public List<Reservation> GetAll()
    {
        using var connection = _connectionFactory();
        connection.Open();

        return connection.Query<Reservation>(
            $"SELECT {SelectColumns} FROM Reservations;")
            .ToList();
    }

    public List<Reservation> GetUpcoming(DateTime from)
    {
        using var connection = _connectionFactory();
        connection.Open();

        // Keeps reservations at or after the given time whose status is Pending or Confirmed. The
        // enums are cast to int to match the stored values.
        return connection.Query<Reservation>(
            $"SELECT {SelectColumns} FROM Reservations WHERE ReservationTime >= @Date AND Status IN (@Pending, @Confirmed);",
            new { Date = from, Pending = (int)ReservationStatus.Pending, Confirmed = (int)ReservationStatus.Confirmed })
            .ToList();
    }

    public Reservation? GetById(int id)
    {
        using var connection = _connectionFactory();
        connection.Open();

        // QuerySingleOrDefault returns null when nothing matches and throws if more than one row
        // has this Id.
        return connection.QuerySingleOrDefault<Reservation>($"SELECT {SelectColumns} FROM Reservations WHERE Id = @Id;", new { Id = id });
    }

    public void Insert(Reservation reservation, IDbTransaction? transaction = null)
    {
        // A caller's transaction supplies an already-open connection that stays open here;
        // otherwise a new connection is opened and disposed. The generated Id is not read back
        // onto the object.
        var connection = transaction?.Connection ?? _connectionFactory();
        var ownsConnection = transaction == null;
        const string sql = "INSERT INTO Reservations (TableName, CustomerName, PhoneNumber, MemberId, ReservationTime, DurationMinutes, BookingPrice, Notes, Status, TableId, ChargeBasis, DepositPaid, DepositMethod, DepositCollectedAt, DepositOutcome) VALUES (@TableName, @CustomerName, @PhoneNumber, @MemberId, @ReservationTime, @DurationMinutes, @BookingPrice, @Notes, @Status, @TableId, @ChargeBasis, @DepositPaid, @DepositMethod, @DepositCollectedAt, @DepositOutcome);";
        if (ownsConnection)
        {
            using (connection)
            {
                connection.Open();
                connection.Execute(sql, reservation);
            }
        }
        else
        {
            connection.Execute(sql, reservation, transaction);
        }
    }

    public void Update(Reservation reservation, IDbTransaction? transaction = null)
    {
        var connection = transaction?.Connection ?? _connectionFactory();
        var ownsConnection = transaction == null;
        // Overwrites every listed column from the object, so any field left unset on it is written
        // as well.
        const string sql = "UPDATE Reservations SET TableName = @TableName, CustomerName = @CustomerName, PhoneNumber = @PhoneNumber, MemberId = @MemberId, ReservationTime = @ReservationTime, DurationMinutes = @DurationMinutes, BookingPrice = @BookingPrice, Notes = @Notes, Status = @Status, TableId = @TableId, ChargeBasis = @ChargeBasis, DepositPaid = @DepositPaid, DepositMethod = @DepositMethod, DepositCollectedAt = @DepositCollectedAt, DepositOutcome = @DepositOutcome WHERE Id = @Id;";
        if (ownsConnection)
        {
            using (connection)
            {
                connection.Open();
                connection.Execute(sql, reservation);
            }
        }
        else
        {
            connection.Execute(sql, reservation, transaction);
        }
    }

    public void Delete(int id, IDbTransaction? transaction = null)
    {
        var connection = transaction?.Connection ?? _connectionFactory();
        var ownsConnection = transaction == null;
        const string sql = "DELETE FROM Reservations WHERE Id = @Id;";
        if (ownsConnection)
        {
            using (connection)
            {
                connection.Open();
                connection.Execute(sql, new { Id = id });
            }
        }
        else
        {
            connection.Execute(sql, new { Id = id }, transaction);
        }
    }

    /// <summary>Atomically moves a reservation out of a state only if nothing else already has.</summary>
    public bool TryTransitionStatus(int id, ReservationStatus from, ReservationStatus to, IDbTransaction? transaction = null)
    {
        var connection = transaction?.Connection ?? _connectionFactory();
        var ownsConnection = transaction == null;
        // The Status = @From condition turns this into a compare-and-set. If another write already
        // moved the row, or the Id does not exist, no row matches and the method returns false.
        // For example, Pending to Confirmed succeeds once, and a second identical call returns
        // false.
        const string sql = "UPDATE Reservations SET Status = @To WHERE Id = @Id AND Status = @From;";
        var args = new { Id = id, From = (int)from, To = (int)to };

        if (ownsConnection)
        {
            using (connection)
            {
                connection.Open();
                return connection.Execute(sql, args) > 0;
            }
        }

        return connection.Execute(sql, args, transaction) > 0;
    }
}
