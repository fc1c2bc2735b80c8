// A stand-in for the central server of terminal mode. The real server is another program; this
// one runs the terminals' SQL on one SQLite file with Microsoft.Data.Sqlite, on loopback only.
// Usage: mono RemoteDatabaseServer.exe http://localhost:5000/ path/to/server.db
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.Net;
using System.Text;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RemoteDatabaseServer;

/// <summary>
/// Answers JSON POSTs: /open gives a connection id; /execute, /begin, /commit, /rollback and /close
/// work on that connection, which stays open with its transaction between requests; /backup sends
/// a copy of the database. A failure answers 500 with the error, and SQLite's codes if it raised it.
/// </summary>
public sealed class DatabaseServer : IDisposable
{
    private sealed class Client
    {
        public SqliteConnection Connection;
        public SqliteTransaction? Transaction;
    }

    private static readonly JsonSerializerSettings Json = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
    private readonly ConcurrentDictionary<string, Client> _clients = new ConcurrentDictionary<string, Client>();
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _connectionString;
    private volatile bool _stopped;

    public DatabaseServer(string prefix, string databasePath)
    {
        if (!new Uri(prefix).IsLoopback) throw new ArgumentException("Only a loopback address is allowed: " + prefix);
        _connectionString = $"Data Source={Path.GetFullPath(databasePath)};Mode=ReadWriteCreate;";
        _listener.Prefixes.Add(prefix.TrimEnd('/') + "/");
        _listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public static void Main(string[] args)
    {
        using var server = new DatabaseServer(args[0], args[1]);
        Console.WriteLine($"Serving {args[1]} at {args[0]}");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Dispose()
    {
        _stopped = true;
        _listener.Close();
        foreach (var client in _clients.Values) client.Connection.Dispose();
    }

    private void Listen()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = _listener.GetContext(); }
            catch when (_stopped) { return; }
            ThreadPool.QueueUserWorkItem(_ => Handle(context));
        }
    }

    private void Handle(HttpListenerContext context)
    {
        object reply = new { };
        context.Response.StatusCode = 500;
        try
        {
            using var body = new StreamReader(context.Request.InputStream, Encoding.UTF8);
            var request = JsonConvert.DeserializeObject<JObject>(body.ReadToEnd(), Json);
            var id = (string)request["id"];
            switch (context.Request.Url.AbsolutePath)
            {
                case "/open":
                    var connection = new SqliteConnection(_connectionString);
                    connection.Open();
                    id = Guid.NewGuid().ToString("N");
                    _clients[id] = new Client { Connection = connection };
                    reply = new { id };
                    break;
                case "/close": // disposing the connection rolls back a transaction still open on it
                    if (_clients.TryRemove(id, out var closed)) closed.Connection.Dispose();
                    break;
                case "/execute": reply = Execute(_clients[id], request); break;
                case "/begin": _clients[id].Transaction = _clients[id].Connection.BeginTransaction((IsolationLevel)(int)request["level"]); break;
                case "/commit": End(_clients[id]).Commit(); break;
                case "/rollback": End(_clients[id]).Rollback(); break;
                case "/backup": reply = Backup(); break;
                default: throw new InvalidOperationException("No such request: " + context.Request.Url.AbsolutePath);
            }
            context.Response.StatusCode = 200;
        }
        catch (SqliteException ex) { reply = new { error = ex.Message, code = ex.SqliteErrorCode, extendedCode = ex.SqliteExtendedErrorCode }; }
        catch (Exception ex) { reply = new { error = ex.Message }; }

        var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length; // Mono sends a chunked reply far slower
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private static SqliteTransaction End(Client client)
    {
        var transaction = client.Transaction ?? throw new InvalidOperationException("No transaction is open on this connection.");
        client.Transaction = null;
        return transaction;
    }

    /// <summary>Each result set's names, declared types and rows as GetValue gives them; then records affected.</summary>
    private static object Execute(Client client, JObject request)
    {
        using var command = client.Connection.CreateCommand();
        command.CommandText = (string)request["sql"];
        if ((bool)request["inTransaction"]) command.Transaction = client.Transaction;
        foreach (var p in request["parameters"])
            command.Parameters.Add(new SqliteParameter { ParameterName = (string)p["name"], DbType = (DbType)(int)p["dbType"], Value = Decode(p["value"]) });

        var results = new List<object>();
        using var reader = command.ExecuteReader();
        do
        {
            if (reader.FieldCount == 0) continue;
            var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
            var types = new string?[reader.FieldCount];
            if (!reader.HasRows) for (int i = 0; i < types.Length; i++) types[i] = Declared(reader.GetDataTypeName(i), DBNull.Value);
            var rows = new List<string[][]>();
            while (reader.Read())
                rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i =>
                {
                    var value = reader.GetValue(i);
                    types[i] ??= Declared(reader.GetDataTypeName(i), value);
                    return value switch
                    {
                        byte[] bytes => new[] { "Byte[]", Convert.ToBase64String(bytes) },
                        double d => new[] { "Double", d.ToString("G17", CultureInfo.InvariantCulture) },
                        _ => new[] { value.GetType().Name, Convert.ToString(value, CultureInfo.InvariantCulture) }
                    };
                }).ToArray());
            results.Add(new { names, types, rows });
        } while (reader.NextResult());
        return new { results, affected = reader.RecordsAffected };
    }

    // GetDataTypeName gives the declared type, else the value's type (BLOB for NULL).
    private static string? Declared(string name, object value) =>
        name == value switch { long => "INTEGER", double => "REAL", string => "TEXT", _ => "BLOB" } ? null : name;

    /// <summary>Rebuilds a parameter's .NET value from [type name, invariant text].</summary>
    private static object? Decode(JToken value) => value.Type == JTokenType.Null ? null : (string)value[0] switch
    {
        "DBNull" => DBNull.Value,
        "Byte[]" => Convert.FromBase64String((string)value[1]),
        "DateTime" => DateTime.Parse((string)value[1], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind),
        "DateTimeOffset" => DateTimeOffset.Parse((string)value[1], CultureInfo.InvariantCulture),
        "TimeSpan" => TimeSpan.Parse((string)value[1], CultureInfo.InvariantCulture),
        "Guid" => Guid.Parse((string)value[1]),
        var type => Convert.ChangeType((string)value[1], Type.GetType("System." + type, throwOnError: true), CultureInfo.InvariantCulture)
    };

    /// <summary>VACUUM INTO a temporary file takes a consistent copy, sent as base64.</summary>
    private object Backup()
    {
        var path = Path.Combine(Path.GetTempPath(), "pos-backup-" + Guid.NewGuid().ToString("N") + ".db");
        using (var connection = new SqliteConnection(_connectionString))
        using (var command = new SqliteCommand("VACUUM INTO @path;", connection) { Parameters = { new SqliteParameter("@path", path) } })
        {
            connection.Open();
            command.ExecuteNonQuery();
        }
        try { return new { data = Convert.ToBase64String(File.ReadAllBytes(path)) }; }
        finally { File.Delete(path); }
    }
}
