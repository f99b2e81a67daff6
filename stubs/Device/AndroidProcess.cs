// Stand-in for Android's Process class on the phone: the one Android call the app makes, to end itself.
namespace Android.OS;

public static class Process
{
    public static int MyPid() => Environment.ProcessId;

    public static void KillProcess(int pid) => System.Diagnostics.Process.GetProcessById(pid).Kill();
}
