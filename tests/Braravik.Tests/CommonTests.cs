/*
 * Checks shared library pieces on their own: the status presets of OperationResult, names and
 * descriptions read from enum attributes, the success rate of MonthlyStatModel and the storage
 * folders in BraravikConstants. The folder test works differently from the others. Those folders
 * are fixed once per load of the assembly, so it sets PR_STORAGE, reads the folders by reflection
 * from a newly loaded copy of the library, and then restores the variable.
 */
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Runtime.Loader;
using Braravik.Common.Constants;
using Braravik.Common.Helpers;
using Braravik.Common.Models;
using Braravik.Common.Models.Engine.Models;
using Braravik.Core.Models;

namespace Braravik.Tests;

public class CommonTests
{
    [Fact]
    public void OperationResult_success_carries_data_and_failure_presets_carry_status_without_data()
    {
        var ok = OperationResult<string>.SuccessResult(data: "doc");
        Assert.True(ok.Success);
        Assert.Equal("doc", ok.Data);
        Assert.Equal(HttpStatusCode.OK, ok.StatusCode);

        // Each preset is paired with the status it must carry, and every one has to report failure
        // and leave Data null.
        var presets = new[]
        {
            (OperationResult<string>.NotFound(), HttpStatusCode.NotFound),
            (OperationResult<string>.Unauthorized(), HttpStatusCode.Unauthorized),
            (OperationResult<string>.Forbidden(), HttpStatusCode.Forbidden),
            (OperationResult<string>.Conflict(), HttpStatusCode.Conflict),
            (OperationResult<string>.InternalError(), HttpStatusCode.InternalServerError),
            (OperationResult<string>.Unprocessable(), HttpStatusCode.UnprocessableEntity),
        };
        foreach (var (result, status) in presets)
        {
            Assert.False(result.Success);
            Assert.Null(result.Data);
            Assert.Equal(status, result.StatusCode);
        }
    }

    [Fact]
    public void GetDisplayName_uses_the_Display_name_else_the_member_name()
    {
        Assert.Equal("Black & White", ScanSetting.GetDisplayName(ColorMode.COLOUR_BW));
        Assert.Equal("Any", ScanSetting.GetDisplayName(QuestionDataType.Any));
    }

    [Fact]
    public void Each_OCR_language_description_names_one_member()
    {
        // Enum members are public static fields, so this reads one Description per member; the
        // null-forgiving operator means a member without the attribute throws here rather than
        // being skipped.
        var descriptions = typeof(OcrLanguage).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => f.GetCustomAttribute<DescriptionAttribute>()!.Description).ToList();
        // If the count is the same before and after Distinct, no two members share a description.
        Assert.Equal(descriptions.Count, descriptions.Distinct().Count());
    }

    [Fact]
    public void SuccessRate_is_a_rounded_percentage_and_zero_without_documents()
    {
        // 7 of 9 is 77.8 percent, which the property rounds to 78; with TotalDocuments left at
        // zero the expected rate is 0 rather than a division by zero.
        Assert.Equal(78, new MonthlyStatModel { TotalDocuments = 9, TotalSuccess = 7 }.SuccessRate);
        Assert.Equal(0, new MonthlyStatModel { TotalSuccess = 3 }.SuccessRate);
    }

    [Fact]
    public void Storage_folders_sit_under_PR_STORAGE_when_set_and_only_TempFolder_is_rooted_otherwise()
    {
        // A new GUID keeps the root unique; the folder is never created, because only the computed
        // paths are compared.
        var root = Path.Combine(Path.GetTempPath(), "pr-storage-" + Guid.NewGuid().ToString("N"));
        var withStorage = ReadFoldersInFreshLoad(root);
        Assert.Equal(Path.Combine(root, "WorkFlowDocument"), withStorage["DocumentStoreFolder"]);
        Assert.Equal(Path.Combine(root, "DocumentToDownload"), withStorage["DocumentToDownload"]);
        Assert.Equal(Path.Combine(root, "TempFolder"), withStorage["TempFolder"]);
        Assert.Equal(Path.Combine(root, "TokenCache"), withStorage["TokenCache"]);

        var without = ReadFoldersInFreshLoad(null);
        Assert.Equal("WorkFlowDocument", without["DocumentStoreFolder"]);
        Assert.Equal("TokenCache", without["TokenCache"]);
        Assert.Equal(Path.Combine(AppContext.BaseDirectory, "TempFolder"), without["TempFolder"]);
    }

    // The static constructor reads PR_STORAGE once per load of the assembly, so each case loads
    // its own copy of the library.
    private static Dictionary<string, string> ReadFoldersInFreshLoad(string? prStorage)
    {
        var before = Environment.GetEnvironmentVariable("PR_STORAGE");
        Environment.SetEnvironmentVariable("PR_STORAGE", prStorage);
        try
        {
            // A collectible context loads a second copy of the assembly, whose static fields are
            // initialised again under the variable just set; Unload lets that copy be collected
            // once the values are copied out.
            var context = new AssemblyLoadContext(null, isCollectible: true);
            var assembly = context.LoadFromAssemblyPath(typeof(BraravikConstants).Assembly.Location);
            var type = assembly.GetType(typeof(BraravikConstants).FullName!)!;
            var folders = new[] { "DocumentStoreFolder", "DocumentToDownload", "TempFolder", "TokenCache" }
                .ToDictionary(name => name, name => (string)type.GetField(name)!.GetValue(null)!);
            context.Unload();
            return folders;
        }
        finally
        {
            // This runs in finally, so a failed load does not leave PR_STORAGE changed for other
            // tests.
            Environment.SetEnvironmentVariable("PR_STORAGE", before);
        }
    }
}
