/*
 * Lets the signed-in employee punch attendance: the punch button reads the company, branch and
 * employee code from secure storage, hands them to AttendanceHelper and shows the string it
 * returns in an alert.
 */
using HRMSMobAapp.Helpers;

namespace HRMSMobAapp;

public partial class LandingPage : ContentPage
{
    public LandingPage()
    {
        InitializeComponent();
    }

    // Punches in or out with the ids MainPage saved at sign-in.
    private async void OnPunchClicked(object sender, EventArgs e)
    {
        // Stays disabled until the alert is dismissed, so a second tap cannot start another punch
        // meanwhile.
        btnPunch.IsEnabled = false;

        string companyId = await SecureStorage.GetAsync("CompanyID");
        string branchId = await SecureStorage.GetAsync("BranchID");
        string empCode = await SecureStorage.GetAsync("EmpCode");

        string result = await AttendanceHelper.TakeAttendanceAsync(companyId, branchId, empCode);
        await DisplayAlert("Attendance", result, "OK");

        btnPunch.IsEnabled = true;
    }
}
