using Newtonsoft.Json;
using SteamAuth;
using SteamKit2;
using SteamKit2.Authentication;

var app = WebApplication.Create(args);

// Signs in with the maFile's Steam Guard codes.
app.MapPost("/login", async (LoginRequest request) =>
{
    var account = JsonConvert.DeserializeObject<SteamGuardAccount>(await File.ReadAllTextAsync(request.MaFilePath));
    var client = new SteamClient();
    client.Connect();
    while (!client.IsConnected)
    {
        await Task.Delay(100);
    }

    var session = await client.Authentication.BeginAuthSessionViaCredentialsAsync(new AuthSessionDetails
    {
        Username = request.Username,
        Password = request.Password,
        Authenticator = new FileAuthenticator(account),
    });
    var result = await session.PollingWaitForResultAsync();
    client.Disconnect();
    return new SessionPayload(session.SteamID, result.AccessToken, result.RefreshToken);
});

app.Run();
