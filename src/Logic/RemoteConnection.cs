using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// One SqliteConnection on the server, open there from Open to Close/Dispose, so PRAGMAs,
/// last_insert_rowid() and a transaction carry over. Open when open does nothing; Dispose closes.
/// </summary>
public sealed class RemoteConnection : DbConnection
{
    private readonly RemoteDatabaseService _service;

    internal RemoteConnection(RemoteDatabaseService service) => _service = service;

    internal string? Id { get; private set; } // the server's id for this connection; null while closed

    public override string ConnectionString { get; set; } = "";
    public override string Database => "main";
    public override string DataSource => _service.ServerUrl;
    public override string ServerVersion => "";
    public override ConnectionState State => Id == null ? ConnectionState.Closed : ConnectionState.Open;

    /// <summary>
    /// A second Open keeps the server connection it already has instead of opening another. The id
    /// from the reply names that connection in every later request.
    /// </summary>
    public override void Open() => Id ??= (string)Post("/open", new { })["id"]!;

    public override void Close()
    {
        // Id is cleared before the request. If /close throws, the connection still counts as
        // closed here, and a later Close or Dispose posts nothing.
        var id = Id;
        Id = null;
        if (id != null) Post("/close", new { id });
    }

    public override void ChangeDatabase(string databaseName) => throw new NotSupportedException();
    protected override DbCommand CreateDbCommand() => new RemoteCommand { Connection = this };

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
        // Begin is posted first, so a refusal throws before any RemoteTransaction exists that
        // could roll back on Dispose.
        Post("/begin", new { id = Id, level = isolationLevel });
        return new RemoteTransaction(this, isolationLevel);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) Close();
        base.Dispose(disposing);
    }

    internal JObject Post(string path, object body) => _service.Post(path, body);
}

/// <summary>The transaction open on the server's connection; disposed uncommitted, it rolls back.</summary>
public sealed class RemoteTransaction : DbTransaction
{
    private RemoteConnection? _connection;

    internal RemoteTransaction(RemoteConnection connection, IsolationLevel isolationLevel)
    {
        _connection = connection;
        IsolationLevel = isolationLevel;
    }

    public override IsolationLevel IsolationLevel { get; }
    protected override DbConnection? DbConnection => _connection;
    public override void Commit() => Complete("/commit");
    public override void Rollback() => Complete("/rollback");

    protected override void Dispose(bool disposing)
    {
        // _connection is null after Commit or Rollback, so disposing a finished transaction posts
        // nothing. With the connection closed, there is no Id left to roll back on.
        if (disposing && _connection?.State == ConnectionState.Open) Rollback();
        base.Dispose(disposing);
    }

    // As with SqliteTransaction, a finished transaction has no connection.
    private void Complete(string path)
    {
        var connection = _connection ?? throw new InvalidOperationException("This SqliteTransaction has completed; it is no longer usable.");
        // Cleared before posting, so a failed commit still leaves the transaction finished. A
        // later Dispose then sends no /rollback.
        _connection = null;
        connection.Post(path, new { id = connection.Id });
    }
}

/// <summary>Sends its SQL and SqliteParameters to the server and gets every result set back at once.</summary>
public sealed class RemoteCommand : DbCommand
{
    /// <summary>
    /// This collection's Add takes only SqliteParameter, so the Cast when executing cannot meet
    /// another type.
    /// </summary>
    private readonly SqliteParameterCollection _parameters = new SqliteCommand().Parameters;

    public override string CommandText { get; set; } = "";
    public override int CommandTimeout { get; set; } = 30;
    public override CommandType CommandType { get; set; } = CommandType.Text;
    public override bool DesignTimeVisible { get; set; }
    public override UpdateRowSource UpdatedRowSource { get; set; }
    protected override DbConnection? DbConnection { get; set; }
    protected override DbParameterCollection DbParameterCollection => _parameters;
    protected override DbTransaction? DbTransaction { get; set; }
    public override void Cancel() { }
    public override void Prepare() { }
    protected override DbParameter CreateDbParameter() => new SqliteParameter();

