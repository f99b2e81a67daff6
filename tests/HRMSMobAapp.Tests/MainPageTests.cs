/*
 * Drives the sign-in page on the phone: the password show/hide toggle and the exit prompt on back.
 */
namespace HRMSMobAapp.Tests;

public class MainPageTests
{
    [Fact]
    public void ShowHideRevealsThenHidesThePassword()
    {
        var shown = PhoneSession.Run("PasswordEntry=secret", "tap ShowHideButton", "tap ShowHideButton");
        Assert.Contains("PasswordEntry: secret\n[ShowHideButton] eyeopen", shown);
        Assert.Contains("PasswordEntry: ******\n[ShowHideButton] eyeslash", PhoneSession.LastScreen(shown));
    }

    [Fact]
    public void BackAsksBeforeExitAndNoKeepsTheSignInPage()
    {
        // Back raises the exit alert; "No" is its cancel answer, so the page stays.
        var shown = PhoneSession.Run("back", "No");
        Assert.Contains("Alert: Exit: Are you sure you want to exit? [Yes] [No]", shown);
        Assert.StartsWith("== MainPage", PhoneSession.LastScreen(shown));
    }
}
