// Stands in for the capture service and its Microsoft sign-in: password and session sign-in with
// JWTs, templates, picklists, uploads kept on disk, and the document list and downloads.
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.IO.Compression;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.IdentityModel.Tokens;

namespace CaptureService;

public record StandInUser(string Email, string Password, string Name, string Role);
public record StandInQuestion(string TagName, string Question, string? DefaultValue, string? PicklistId);
public record StandInTemplate(string Id, string Name, List<StandInQuestion> WorkflowQuestions);
public record StandInData(List<StandInUser> Users, string MicrosoftAccount, List<StandInTemplate> Templates,
    Dictionary<string, List<string>> Picklists);

public record LoginRequest(string Email, string Password);
public record TokenPair(string AccessToken, string RefreshToken);
public record MetadataRequest(string Guid, string WorkflowId, string FileName, Dictionary<string, string>? Metadata);
public record DocumentRow(string FileName, string UserLevel, string UserName, string TemplateName, DateTime DateTime);
public record StoredDocument(string FileName, string UserLevel, string UserName, string TemplateName, DateTime DateTime,
    string WorkflowId, Dictionary<string, string> Metadata);

public static class CaptureServer
{
    private const string RoleClaim = "http://schemas.microsoft.com/ws/2008/06/identity/claims/role";
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Builds the server. Configuration: --urls where it listens, --documents the folder that keeps
    /// the uploaded documents (a temp folder when not given).
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var data = JsonSerializer.Deserialize<StandInData>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), Json)!;
        var documentsFolder = Path.GetFullPath(app.Configuration["documents"]
            ?? Path.Combine(Path.GetTempPath(), "braravik-capture-service"));
        Directory.CreateDirectory(documentsFolder);

        var signingKey = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
        var accessTokens = new ConcurrentDictionary<string, StandInUser>();
        var refreshTokens = new ConcurrentDictionary<string, (string AccessToken, StandInUser User)>();
        var sessions = new ConcurrentDictionary<string, StandInUser>();
        var pendingMetadata = new ConcurrentDictionary<string, (StandInUser User, MetadataRequest Request)>();

        string BaseAddress(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}/";

        TokenPair Issue(StandInUser user)
        {
            var jwt = new JwtSecurityToken(
                issuer: "capture-service-stand-in",
                claims: new[] { new Claim("jti", Guid.NewGuid().ToString("N")), new Claim("name", user.Email), new Claim(RoleClaim, user.Role) },
                expires: DateTime.UtcNow.AddMinutes(15),
                signingCredentials: new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256));
            var pair = new TokenPair(new JwtSecurityTokenHandler().WriteToken(jwt), Convert.ToHexString(RandomNumberGenerator.GetBytes(32)));
            accessTokens[pair.AccessToken] = user;
            refreshTokens[pair.RefreshToken] = (pair.AccessToken, user);
            return pair;
        }

        // The caller named by a bearer token this server issued and that has not expired.
        StandInUser? Caller(HttpContext ctx)
        {
            var header = ctx.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer ", StringComparison.Ordinal)) return null;
            var token = header["Bearer ".Length..].Trim();
            if (!accessTokens.TryGetValue(token, out var user)) return null;
            return new JwtSecurityTokenHandler().ReadJwtToken(token).ValidTo > DateTime.UtcNow ? user : null;
        }

        IEnumerable<(string Folder, StoredDocument Document)> Documents() =>
            Directory.EnumerateFiles(documentsFolder, "meta.json", SearchOption.AllDirectories)
                .Select(path => (Path.GetDirectoryName(path)!, JsonSerializer.Deserialize<StoredDocument>(File.ReadAllText(path), Json)!));

        // An admin sees every user's documents; a user only their own.
        IEnumerable<(string Folder, StoredDocument Document)> Visible(StandInUser caller, bool allUsers) =>
            Documents().Where(d => (allUsers && caller.Role != "User") || d.Document.UserName == caller.Email);

        (string Folder, StoredDocument Document)? Find(StandInUser caller, DocumentRow row)
        {
            foreach (var d in Visible(caller, true))
                if (d.Document.FileName == row.FileName && d.Document.UserName == row.UserName
                    && d.Document.TemplateName == row.TemplateName && d.Document.DateTime == row.DateTime)
                    return d;
            return null;
        }

        app.MapPost("api/auth/public/login", (LoginRequest body, HttpContext ctx) =>
        {
            var user = data.Users.FirstOrDefault(u =>
                string.Equals(u.Email, body.Email, StringComparison.OrdinalIgnoreCase) && u.Password == body.Password);
            if (user == null) return Results.Unauthorized();
            var pair = Issue(user);
            return Results.Ok(new
            {
                token = pair.AccessToken,
                tokenRefresh = pair.RefreshToken,
                redirectDomain = BaseAddress(ctx),
                redirectIp = BaseAddress(ctx)
            });
        });

        app.MapPost("api/auth/public/refresh-token", (TokenPair body) =>
        {
            if (!refreshTokens.TryGetValue(body.RefreshToken ?? "", out var issued) || issued.AccessToken != body.AccessToken)
                return Results.Unauthorized();
            accessTokens.TryRemove(issued.AccessToken, out _);
            return Results.Ok(Issue(issued.User));
        });

        // Unlike a real Microsoft sign-in, no sign-in page is shown. A session is created at once
        // for the user whose email matches MicrosoftAccount, and the browser is redirected with
        // its id.
        app.MapGet("azure-auth/login", (HttpContext ctx) =>
        {
            var sessionId = Guid.NewGuid().ToString("N");
            sessions[sessionId] = data.Users.First(u => u.Email == data.MicrosoftAccount);
            return Results.Redirect($"{BaseAddress(ctx)}login?sessionId={sessionId}&redirectDomain={Uri.EscapeDataString(BaseAddress(ctx))}");
        });

        // Always the same fixed page, whatever query it receives.
        app.MapGet("login", () => Results.Content("<html><body>Signed in. You can close this page.</body></html>", "text/html"));

        app.MapGet("api/auth/public/redeem", (string session) =>
            sessions.TryRemove(session, out var user) ? Results.Ok(Issue(user)) : Results.Unauthorized());

        var workflow = app.MapGroup("api/workflow/Windows");

        workflow.MapPost("AllTemplates", (HttpContext ctx) =>
            Caller(ctx) == null ? Results.Unauthorized() : Results.Ok(data.Templates));

        workflow.MapPost("AllPicklist", (JsonElement body, HttpContext ctx) =>
        {
            if (Caller(ctx) == null) return Results.Unauthorized();
            var id = body.TryGetProperty("picklistId", out var value) ? value.GetString() : null;
            return id != null && data.Picklists.TryGetValue(id, out var items) ? Results.Ok(items) : Results.NotFound();
        });

        workflow.MapPost("upload-metadata", (MetadataRequest body, HttpContext ctx) =>
        {
            var caller = Caller(ctx);
            if (caller == null) return Results.Unauthorized();
            if (data.Templates.All(t => t.Id != body.WorkflowId)) return Results.BadRequest("Unknown template.");
            pendingMetadata[body.Guid] = (caller, body);
            return Results.Ok();
        });

        workflow.MapPost("Upload", async (HttpContext ctx) =>
        {
            var caller = Caller(ctx);
            if (caller == null) return Results.Unauthorized();
            var form = await ctx.Request.ReadFormAsync();
            var guid = form["guid"].ToString();
            var file = form.Files["file"];
            if (file == null || !pendingMetadata.TryGetValue(guid, out var pending)
                || pending.User != caller || pending.Request.WorkflowId != form["workflowId"].ToString())
                return Results.BadRequest("No metadata for this upload.");
            pendingMetadata.TryRemove(guid, out _);

            var template = data.Templates.First(t => t.Id == pending.Request.WorkflowId);
            var fileName = Path.GetFileName(form["fileName"].ToString());
            var folder = Path.Combine(documentsFolder, guid);
            Directory.CreateDirectory(folder);
            await using (var target = File.Create(Path.Combine(folder, fileName)))
                await file.CopyToAsync(target);
            var stored = new StoredDocument(fileName, caller.Role, caller.Email, template.Name, DateTime.Now,
                template.Id, pending.Request.Metadata ?? new());
            await File.WriteAllTextAsync(Path.Combine(folder, "meta.json"), JsonSerializer.Serialize(stored, Json));
            return Results.Ok();
        });

        workflow.MapPost("GetDownloadList", (JsonElement allUsers, HttpContext ctx) =>
        {
            var caller = Caller(ctx);
            if (caller == null) return Results.Unauthorized();
            return Results.Ok(Visible(caller, allUsers.ValueKind == JsonValueKind.True)
                .Select(d => new DocumentRow(d.Document.FileName, d.Document.UserLevel, d.Document.UserName,
                    d.Document.TemplateName, d.Document.DateTime)));
        });

        workflow.MapPost("DownloadDocument", (DocumentRow body, HttpContext ctx) =>
        {
            var caller = Caller(ctx);
            if (caller == null) return Results.Unauthorized();
            var found = Find(caller, body);
            return found == null
                ? Results.NotFound()
                : Results.File(Path.Combine(found.Value.Folder, found.Value.Document.FileName), "application/octet-stream", found.Value.Document.FileName);
        });

        workflow.MapPost("DownloadMultipleDocument", (List<DocumentRow> body, HttpContext ctx) =>
        {
            var caller = Caller(ctx);
            if (caller == null) return Results.Unauthorized();
            var found = body.Select(row => Find(caller, row)).ToList();
            if (found.Count == 0 || found.Any(f => f == null)) return Results.NotFound();

            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, leaveOpen: true))
                foreach (var (folder, document) in found.Select(f => f!.Value))
                    archive.CreateEntryFromFile(Path.Combine(folder, document.FileName), document.FileName);
            zip.Position = 0;
            return Results.File(zip, "application/zip", "Documents.zip");
        });

        return app;
    }
}
