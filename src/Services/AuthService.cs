using System.Text;
using HRMSMobAapp.Models;
using Newtonsoft.Json;

namespace HRMSMobAapp.Services;

/// <summary>
/// Calls the HRMS API's login; its HttpClient carries the API's base address and TokenHandler.
/// </summary>
public class AuthService
{
    private readonly HttpClient _httpClient;

    public AuthService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }

    /// <summary>
    /// Throws when the server answers with a status that is not success.
    /// </summary>
    public async Task<List<LoginResponse>> LoginAsync(LoginRequest loginRequest)
    {
        var content = new StringContent(JsonConvert.SerializeObject(loginRequest), Encoding.UTF8, "application/json");
        var response = await _httpClient.PostAsync("api/Login/login", content);
        response.EnsureSuccessStatusCode();
        var resultString = await response.Content.ReadAsStringAsync();
        return JsonConvert.DeserializeObject<List<LoginResponse>>(resultString);
    }
}
