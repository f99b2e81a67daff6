// Stand-in for the phone's camera: the photo it takes is the image file HRMS_CAMERA_PHOTO names;
// unset means the user closed the camera.
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Media;

public static class MediaPicker
{
    public static Task<FileResult> CapturePhotoAsync()
    {
        var path = Environment.GetEnvironmentVariable("HRMS_CAMERA_PHOTO");
        return Task.FromResult(path == null ? null : new FileResult(path));
    }
}
