/*
 * Holds the request records for Steam operations (login with a SteamGuard maFile, wallet balance,
 * listing and acting on trade confirmations) and an authenticator that SteamKit2's login flow
 * calls when it needs codes. FileAuthenticator makes device codes from a SteamGuard account,
 * declines device confirmation and gives an empty email code.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using SteamAuth;
using SteamKit2;
using SteamKit2.Authentication;

using System.Net;
using Newtonsoft.Json.Linq;
using static System.Net.WebRequestMethods;
using System.Threading.Channels;
using System.Threading.Tasks;
using System;
using System.Linq;
using SteamKit2.Internal;

using System.Reflection.Metadata;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Http.HttpResults;
using System.Text.Encodings.Web;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json.Nodes;
using System.Runtime.CompilerServices;

// Use records for immutability and simplicity
internal record LoginRequest(string Username, string Password, string MaFilePath, string? ProxyUrl = null);
internal record WalletBalanceRequest(string SteamLoginSecure, string? ProxyUrl = null);
internal record TradeConfirmationsListRequest(string MaFilePath, SessionPayload Session, string? ProxyUrl = null);
internal record TradeConfirmationOperateRequest(
    string MaFilePath,
    SessionPayload Session,
    ulong ConfirmationId,
    ulong? ConfirmationKey,
    string Operation,
    string? ProxyUrl = null);
internal record SessionPayload(ulong SteamId, string AccessToken, string RefreshToken, string? SessionId = null);

// Helper class for SteamGuard account
internal class FileAuthenticator : IAuthenticator
{
    private readonly SteamGuardAccount? account;
    /// <summary>
    /// Counts generated codes, so repeated wrong codes end in an exception.
    /// </summary>
    private int deviceCodesGenerated = 0;

    public FileAuthenticator(SteamGuardAccount? account)
    {
        this.account = account;
    }

    /// <summary>
    /// Returning false declines confirmation on another device, so the flow asks for a code
    /// instead.
    /// </summary>
    public Task<bool> AcceptDeviceConfirmationAsync()
        => Task.FromResult(false);

    public async Task<string?> GetDeviceCodeAsync(bool previousCodeWasIncorrect)
    {
        // Generate SteamGuard code from secret key
        if (previousCodeWasIncorrect)
        {
            // Trace: the first call makes the count 1, the first and second retries make it 2 and
            // 3, and the third retry throws.
            if (deviceCodesGenerated > 2)
            {
                throw new Exception("failed to generate device code from maFile");
            }

            // Waits 30 seconds so the next code is likely from a new time window.
            await Task.Delay(30000);
        }

        if (account is null)
        {
            return null;
        }

        deviceCodesGenerated++;

        string? code = await account.GenerateSteamGuardCodeAsync();
        // A null generated code is passed on as an empty string.
        return code ?? "";
    }

    public Task<string> GetEmailCodeAsync(string email, bool previousCodeWasIncorrect)
    {
        return Task.FromResult(string.Empty);
    }
}
