// The tests share Application.Current and the environment, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HRMSMobAapp.Tests;

static class PhoneSession
{
    // Runs the phone on its own UI thread with the given input lines and returns all it showed; each
    // line is taken only when the phone reads it, after the step before has settled.
    public static string Run(params IEnumerable<string> lines)
    {
        var output = new StringWriter();
        var thread = new Thread(() => Phone.Run(new LinesReader(lines.GetEnumerator()), output));
        thread.Start();
        thread.Join();
        return output.ToString();
    }

    // What the phone showed after its last step.
    public static string LastScreen(string shown) => shown[shown.LastIndexOf("== ")..];
}

sealed class LinesReader(IEnumerator<string> lines) : TextReader
{
    public override string ReadLine() => lines.MoveNext() ? lines.Current : null;
}
