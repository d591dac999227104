/*
 * Stores the theme choice as the word dark or light in a text file under local application data.
 * On load, a missing file, or any content other than dark after trimming and lowercasing, counts
 * as light.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Braravik.Desktop.Storage;

public static class ThemeSettingsStore
{
    private static readonly string FilePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        "Braravik.Desktop", "theme.txt");

    public static async Task SaveThemeAsync(bool isDark)
    {
        // The static path does not create its folder, so saving creates the folder first.
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
        await File.WriteAllTextAsync(FilePath, isDark ? "dark" : "light");
    }

    public static bool LoadTheme()
    {
        if (!File.Exists(FilePath)) return false;
        var value = File.ReadAllText(FilePath).Trim().ToLowerInvariant();
        return value == "dark";
    }
}
