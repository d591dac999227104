/*
 * Carries the new access and refresh token pair that ICloudCaptureApi.RefreshAsync returns.
 */
namespace Braravik.Desktop.Dto
{
    public class RefreshTokenDto
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