    public override int ExecuteNonQuery()
    {
        using var reader = ExecuteReader();
        // The reader already holds every result set, so RecordsAffected is final once it exists.
        return reader.RecordsAffected;
    }

    public override object? ExecuteScalar()
    {
        using var reader = ExecuteReader();
        // No row gives null. A NULL in the first column gives DBNull.
        return reader.Read() ? reader.GetValue(0) : null;
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
        var connection = (RemoteConnection)Connection!;
        // Id is read while the body is built, so a closed connection throws before anything is
        // sent. Only whether a transaction is set travels, not which one. Parameter values go
        // through Encode: an enum as its underlying number, a double as G17 and a float as G9, so
        // they parse back to the same bits.
        var reply = connection.Post("/execute", new
        {
            id = connection.Id ?? throw new InvalidOperationException("ExecuteReader can only be called when the connection is open."),
            sql = CommandText,
            inTransaction = Transaction != null,
            parameters = _parameters.Cast<SqliteParameter>().Select(p => new { name = p.ParameterName, dbType = p.DbType, value = Encode(p.Value) })
        });
        // Only with CloseConnection does closing the reader also close the connection.
        return new RemoteDataReader(reply, behavior.HasFlag(CommandBehavior.CloseConnection) ? connection : null);
    }

    /// <summary>[type name, invariant text], from which the server rebuilds the same .NET value.</summary>
    private static string[]? Encode(object? value) => value switch
    {
        null => null,
        Enum e => Encode(Convert.ChangeType(e, e.GetTypeCode(), CultureInfo.InvariantCulture)),
        byte[] bytes => new[] { "Byte[]", Convert.ToBase64String(bytes) },
        DateTime d => new[] { "DateTime", d.ToString("o", CultureInfo.InvariantCulture) },
        DateTimeOffset d => new[] { "DateTimeOffset", d.ToString("o", CultureInfo.InvariantCulture) },
        double d => new[] { "Double", d.ToString("G17", CultureInfo.InvariantCulture) },
        float f => new[] { "Single", f.ToString("G9", CultureInfo.InvariantCulture) },
        _ => new[] { value.GetType().Name, Convert.ToString(value, CultureInfo.InvariantCulture) }
    };
}

/// <summary>
/// The result sets the server read. Values are what SqliteDataReader.GetValue gives (long, double,
/// string, byte[], DBNull); field types and typed getters follow SqliteDataReader.
/// </summary>
public sealed class RemoteDataReader : DbDataReader
{
    // Rows come as [type name, invariant text]; Types are the declared types, null where none.
    private sealed class ResultSet
    {
        public string[] Names = new string[0];
        public string?[] Types = new string?[0];
        public List<object[]> Values = new List<object[]>();
        /// <summary>
        /// Json.NET fills this write-only property from the reply's "rows", matching names without
        /// case. Each cell is decoded once, here.
        /// </summary>
        public List<string[][]> Rows { set => Values = value.Select(row => row.Select(Decode).ToArray()).ToList(); }
    }

    private readonly List<ResultSet> _results;
    private readonly RemoteConnection? _closeWith;
    /// <summary>
    /// _row -1 means before the first Read.
    /// </summary>
    private int _result, _row = -1;
    private Type?[] _typeCache;
    private bool _closed;

    internal RemoteDataReader(JObject reply, RemoteConnection? closeWith)
    {
        _results = reply["results"]!.ToObject<List<ResultSet>>()!;
        RecordsAffected = (int)reply["affected"]!;
        _closeWith = closeWith;
        // The cache is sized per result set, and NextResult makes a new one.
        _typeCache = new Type?[FieldCount];
    }

    private ResultSet? Current => _result < _results.Count ? _results[_result] : null;

    public override int Depth => 0;
    public override int FieldCount => Current?.Names.Length ?? 0;
    public override bool HasRows => Current?.Values.Count > 0;
    public override bool IsClosed => _closed;
    public override int RecordsAffected { get; }
    public override object this[int ordinal] => GetValue(ordinal);
    public override object this[string name] => GetValue(GetOrdinal(name));
    /// <summary>
    /// After Read returns false, _row stays past the end, so GetValue throws until NextResult.
    /// </summary>
    public override bool Read() => Current != null && ++_row < Current.Values.Count;

