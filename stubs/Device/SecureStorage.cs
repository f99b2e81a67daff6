// Stand-in for the phone's keystore: SecureStorage keeps its values in a JSON file, HRMS_SECURE_STORAGE
// (default under the user's local application data folder), so a session lasts across runs as on a phone.
using System.Text.Json;

namespace Microsoft.Maui.Storage;

public static class SecureStorage
{
    public static SecureStorageFile Default { get; } = new();

    public static Task<string> GetAsync(string key) => Default.GetAsync(key);

    public static Task SetAsync(string key, string value) => Default.SetAsync(key, value);
}

public class SecureStorageFile
{
    static string FilePath => Environment.GetEnvironmentVariable("HRMS_SECURE_STORAGE")
        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HRMSMobAapp", "secure-storage.json");

    static Dictionary<string, string> Read() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
        : new Dictionary<string, string>();

    // An absent key reads as null.
    public Task<string> GetAsync(string key) => Task.FromResult(Read().GetValueOrDefault(key));

    public Task SetAsync(string key, string value)
    {
        var values = Read();
        values[key] = value;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        return Task.CompletedTask;
    }
}
