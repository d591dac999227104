/*
 * Runs CaptureServer once per test process on a free loopback port and gives tests a Client wired
 * to it, along with helpers for signing in, writing files and polling. The server starts lazily on
 * the first read of BaseAddress, and every later Client shares that address. Before any other code
 * in the test assembly runs, a module initializer points the XDG config and data folders at the
 * run folder, which is removed at process exit where possible.
 */
using System.Runtime.CompilerServices;
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;
using Braravik.Desktop.Storage;
using CaptureService;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;

namespace Braravik.Tests;

/// <summary>
/// The capture-service stand-in, started once on a free loopback port for the whole run (the
/// client keeps its base address in a static field), with the user's profile folders pointed at a
/// folder of this run.
/// </summary>
public static class StandIn
{
    public const string UserEmail = "user@braravik.test", UserPassword = "user-pass";
    public const string AdminEmail = "admin@braravik.test", AdminPassword = "admin-pass";

    /// <summary>
    /// One GUID-named folder per process holds the server documents, profile folders, outboxes and
    /// downloads, so separate runs never share files.
    /// </summary>
    public static readonly string RunFolder = Path.Combine(Path.GetTempPath(), "braravik-tests-" + Guid.NewGuid().ToString("N"));
    public static readonly string DocumentsFolder = Path.Combine(RunFolder, "documents");
    /// <summary>
    /// Lazy's default thread-safe mode runs Start only once, even when parallel tests read
    /// BaseAddress at the same time.
    /// </summary>
    private static readonly Lazy<Uri> Address = new(Start);

    public static Uri BaseAddress => Address.Value;

    // Settings, upload history and downloaded marks go to this run's folder, not the user's own.
    [ModuleInitializer]
    internal static void UseRunFolderAsProfile()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(RunFolder, "config")).FullName);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(RunFolder, "data")).FullName);
        // An IOException during cleanup is swallowed, so a file still held open at exit only
        // leaves the folder behind.
        AppDomain.CurrentDomain.ProcessExit += (_, _) => { try { Directory.Delete(RunFolder, true); } catch (IOException) { } };
    }

    private static Uri Start()
    {
        // Port 0 lets the OS pick a free port, and the port actually used is read back from the
        // server's address feature once it has started.
        var app = CaptureServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--documents", DocumentsFolder });
        // The call blocks because Lazy's factory is synchronous.
        app.StartAsync().GetAwaiter().GetResult();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        // Exactly one trailing slash makes relative paths such as azure-auth/login append to the
        // address instead of replacing its last segment.
        return new Uri(address.TrimEnd('/') + "/");
    }

    /// <summary>
    /// The client's services joined as App joins them, over an HttpClient on the stand-in.
    /// </summary>
    public static Client Join() => new(new HttpClient { BaseAddress = BaseAddress });

    public static async Task<Client> SignedInAsync(string email, string password)
    {
        var client = Join();
        Assert.True(await client.Auth.LoginAsync(email, password));
        return client;
    }

    public static string WriteFile(string folder, string name, string content)
    {
        Directory.CreateDirectory(folder);
        var path = Path.Combine(folder, name);
        File.WriteAllText(path, content);
        return path;
    }

    public static async Task<bool> WaitForAsync(Func<bool> condition, int seconds = 15)
    {
        // Polls every 100 ms and at most seconds × 10 times (150 polls for the default 15); the
        // final check returns the condition's own value so callers can assert on it.
        for (var waited = 0; waited < seconds * 10 && !condition(); waited++)
            await Task.Delay(100);
        return condition();
    }
}

public class Client
{
    public Client(HttpClient http)
    {
        // Tokens is set by its property initializer before this body runs, and History is created
        // first, so both exist when CloudCaptureApi receives them.
        Http = http;
        History = new UploadHistoryService();
        Api = new CloudCaptureApi(http, History, Tokens);
        Auth = new AuthService(Api);
        Templates = new TemplateService(Api, Auth);
        Picklists = new PicklistService(Api, Auth);
        Upload = new UploadService(Api, Auth);
        Documents = new DocumentService(Api, Auth);
        Downloads = new FileDownloadService(Api, Auth);
    }

    public HttpClient Http { get; }
    public InMemoryTokenStore Tokens { get; } = new();
    public InMemoryCredentialStore Credentials { get; } = new();
    public UploadHistoryService History { get; }
    public CloudCaptureApi Api { get; }
    public AuthService Auth { get; }
    public TemplateService Templates { get; }
    public PicklistService Picklists { get; }
    public UploadService Upload { get; }
    public DocumentService Documents { get; }
    public FileDownloadService Downloads { get; }
}

/// <summary>
/// Test double for the DPAPI token store.
/// </summary>
public class InMemoryTokenStore : ITokenStore
{
    /// <summary>
    /// Tests set Saved to seed stored tokens and read it to see what the client saved; ClearAsync
    /// resets it to null, and the cancellation token is ignored.
    /// </summary>
    public AuthTokens? Saved { get; set; }
    public Task SaveAsync(AuthTokens tokens, CancellationToken ct = default) { Saved = tokens; return Task.CompletedTask; }
    public Task<AuthTokens?> LoadAsync(CancellationToken ct = default) => Task.FromResult(Saved);
    public Task ClearAsync(CancellationToken ct = default) { Saved = null; return Task.CompletedTask; }
}

/// <summary>
/// Test double for the DPAPI credential store.
/// </summary>
public class InMemoryCredentialStore : ICredentialStore
{
    /// <summary>
    /// Works like the token store: Saved holds the last pair passed to SaveAsync, and tests set or
    /// read it directly.
    /// </summary>
    public (string email, string password)? Saved { get; set; }
    public Task SaveAsync(string email, string password, CancellationToken ct = default) { Saved = (email, password); return Task.CompletedTask; }
    public Task<(string email, string password)?> LoadAsync(CancellationToken ct = default) => Task.FromResult(Saved);
    public Task ClearAsync(CancellationToken ct = default) { Saved = null; return Task.CompletedTask; }
}