    public override bool NextResult()
    {
        // Past the last set, _result still moves on and Current turns null: FieldCount 0, and Read
        // false.
        if (++_result >= _results.Count) return false;
        _row = -1;
        _typeCache = new Type?[FieldCount];
        return true;
    }

    public override void Close()
    {
        _closed = true;
        _closeWith?.Close();
    }

    public override string GetName(int ordinal) => Current!.Names[ordinal];
    /// <summary>
    /// Names match without case, and with duplicate names the first one wins.
    /// </summary>
    public override int GetOrdinal(string name) =>
        Array.FindIndex(Current!.Names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) is var i and >= 0 ? i : throw new IndexOutOfRangeException(name);
    public override string GetDataTypeName(int ordinal) =>
        Current!.Types[ordinal] ?? Peek(ordinal) switch { long => "INTEGER", double => "REAL", string => "TEXT", _ => "BLOB" };
    /// <summary>
    /// Before the first Read or after the last, this throws rather than giving a row.
    /// </summary>
    public override object GetValue(int ordinal) => _row >= 0 && _row < Current!.Values.Count
        ? Current.Values[_row][ordinal] : throw new InvalidOperationException("No data exists for the row/column.");
    public override bool IsDBNull(int ordinal) => GetValue(ordinal) is DBNull;
    public override IEnumerator GetEnumerator() => new DbEnumerator(this);
    public override DataTable GetSchemaTable() => throw new NotSupportedException();

    public override int GetValues(object[] values)
    {
        // A shorter array gets only as many values as it holds.
        int count = Math.Min(values.Length, FieldCount);
        for (int i = 0; i < count; i++) values[i] = GetValue(i);
        return count;
    }

    /// <summary>The type of Peek's value; for a NULL, the column's last type given, else its declared affinity.</summary>
    public override Type GetFieldType(int ordinal)
    {
        var value = Peek(ordinal);
        // The cache lets a later NULL in the column report the type last seen there.
        if (value is not DBNull) return _typeCache[ordinal] = value.GetType();
        var declared = GetDataTypeName(ordinal).ToUpperInvariant();
        // INT is tested first, so "BIGINT" gives long, "VARCHAR(20)" string and "FLOAT" double. A
        // NULL with no declared type reads as "BLOB" and so gives byte[].
        return _typeCache[ordinal] ?? (declared.Contains("INT") ? typeof(long)
            : declared.Contains("CHAR") || declared.Contains("CLOB") || declared.Contains("TEXT") ? typeof(string)
            : declared.Contains("BLOB") ? typeof(byte[])
            : declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB") ? typeof(double)
            : typeof(string));
    }

