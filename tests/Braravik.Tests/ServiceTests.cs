/*
 * Drives the desktop client services against the running StandIn server, and each test signs in a
 * new Client first. The tests cover reading templates with their picklists, uploading a file with
 * answers, and finding it both in the server's documents folder and in local upload history. They
 * also cover listing documents for one user or for all, downloading one file or a zip of several,
 * and saving settings. Every test writes into the same run folder and documents folder, so files
 * get GUID names to keep them apart.
 */
using System.IO.Compression;
using System.Text.Json;
using Braravik.Desktop.Services;

namespace Braravik.Tests;

public class ServiceTests
{
    [Fact]
    public async Task Templates_come_with_their_questions_and_picklist_items()
    {
        var client = await StandIn.SignedInAsync(StandIn.UserEmail, StandIn.UserPassword);

        var templates = await client.Templates.GetTemplatesAsync();

        // Assert.Single fails on zero or several matches, so exactly one template named Invoices
        // must come back.
        var invoices = Assert.Single(templates, t => t.Name == "Invoices");
        var department = Assert.Single(invoices.WorkflowQuestions, q => q.TagName == "Department");
        Assert.Equal("Finance", department.DefaultValue);
        Assert.Equal(new[] { "Finance", "Sales", "Legal" }, await client.Picklists.GetItemsAsync(department.PicklistId!));
    }

    [Fact]
    public async Task An_upload_is_kept_with_its_answers_and_written_to_history()
    {
        var client = await StandIn.SignedInAsync(StandIn.UserEmail, StandIn.UserPassword);
        // The GUID name lets the meta.json search below pick out this upload among the uploads of
        // other tests.
        var name = $"invoice-{Guid.NewGuid():N}.pdf";
        var path = StandIn.WriteFile(Path.Combine(StandIn.RunFolder, "outbox"), name, "invoice body");
        var answers = new Dictionary<string, string> { ["InvoiceNumber"] = "INV-7", ["Department"] = "Sales" };

        Assert.True(await client.Upload.UploadFileAsync("tpl-invoices", "Invoices", answers, path));

        // Every meta.json under DocumentsFolder is parsed, and the single one whose fileName
        // matches belongs to this upload.
        var meta = Directory.EnumerateFiles(StandIn.DocumentsFolder, "meta.json", SearchOption.AllDirectories)
            .Select(p => JsonDocument.Parse(File.ReadAllText(p)).RootElement)
            .Single(m => m.GetProperty("fileName").GetString() == name);
        Assert.Equal("INV-7", meta.GetProperty("metadata").GetProperty("InvoiceNumber").GetString());
        Assert.Equal("Sales", meta.GetProperty("metadata").GetProperty("Department").GetString());
        Assert.Equal("user@braravik.test", meta.GetProperty("userName").GetString());
        // History rows are matched on the full local path, which is the path the upload was given.
        var row = Assert.Single(client.History.GetAll(), h => h.FileName == path);
        Assert.Equal("Success", row.Status);
        Assert.Equal("Invoices", row.TemplateName);
    }

    [Fact]
    public async Task An_upload_to_an_unknown_template_is_refused()
    {
        var client = await StandIn.SignedInAsync(StandIn.UserEmail, StandIn.UserPassword);
        var path = StandIn.WriteFile(Path.Combine(StandIn.RunFolder, "outbox"), $"lost-{Guid.NewGuid():N}.pdf", "x");

        // No answers are passed here; the unknown template id alone must make the upload return
        // false.
        Assert.False(await client.Upload.UploadFileAsync("tpl-missing", "Missing", new(), path));
    }

    [Fact]
    public async Task Documents_are_listed_for_the_caller_or_all_users_and_downloaded_alone_or_zipped()
    {
        var user = await StandIn.SignedInAsync(StandIn.UserEmail, StandIn.UserPassword);
        var admin = await StandIn.SignedInAsync(StandIn.AdminEmail, StandIn.AdminPassword);
        var outbox = Path.Combine(StandIn.RunFolder, "outbox");
        var userFile = StandIn.WriteFile(outbox, $"user-{Guid.NewGuid():N}.txt", "user's bytes");
        var adminFile = StandIn.WriteFile(outbox, $"admin-{Guid.NewGuid():N}.txt", "admin's bytes");
        Assert.True(await user.Upload.UploadFileAsync("tpl-contracts", "Contracts", new(), userFile));
        Assert.True(await admin.Upload.UploadFileAsync("tpl-contracts", "Contracts", new(), adminFile));

        // false asks for the caller's own documents only, and true (used by the admin) asks for
        // every user's documents.
        var mine = (await user.Documents.GetAvailableDocumentsAsync(false))!.ToList();
        Assert.Contains(mine, d => d.FileName == Path.GetFileName(userFile));
        Assert.DoesNotContain(mine, d => d.FileName == Path.GetFileName(adminFile));
        var all = (await admin.Documents.GetAvailableDocumentsAsync(true))!.ToList();
        var userDoc = Assert.Single(all, d => d.FileName == Path.GetFileName(userFile));
        var adminDoc = Assert.Single(all, d => d.FileName == Path.GetFileName(adminFile));
        Assert.Equal("User", userDoc.UserLevel);

        var one = Path.Combine(StandIn.RunFolder, "download-" + Guid.NewGuid().ToString("N"));
        // A single download lands under its FileName inside the target folder.
        Assert.True(await admin.Downloads.DownloadAsync(userDoc, one));
        Assert.Equal("user's bytes", File.ReadAllText(Path.Combine(one, userDoc.FileName)));

        var several = Path.Combine(StandIn.RunFolder, "download-" + Guid.NewGuid().ToString("N"));
        Assert.True(await admin.Downloads.DownloadMultipleAsync(new() { userDoc, adminDoc }, several));
        // Several documents come back as one zip in the target folder, with one entry per
        // FileName.
        using var zip = ZipFile.OpenRead(Directory.GetFiles(several, "*.zip").Single());
        Assert.Equal("admin's bytes", new StreamReader(zip.GetEntry(adminDoc.FileName)!.Open()).ReadToEnd());
        Assert.NotNull(zip.GetEntry(userDoc.FileName));

        // A user may not fetch another user's document.
        Assert.False(await user.Downloads.DownloadAsync(adminDoc, one));
    }

    [Fact]
    public async Task Settings_are_saved_and_read_back()
    {
        // Each step uses a separate SettingsService instance, so the read has to come from what
        // was saved and not from an object still held in memory.
        var saved = await new SettingsService().GetAsync();
        saved.RemoveAfterUpload = true;
        saved.AutoDownload = true;
        saved.DefaultDocumentFolder = "/docs/in";
        saved.DefaultDownloadFolder = "/docs/out";
        await new SettingsService().SaveAsync(saved);

        var read = new SettingsService().Current;

        Assert.True(read.RemoveAfterUpload);
        Assert.True(read.AutoDownload);
        Assert.Equal("/docs/in", read.DefaultDocumentFolder);
        Assert.Equal("/docs/out", read.DefaultDownloadFolder);
    }
}
