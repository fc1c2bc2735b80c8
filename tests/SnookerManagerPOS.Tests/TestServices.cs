using Snooker_Manager_POS.Logic;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SnookerManagerPOS.Tests;

/// <summary>
/// AppServices joined as Program.cs joins them, on a database file made for one test.
/// Messages are recorded instead of shown, so no test opens a message box.
/// </summary>
public sealed class TestServices : IDisposable
{
    public string DbPath { get; } = Path.Combine(Path.GetTempPath(), "pos-test-" + Guid.NewGuid().ToString("N") + ".db");
    public RecordingNotifications Notifications { get; } = new RecordingNotifications();
    public IAppServices Services { get; }

    public TestServices(IDatabaseService database = null)
    {
        Services = new AppServices(database ?? new DatabaseService(DbPath), Notifications, NullLogger.Instance);
        // The default is process-wide, which is why the assembly turns off test parallelization.
        AppServices.SetDefault(Services);
        Services.Configuration.MigrateSettingsIfNeeded();
        Services.Configuration.EnsureConfigDefaults();
    }

    public void Dispose()
    {
        // Open connections can keep the file locked, so they are closed before deleting.
        DatabaseService.CloseAllConnections();
        // The side files may not exist, and a failed delete is ignored.
        foreach (var suffix in new[] { "", "-wal", "-shm" })
            try { File.Delete(DbPath + suffix); } catch { }
    }
}

public sealed class RecordingNotifications : INotificationService
{
    public List<(string Message, string Title, NotificationType Type)> Shown { get; } = new();

    public void ShowMessage(string message, string title, NotificationType type) => Shown.Add((message, title, type));
}

public static class FreePort
{
    public static int Next()
    {
        // Port 0 lets the system pick a free port. It is released on Stop, so another process
        // could take it before use.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
