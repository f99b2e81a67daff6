/*
 * Builds the app's services: AuthService gets an HttpClient aimed at ApiSettings.BaseUrl whose
 * requests pass through TokenHandler, with one shared ITokenService and a new MainPage each
 * resolve.
 */
using HRMSMobAapp.Helpers;
using HRMSMobAapp.Services;

namespace HRMSMobAapp;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>();

        builder.Services.AddSingleton<ITokenService, TokenService>();
        builder.Services.AddTransient<TokenHandler>();
        builder.Services.AddHttpClient<AuthService>(client => client.BaseAddress = new Uri(ApiSettings.BaseUrl))
            .AddHttpMessageHandler<TokenHandler>();
        builder.Services.AddTransient<MainPage>();

        return builder.Build();
    }
}
