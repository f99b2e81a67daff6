/*
 * Attaches the stored bearer token to each outgoing request. On a 401 reply, it exchanges the
 * stored refresh token for a new pair, saves both tokens and resends the same request once. If no
 * refresh token is stored or the refresh fails, the original 401 response is returned unchanged.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace HRMSMobAapp.Helpers;

public class TokenHandler : DelegatingHandler
{
    private readonly ITokenService _tokenService;

    public TokenHandler(ITokenService tokenService)
    {
        _tokenService = tokenService;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var accessToken = await SecureStorage.Default.GetAsync("auth_token");
        var refreshToken = await SecureStorage.Default.GetAsync("refresh_token");

        if (!string.IsNullOrEmpty(accessToken))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }

        var response = await base.SendAsync(request, cancellationToken);

        // The retry happens at most once; a second 401 is passed back to the caller as it is.
        if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(refreshToken))
        {
            var newTokens = await RefreshTokensAsync(refreshToken);
            if (newTokens != null)
            {
                await SecureStorage.Default.SetAsync("auth_token", newTokens.AccessToken);
                await SecureStorage.Default.SetAsync("refresh_token", newTokens.RefreshToken);

                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", newTokens.AccessToken);
                // The first response is disposed before it is replaced, so its content is
                // released.
                response.Dispose();
                response = await base.SendAsync(request, cancellationToken);
            }
        }

        return response;
    }

    private async Task<TokenResponse?> RefreshTokensAsync(string refreshToken)
    {
        try
        {
            var content = new StringContent(JsonConvert.SerializeObject(new { refreshToken }), Encoding.UTF8, "application/json");
            // A separate HttpClient is used, so the refresh call does not pass through this
            // handler and cannot recurse into it.
            using var httpClient = new HttpClient();
            httpClient.BaseAddress = new Uri(ApiSettings.BaseUrl);
            var response = await httpClient.PostAsync("api/Login/refresh-token", content);

            if (response.IsSuccessStatusCode)
            {
                var resultString = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<TokenResponse>(resultString);
            }
        }
        catch (Exception)
        {
        }
        // Any exception or non-success status ends here as null.
        return null;
    }
}

public class TokenResponse
{
    public string AccessToken { get; set; }
    public string RefreshToken { get; set; }
}
