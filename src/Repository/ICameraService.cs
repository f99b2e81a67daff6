/*
 * Declares capturing a photo from the front camera, returning a string result.
 */
namespace HRMSMobAapp.Repository;

public interface ICameraService
{
    Task<string> CapturePhotoFromFrontCameraAsync();
}
