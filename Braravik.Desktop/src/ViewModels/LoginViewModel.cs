/*
 * Signs a user in through the auth service, either with Email and Password or with a session id
 * and redirect target, and reports progress and outcome through IsBusy, Error and change
 * notifications for IsAuthenticated. Construction starts an automatic restore that either hands
 * saved tokens to the auth service or pre-fills the form from the credential store. After a
 * successful password login, tokens are persisted and credentials are saved or cleared according
 * to the two checkboxes. IsBusy is the shared guard: both login methods return at once while it is
 * set.
 */
using Braravik.Desktop.Services;
using Braravik.Desktop.Storage;


namespace Braravik.Desktop.ViewModels
{
    /// <summary>
    /// Handles password and session sign-in, optional token persistence, and remembered
    /// credentials.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private readonly IAuthService _authService;
        private readonly ITokenStore _tokenStore;

        private string _email = string.Empty;
        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        private string _password = string.Empty;
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        private readonly ICredentialStore _credStore;

        private bool _rememberPassword;
        public bool RememberPassword
        {
            get => _rememberPassword;
            set => SetProperty(ref _rememberPassword, value);
        }

        /// <summary>
        /// Defaults to true, so a plain password login persists tokens unless the user clears this
        /// option.
        /// </summary>
        private bool _keepSignedIn = true;
        public bool KeepSignedIn
        {
            get => _keepSignedIn;
            set => SetProperty(ref _keepSignedIn, value);
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        private string _error = string.Empty;
        public string Error
        {
            get => _error;
            set => SetProperty(ref _error, value);
        }

        /// <summary>
        /// Has no backing field, so each path that changes the auth state raises OnPropertyChanged
        /// for it by hand.
        /// </summary>
        public bool IsAuthenticated => _authService.IsAuthenticated;

        public LoginViewModel(IAuthService authService, ITokenStore tokenStore, ICredentialStore credStore)
        {
            _authService = authService;
            _tokenStore = tokenStore;
            _credStore = credStore;
            // Runs unawaited from the constructor; every failure is swallowed inside
            // TryAutoLoginAsync.
            _ = TryAutoLoginAsync();
        }

        public async Task LoginAsync()
        {
            // Rejects a second login while one is running.
            if (IsBusy) return;
            IsBusy = true; Error = string.Empty;
            try
            {
                var ok = await _authService.LoginAsync(Email, Password);
                if (ok)
                {
                    // Tokens are stored only when KeepSignedIn is on, so TryAutoLoginAsync finds
                    // none otherwise.
                    if (KeepSignedIn)
                    {
                        var tokens = await _authService.GetTokensAsync();
                        if (tokens != null) await _tokenStore.SaveAsync(tokens);
                    }
                    OnPropertyChanged(nameof(IsAuthenticated));

                    // With RememberPassword off, stored credentials are cleared, so unticking it
                    // and logging in removes credentials pre-filled earlier.
                    if (RememberPassword)
                        await _credStore.SaveAsync(Email, Password);
                    else
                        await _credStore.ClearAsync();
                }
                else Error = "Invalid credentials";
            }
            catch (Exception ex)
            {
                // Exceptions from the auth service or from either store end up here.
                Error = ex.Message;
            }
            finally { IsBusy = false; }
        }

        private async Task TryAutoLoginAsync()
        {
            try
            {
                // Stored tokens take priority; credentials are only pre-filled when no token
                // exists, and no login is attempted.
                var tokens = await _tokenStore.LoadAsync();
                if (tokens != null)
                {
                    await _authService.SetTokensAsync(tokens);
                    // IsBusy is not set on this path.
                    OnPropertyChanged(nameof(IsAuthenticated));
                    return;
                }

                // If no token, try stored username/password
                var cred = await _credStore.LoadAsync();
                if (cred != null)
                {
                    Email = cred.Value.email;
                    Password = cred.Value.password;
                    // Ticking RememberPassword here makes the next successful LoginAsync save the
                    // credentials again instead of clearing them.
                    RememberPassword = true;
                }
            }
            catch { }
        }

        public async Task LoginWithAzureAsync(string sessionId, string redirectIp, string redirectDomain)
        {
            if (IsBusy) return;

            IsBusy = true;
            Error = string.Empty;
            try
            {
                // Nothing is written to the token or credential store on this path, whatever
                // KeepSignedIn or RememberPassword say.
                await _authService.LoginWithSessionAsync(sessionId, redirectIp, redirectDomain);
                OnPropertyChanged(nameof(IsAuthenticated));
            }
            catch (Exception ex)
            {
                Error = ex.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }

    }
}
