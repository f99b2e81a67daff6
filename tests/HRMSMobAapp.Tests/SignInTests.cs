using System.Net;
using System.Net.Http.Json;
using HRMSMobAapp.Helpers;
using HRMSMobAapp.Models;
using HRMSMobAapp.Services;

namespace HRMSMobAapp.Tests;

public class SignInTests : IClassFixture<ApiServer>
{
    readonly ApiServer _api;

    public SignInTests(ApiServer api)
    {
        _api = api;
        // Each test starts with no stored session.
        _api.Forget();
    }

    [Fact]
    public void GoodSignInOpensTheLandingPageAndKeepsTheSession()
    {
        var shown = PhoneSession.Run("EmailEntry=ravi", "PasswordEntry=Ravi@123", "tap btnLogin");
        Assert.StartsWith("== LandingPage", PhoneSession.LastScreen(shown));
        // The session is read back from the storage file after the phone has stopped, so it lasts
        // beyond the run.
        Assert.Equal("EMP002", _api.Stored()["EmpCode"]);
    }

    [Fact]
    public void EmptyPasswordAlertsAndSignsNobodyIn()
    {
        // With no PasswordEntry line the password stays empty; "OK" dismisses the alert.
        var shown = PhoneSession.Run("EmailEntry=ravi", "tap btnLogin", "OK");
        Assert.Contains("Alert: Error: Please enter both username and password. [OK]", shown);
        Assert.StartsWith("== MainPage", PhoneSession.LastScreen(shown));
        Assert.Empty(_api.Stored());
    }

    [Fact]
    public void WrongPasswordAlertsLoginFailed()
    {
        var shown = PhoneSession.Run("EmailEntry=ravi", "PasswordEntry=Asha@123", "tap btnLogin", "OK");
        Assert.Contains("Alert: Login Failed: Response status code does not indicate success: 401", shown);
        Assert.StartsWith("== MainPage", PhoneSession.LastScreen(shown));
        Assert.Empty(_api.Stored());
    }

    [Fact]
    public async Task UnauthorizedRequestRefreshesTheStoredTokens()
    {
        // A real sign-in first, so tokens are stored before the failing call.
        PhoneSession.Run("EmailEntry=ravi", "PasswordEntry=Ravi@123", "tap btnLogin");
        var before = _api.Stored();

        // ServiceHelper resolves from the app the phone started, so this AuthService's client goes
        // through TokenHandler.
        var authService = ServiceHelper.GetService<AuthService>();
        // The wrong password draws a 401, and EnsureSuccessStatusCode makes LoginAsync throw.
        await Assert.ThrowsAsync<HttpRequestException>(() => authService.LoginAsync(new LoginRequest { UserName = "ravi", Password = "wrong" }));

        var after = _api.Stored();
        Assert.NotEqual(before["auth_token"], after["auth_token"]);
        using var client = new HttpClient { BaseAddress = new Uri(_api.Url) };
        var oldRefresh = await client.PostAsJsonAsync("api/Login/refresh-token", new { refreshToken = before["refresh_token"] });
        Assert.Equal(HttpStatusCode.Unauthorized, oldRefresh.StatusCode);
        var newRefresh = await client.PostAsJsonAsync("api/Login/refresh-token", new { refreshToken = after["refresh_token"] });
        Assert.Equal(HttpStatusCode.OK, newRefresh.StatusCode);
    }
}
