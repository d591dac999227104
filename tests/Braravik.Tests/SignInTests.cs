/*
 * Exercises the sign-in paths of LoginViewModel and AuthService against the StandIn server:
 * password sign-in with or without keeping tokens and the password, rejected input, start-up with
 * stored tokens that need a refresh, a refused refresh, remembered credentials, and the Microsoft
 * redirect session. Every case uses a new Client, whose in-memory stores the test seeds before
 * building the view model and inspects afterwards. Some paths run by themselves once the view
 * model is built, so those tests wait on PropertyChanged or poll instead of calling LoginAsync.
 */
using System.Reflection;
using System.Web;
using Braravik.Desktop.Models;
using Braravik.Desktop.Services;
using Braravik.Desktop.ViewModels;

namespace Braravik.Tests;

public class SignInTests
{
    /// <summary>
    /// The view model gets the same Auth and stores that the test later reads, so anything it saves
    /// shows up through client.Tokens and client.Credentials.
    /// </summary>
    private static LoginViewModel Login(Client client) => new(client.Auth, client.Tokens, client.Credentials);

    [Fact]
    public async Task Password_sign_in_keeps_tokens_and_password_when_asked()
    {
        var client = StandIn.Join();
        var vm = Login(client);
        vm.Email = StandIn.UserEmail;
        vm.Password = StandIn.UserPassword;
        vm.KeepSignedIn = true;
        vm.RememberPassword = true;

        await vm.LoginAsync();

        Assert.True(vm.IsAuthenticated);
        Assert.Equal("", vm.Error);
        Assert.NotNull(client.Tokens.Saved);
        Assert.Equal((StandIn.UserEmail, StandIn.UserPassword), client.Credentials.Saved);
        Assert.True(client.Auth.IsUser);
        Assert.NotEmpty(await client.Templates.GetTemplatesAsync());
    }

    [Fact]
    public async Task Sign_in_without_keeping_stores_nothing_and_an_admin_is_not_a_user()
    {
        var client = StandIn.Join();
        // A pair saved earlier must be removed when RememberPassword is off, not merely left
        // unwritten.
        client.Credentials.Saved = ("old@braravik.test", "old");
        var vm = Login(client);
        vm.Email = StandIn.AdminEmail;
        vm.Password = StandIn.AdminPassword;
        vm.KeepSignedIn = false;
        vm.RememberPassword = false;

        await vm.LoginAsync();

        Assert.True(vm.IsAuthenticated);
        Assert.Null(client.Tokens.Saved);
        Assert.Null(client.Credentials.Saved);
        Assert.False(client.Auth.IsUser);
    }

    [Theory]
    [InlineData(StandIn.UserEmail, "wrong")]
    [InlineData("", StandIn.UserPassword)]
    public async Task Wrong_or_empty_input_shows_invalid_credentials(string email, string password)
    {
        var client = StandIn.Join();
        var vm = Login(client);
        vm.Email = email;
        vm.Password = password;

        await vm.LoginAsync();

        Assert.False(vm.IsAuthenticated);
        Assert.Equal("Invalid credentials", vm.Error);
        Assert.Null(client.Tokens.Saved);
    }

    [Fact]
    public async Task Stored_expired_tokens_are_refreshed_at_each_start_and_used()
    {
        // Tokens are fetched straight from the API, so no client store holds them until the loop
        // seeds one.
        var stored = await StandIn.Join().Api.LoginAsync(StandIn.UserEmail, StandIn.UserPassword);

        // The client saves the pair once and refreshes with that same stored pair at every start.
        for (var start = 0; start < 2; start++)
        {
            var client = StandIn.Join();
            client.Tokens.Saved = new AuthTokens
            {
                Token = stored.Token,
                TokenRefresh = stored.TokenRefresh,
                ExpiresAt = DateTimeOffset.Now.AddMinutes(-20)
            };
            var vm = Login(client);
            var signedIn = new TaskCompletionSource();
            // Nothing calls LoginAsync here: building the view model starts the stored-token
            // sign-in, and the test waits for IsAuthenticated to change, giving up with a
            // TimeoutException after 15 seconds.
            vm.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(vm.IsAuthenticated)) signedIn.TrySetResult(); };

