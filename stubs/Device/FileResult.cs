// Stand-in for a file the phone hands the app, such as a photo: here a file on this machine.
namespace Microsoft.Maui.Storage;

public class FileResult(string fullPath)
{
    public string FileName => Path.GetFileName(fullPath);

    public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(fullPath));
}
