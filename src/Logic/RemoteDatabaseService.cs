using System.Data;
using System.Net;
using System.Net.Http;
using System.Text;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Snooker_Manager_POS.Logic;

/// <summary>
/// Terminal mode: the database is on the central server at ServerUrl. Every inherited member runs
/// its own SQL there through a <see cref="RemoteConnection"/>, and the constructor makes or
/// migrates the schema there. An unreachable server throws HttpClient's exception.
/// </summary>
public class RemoteDatabaseService : DatabaseService
{
    private static readonly HttpClient Http = new HttpClient();

    // Dates stay text, so SQL and values reach SQLite exactly as they were written.
    private static readonly JsonSerializerSettings Json = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

    public string ServerUrl { get; }

    public RemoteDatabaseService(string serverUrl)
    {
        ServerUrl = serverUrl;
        InitializeDatabase();
    }

    public override IDbConnection GetConnection()
    {
        var connection = new RemoteConnection(this);
        connection.Open();

        // The same connection PRAGMAs as a local connection gets.
        using var command = connection.CreateCommand();
        command.CommandText = "PRAGMA busy_timeout = 5000; PRAGMA synchronous = FULL; PRAGMA foreign_keys = ON;";
        command.ExecuteNonQuery();

        return connection;
    }

    /// <summary>
    /// The server takes a consistent copy of its database, written here at destinationPath.
    /// </summary>
    public override void BackupDatabase(string destinationPath) =>
        File.WriteAllBytes(destinationPath, Convert.FromBase64String((string)Post("/backup", new { })["data"]!));

    /// <summary>
    /// Sends one request and waits for the reply off the calling thread, so a UI thread cannot
    /// deadlock. A SQL error on the server is thrown as the SqliteException it was there.
    /// </summary>
    internal JObject Post(string path, object body) => Task.Run(async () =>
    {
        var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        using var response = await Http.PostAsync(ServerUrl.TrimEnd('/') + path, content).ConfigureAwait(false);
        var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        if (response.StatusCode != HttpStatusCode.InternalServerError) response.EnsureSuccessStatusCode();
        var reply = JsonConvert.DeserializeObject<JObject>(text, Json)!;
        if (reply["error"] is JToken error)
            throw reply["code"] is JToken code
                ? new SqliteException((string)error!, (int)code, (int)reply["extendedCode"]!)
                : new InvalidOperationException((string)error);
        return reply;
    }).GetAwaiter().GetResult();
}
