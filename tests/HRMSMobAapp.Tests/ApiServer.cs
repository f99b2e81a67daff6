using Microsoft.AspNetCore.Builder;
using System.Text.Json;

namespace HRMSMobAapp.Tests;

// Starts the HRMS API stand-in on a loopback port and points the app and its secure storage at it
// and at a file of the test's own.
public sealed class ApiServer : IDisposable
{
    readonly WebApplication _api = HrmsApi.Create(["--urls", "http://127.0.0.1:0"]);
    readonly string _storage = Path.Combine(Path.GetTempPath(), $"hrms-{Guid.NewGuid():N}.json");

    public ApiServer()
    {
        _api.StartAsync().Wait();
        Url = _api.Urls.First() + "/";
        Environment.SetEnvironmentVariable("HRMS_API_URL", Url);
        Environment.SetEnvironmentVariable("HRMS_SECURE_STORAGE", _storage);
    }

    public string Url { get; }

    // What the app keeps in secure storage.
    public Dictionary<string, string> Stored() => File.Exists(_storage)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_storage))!
        : [];

    public void Remove(string key)
    {
        var stored = Stored();
        stored.Remove(key);
        File.WriteAllText(_storage, JsonSerializer.Serialize(stored));
    }

    public void Forget() => File.Delete(_storage);

    public void Dispose()
    {
        _api.StopAsync().Wait();
        Forget();
    }
}
