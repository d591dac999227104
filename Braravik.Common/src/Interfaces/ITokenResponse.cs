namespace Braravik.Common.Interfaces
{
    /// <summary>
    /// Represents a token response containing an authentication token and its expiration date and time.
    /// </summary>
    /// <remarks>Use this interface to access the token value and determine when the token is valid. Typically
    /// returned by authentication services and used to verify or refresh access credentials. All implementations should
    /// ensure that the returned values reflect the current state of the token.</remarks>
    public interface ITokenResponse
    {
        /// <summary>
        /// ExpiresOn tells when the token must be refreshed.
        /// </summary>
        string AccessToken { get; set; }
        DateTime ExpiresOn { get; set; }
    }
}
