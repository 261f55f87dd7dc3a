// Plain stand-in for SteamKit2 and Steam's sign-in: it keeps no accounts, so any password and non-empty code pass.
using SteamKit2.Authentication;

namespace SteamKit2
{
    public class SteamClient
    {
        public SteamAuthentication Authentication { get; } = new();

        public bool IsConnected { get; private set; }

        public void Connect() => IsConnected = true;

        public void Disconnect() => IsConnected = false;
    }
}

namespace SteamKit2.Internal
{
}

namespace SteamKit2.Authentication
{
    public interface IAuthenticator
    {
        Task<bool> AcceptDeviceConfirmationAsync();

        Task<string?> GetDeviceCodeAsync(bool previousCodeWasIncorrect);
    }

    public class AuthSessionDetails
    {
        public string Username { get; set; } = "";

        public string Password { get; set; } = "";

        public IAuthenticator? Authenticator { get; set; }
    }

    public record AuthPollResult(string AccessToken, string RefreshToken);

    public class SteamAuthentication
    {
        public Task<CredentialsAuthSession> BeginAuthSessionViaCredentialsAsync(AuthSessionDetails details)
            => Task.FromResult(new CredentialsAuthSession(details));
    }

    public class CredentialsAuthSession(AuthSessionDetails details)
    {
        // Made from the name, so it stays the same.
        public ulong SteamID { get; } = 76561197960265728UL + (uint)details.Username.Aggregate(0, (h, c) => h * 31 + c);

        public async Task<AuthPollResult> PollingWaitForResultAsync()
        {
            var authenticator = details.Authenticator!;
            if (!await authenticator.AcceptDeviceConfirmationAsync())
            {
                // An empty code is rejected.
                string? code = await authenticator.GetDeviceCodeAsync(false);
                while (string.IsNullOrEmpty(code))
                {
                    code = await authenticator.GetDeviceCodeAsync(true);
                }
            }
            return new AuthPollResult(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"));
        }
    }
}