            await signedIn.Task.WaitAsync(TimeSpan.FromSeconds(15));
            Assert.True(vm.IsAuthenticated);
            var tokens = await client.Auth.GetTokensAsync();
            Assert.NotNull(tokens);
            Assert.NotEqual(stored.Token, tokens!.Token);
            Assert.NotEmpty(await client.Templates.GetTemplatesAsync());
            // The refresh retired the old access token.
            Assert.Empty(await client.Api.GetTemplatesAsync(stored.Token));
        }
    }

    [Fact]
    public async Task A_refused_refresh_leaves_no_tokens_to_use()
    {
        var stored = await StandIn.Join().Api.LoginAsync(StandIn.UserEmail, StandIn.UserPassword);
        var client = StandIn.Join();

        await client.Auth.SetTokensAsync(new AuthTokens
        {
            Token = stored.Token,
            TokenRefresh = "not-issued",
            ExpiresAt = DateTimeOffset.Now.AddMinutes(-20)
        });

        Assert.Null(await client.Auth.GetTokensAsync());
    }

    [Fact]
    public async Task Remembered_credentials_are_filled_in_when_no_tokens_are_stored()
    {
        var client = StandIn.Join();
        client.Credentials.Saved = (StandIn.UserEmail, StandIn.UserPassword);

        var vm = Login(client);

        // The remembered pair is filled in after construction, so the test polls for up to 15
        // seconds until RememberPassword becomes true.
        Assert.True(await StandIn.WaitForAsync(() => vm.RememberPassword));
        Assert.Equal(StandIn.UserEmail, vm.Email);
        Assert.Equal(StandIn.UserPassword, vm.Password);
        Assert.False(vm.IsAuthenticated);
    }

    [Fact]
    public async Task Microsoft_sign_in_redeems_the_session_once()
    {
        // Redirects are not followed, so the test can read the first response's Location header,
        // whose query carries sessionId, redirectIp and redirectDomain.
        using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = StandIn.BaseAddress };
        using var response = await browser.GetAsync("azure-auth/login");
        var landing = response.Headers.Location!;
        Assert.Contains("/login?sessionId", landing.ToString());
        var query = HttpUtility.ParseQueryString(landing.Query);

        var client = StandIn.Join();
        var vm = Login(client);
        await vm.LoginWithAzureAsync(query["sessionId"]!, query["redirectIp"]!, query["redirectDomain"]!);

        Assert.True(vm.IsAuthenticated);
        Assert.True(client.Auth.IsUser);
        Assert.NotEmpty(await client.Templates.GetTemplatesAsync());
        // Another client redeeming the same sessionId a second time must fail.
        Assert.False(await StandIn.Join().Auth.LoginWithSessionAsync(query["sessionId"]!, null!, query["redirectDomain"]!));
    }
}

/// <summary>
/// Disabling parallelization stops this collection from running alongside other test classes while
/// the static address is cleared.
/// </summary>
[CollectionDefinition(nameof(RestartTests), DisableParallelization = true)]
public class RestartCollection { }

/// <summary>
/// A restart begins with no service address in the client's static field; clearing it would
/// break the other tests' calls, so these run alone.
/// </summary>
[Collection(nameof(RestartTests))]
public class RestartTests
{
    [Fact]
    public async Task At_a_restart_the_stored_redirect_IP_serves_when_the_stored_domain_is_blank()
    {
        var stored = await StandIn.Join().Api.LoginAsync(StandIn.UserEmail, StandIn.UserPassword);
        // The private static _baseUrl is saved, cleared to null and restored in finally, so later
        // tests can still reach the service.
        var baseUrl = typeof(CloudCaptureApi).GetField("_baseUrl", BindingFlags.NonPublic | BindingFlags.Static)!;
        var before = baseUrl.GetValue(null);
        baseUrl.SetValue(null, null);
        try
        {
            var client = StandIn.Join();
            client.Tokens.Saved = new AuthTokens
            {
                Token = stored!.Token,
                TokenRefresh = stored.TokenRefresh,
                RedirectDomain = "",
                RedirectIp = StandIn.BaseAddress.ToString(),
                ExpiresAt = DateTimeOffset.Now.AddMinutes(10)
            };
            var vm = new LoginViewModel(client.Auth, client.Tokens, client.Credentials);

            Assert.True(await StandIn.WaitForAsync(() => vm.IsAuthenticated));
            Assert.NotEmpty(await client.Templates.GetTemplatesAsync());
        }
        finally
        {
            baseUrl.SetValue(null, before);
        }
    }
}
