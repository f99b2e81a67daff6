using System.Net.Http;
using HRMSMobAapp.Models;
using HRMSMobAapp.Services;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Platform;
using System.Text.Json;
using Microsoft.Maui.Controls;


namespace HRMSMobAapp;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// Supplied through the constructor and used only by the sign-in handler to perform the login
    /// request.
    /// </summary>
    private readonly AuthService _authService;
    public MainPage(AuthService authService)
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false); // hides that nav bar
        _authService = authService;
    }



    /// <summary>
    /// Shows the loader and disables the button before anything else, so a second tap cannot start
    /// another login while one is running.
    /// </summary>
    private async void OnSignInClicked(object sender, EventArgs e)
    {
        Loader.IsVisible = true;
        Loader.IsRunning = true;
        btnLogin.IsEnabled = false;

        string username = EmailEntry.Text?.Trim();
        string password = PasswordEntry.Text;

        // The username is trimmed but the password is not, so a password of only spaces is
        // rejected here, while one with surrounding spaces is sent as typed.
        if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
        {
            await DisplayAlert("Error", "Please enter both username and password.", "OK");
            Loader.IsVisible = false;
            Loader.IsRunning = false;
            btnLogin.IsEnabled = true;
            // This early return sits outside the try/finally, so the loader and button are reset
            // by hand just above it.
            return;
        }

        var loginRequest = new LoginRequest
        {
            UserName = username,
            Password = password
        };

        try
        {
            var response = await _authService.LoginAsync(loginRequest);

            // The response is a sequence, and every item writes to the same keys, so the last
            // item's values remain. If the sequence is empty, nothing is stored, but navigation to
            // the landing page still happens.
            foreach (var loginResponse in response)
            {
                // Save tokens securely
                await SecureStorage.SetAsync("auth_token", loginResponse.Token);
                await SecureStorage.SetAsync("refresh_token", loginResponse.RefreshToken);
                // Numeric IDs are stored as strings, so code that reads them back has to parse
                // them.
                await SecureStorage.SetAsync("UserID", loginResponse.UserID.ToString());
                await SecureStorage.SetAsync("UserName", loginResponse.UserName);
                await SecureStorage.SetAsync("CompanyID", loginResponse.CompanyID.ToString());
                await SecureStorage.SetAsync("CompanyName", loginResponse.Company);
                await SecureStorage.SetAsync("BranchID", loginResponse.BranchID.ToString());
                await SecureStorage.SetAsync("BranchName", loginResponse.Branch);
                await SecureStorage.SetAsync("EmpID", loginResponse.EmpID.ToString());
                await SecureStorage.SetAsync("EmpCode", loginResponse.EmpCode);
                await SecureStorage.SetAsync("EmpName", loginResponse.EmpName);
            }

            // Navigate to Landing Page
            Application.Current.MainPage = new NavigationPage(new LandingPage());
        }
        catch (Exception ex)
        {
            // Any exception thrown by the login call or by a storage write ends up here, and its
            // message is shown as it stands.
            await DisplayAlert("Login Failed", ex.Message, "OK");
        }
        finally
        {
            // Runs after both success and failure, so the UI is always restored.
            Loader.IsRunning = false;
            Loader.IsVisible = false;
            btnLogin.IsEnabled = true;
        }
    }

    // to exit from main app while pressed the back button in mobile
    protected override bool OnBackButtonPressed()
    {
        // Ask for confirmation before closing the app
        ConfirmExit();
        // The back press is consumed at once, while the confirmation dialog runs on its own,
        // because ConfirmExit is async void and is not awaited.
        return true; // Prevent default behavior
    }

    private async void ConfirmExit()
    {
        bool result = await DisplayAlert("Exit", "Are you sure you want to exit?", "Yes", "No");
        // Only a "Yes" answer ends the process, using the Android process API directly; "No"
        // leaves the page unchanged.
        if (result)
        {
            // Close the application
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }

    // to show/ hide password
    private void OnShowHideClicked(object sender, EventArgs e)
    {
        // The icon is switched together with the masking flag, so the icon always reflects whether
        // the password is currently visible.
        if (PasswordEntry.IsPassword)
        {
            PasswordEntry.IsPassword = false;
            ShowHideButton.Source = "eyeopen";
        }
        else
        {
            PasswordEntry.IsPassword = true;
            ShowHideButton.Source = "eyeslash";
        }    
    }
}
