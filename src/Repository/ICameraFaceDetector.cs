/*
 * Declares an async check of whether an image's bytes contain a face.
 */
namespace HRMSMobAapp.Repository;

public interface ICameraFaceDetector
{
    Task<bool> IsFaceDetectedAsync(byte[] imageData);
}
