/*
 * Reads the saved access token from secure storage under the same key that TokenHandler writes.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace HRMSMobAapp.Helpers;
public interface ITokenService
{
    Task<string> GetTokenAsync();
}

public class TokenService : ITokenService
{
    public Task<string> GetTokenAsync() => SecureStorage.Default.GetAsync("auth_token");
}