    // The typed getters convert as SqliteDataReader does.
    public override bool GetBoolean(int ordinal) => GetInt64(ordinal) != 0;
    /// <summary>
    /// checked casts throw OverflowException, e.g. GetByte on 300.
    /// </summary>
    public override byte GetByte(int ordinal) => checked((byte)GetInt64(ordinal));
    public override short GetInt16(int ordinal) => checked((short)GetInt64(ordinal));
    public override int GetInt32(int ordinal) => checked((int)GetInt64(ordinal));
    // Text gives the number at its start, and out-of-range numbers saturate, as in SQLite.
    public override long GetInt64(int ordinal) => NotNull(ordinal) switch
    {
        long l => l,
        double d => d <= long.MinValue ? long.MinValue : d >= long.MaxValue ? long.MaxValue : (long)d,
        _ => Regex.Match(GetString(ordinal), @"^\s*[+-]?\d+").Value is var digits && digits.Length == 0 ? 0
            : long.TryParse(digits, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n) ? n : digits.Contains('-') ? long.MinValue : long.MaxValue
    };
    /// <summary>
    /// Text gives its leading number, e.g. " 12.5kg" gives 12.5. Text with none, such as "abc",
    /// matches nothing, fails to parse and gives 0.
    /// </summary>
    public override double GetDouble(int ordinal) => NotNull(ordinal) is long or double ? Convert.ToDouble(GetValue(ordinal))
        : double.TryParse(Regex.Match(GetString(ordinal), @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?").Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
    public override float GetFloat(int ordinal) => (float)GetDouble(ordinal);
    /// <summary>
    /// A REAL comes through GetString's text, e.g. 1e20 as "1.0e+20", which AllowExponent accepts.
    /// Non-numeric text throws FormatException.
    /// </summary>
    public override decimal GetDecimal(int ordinal) => decimal.Parse(GetString(ordinal), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture);
    /// <summary>
    /// One-character text gives that character. Anything else goes through GetInt64, e.g. 65 gives
    /// 'A'.
    /// </summary>
    public override char GetChar(int ordinal) => NotNull(ordinal) is string { Length: 1 } s ? s[0] : checked((char)GetInt64(ordinal));
    /// <summary>
    /// A 16-byte blob builds the Guid from its bytes. Anything else must parse as Guid text.
    /// </summary>
    public override Guid GetGuid(int ordinal) => NotNull(ordinal) is byte[] { Length: 16 } b ? new Guid(b) : new Guid(GetString(ordinal));
    public override long GetBytes(int ordinal, long dataOffset, byte[]? buffer, int bufferOffset, int length) => throw new NotSupportedException();
    public override long GetChars(int ordinal, long dataOffset, char[]? buffer, int bufferOffset, int length) => throw new NotSupportedException();

    // A number is a Julian day, to the millisecond; day 1721425.5 begins 0001-01-01.
    public override DateTime GetDateTime(int ordinal) => NotNull(ordinal) is long or double
        ? new DateTime(((long)(GetDouble(ordinal) * 86400000 + 0.5) - 148731163200000L) * TimeSpan.TicksPerMillisecond)
        : DateTime.Parse(GetString(ordinal), CultureInfo.InvariantCulture);

    /// <summary>As SQLite turns a value into text: a REAL as "%!.15g" ("1.0", "1.0e+20"), a BLOB as UTF-8.</summary>
    public override string GetString(int ordinal)
    {
        var value = NotNull(ordinal);
        if (value is byte[] b) return Encoding.UTF8.GetString(b);
        if (value is not double d) return Convert.ToString(value, CultureInfo.InvariantCulture);
        // G15 gives "1" for 1.0 and "1E+20" for 1e20, which become "1.0" and "1.0e+20". 0.5 stays
        // "0.5".
        var parts = d.ToString("G15", CultureInfo.InvariantCulture).Split('E');
        var mantissa = parts[0].Contains('.') ? parts[0] : parts[0] + ".0";
        return parts.Length == 1 ? mantissa : mantissa + "e" + parts[1];
    }

    // The current row's value; before Read, the first row's, as SqliteDataReader steps ahead.
    private object Peek(int ordinal)
    {
        var rows = Current!.Values;
        // The row index is clamped: before Read it reads row 0, after the end the last row. An
        // empty set gives DBNull.
        return rows.Count > 0 ? rows[Math.Min(Math.Max(_row, 0), rows.Count - 1)][ordinal] : DBNull.Value;
    }

    private object NotNull(int ordinal) => GetValue(ordinal) is var value and not DBNull ? value
        : throw new InvalidOperationException($"The data is NULL at ordinal {ordinal}. This method can't be called on NULL values. Check using IsDBNull before calling.");

    /// <summary>
    /// Other type names, such as String, keep the text as it came.
    /// </summary>
    private static object Decode(string[] cell) => cell[0] switch
    {
        "DBNull" => DBNull.Value,
        "Byte[]" => Convert.FromBase64String(cell[1]),
        "Int64" => long.Parse(cell[1], CultureInfo.InvariantCulture),
        "Double" => double.Parse(cell[1], CultureInfo.InvariantCulture),
        _ => cell[1]
    };
}
