namespace Braravik.Desktop.Dto
{
    /// <summary>
    /// Body of the password sign-in request.
    /// </summary>
    public class LoginDto
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string browser { get; set; }
        public bool KeepMeLogin { get; set; }
    }
}
