namespace HRMSMobAapp;

public partial class App : Application
{
    private readonly MainPage _mainPage;

    public App(MainPage mainPage)
    {
        InitializeComponent();
        _mainPage = mainPage;
    }

    // MainPage hides the navigation bar, so it is shown inside a NavigationPage.
    protected override Window CreateWindow(IActivationState activationState)
        => new Window(new NavigationPage(_mainPage));
}
