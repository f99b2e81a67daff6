// The tests share Application.Current and the environment, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HRMSMobAapp.Tests;

static class PhoneSession
{
    // Runs the phone on its own UI thread with the given input lines and returns all it showed.
    public static string Run(params string[] lines)
    {
        var output = new StringWriter();
        var thread = new Thread(() => Phone.Run(new StringReader(string.Join("\n", lines)), output));
        thread.Start();
        thread.Join();
        return output.ToString();
    }

    // What the phone showed after its last step.
    public static string LastScreen(string shown) => shown[shown.LastIndexOf("== ")..];
}
