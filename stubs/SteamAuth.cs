// Stand-in for SteamAuth: the real Steam Guard code, on this machine's clock.
using System.Buffers.Binary;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace SteamAuth
{
    public class SteamGuardAccount
    {
        [JsonProperty("shared_secret")]
        public string? SharedSecret { get; set; }

        public Task<string> GenerateSteamGuardCodeAsync()
        {
            if (string.IsNullOrEmpty(SharedSecret))
            {
                return Task.FromResult("");
            }

            // HMAC-SHA1 of the 30-second step, truncated as in TOTP.
            var step = new byte[8];
            BinaryPrimitives.WriteInt64BigEndian(step, DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30);
            byte[] hash = HMACSHA1.HashData(Convert.FromBase64String(SharedSecret), step);
            int value = BinaryPrimitives.ReadInt32BigEndian(hash.AsSpan(hash[^1] & 0xF)) & 0x7FFFFFFF;

            const string alphabet = "23456789BCDFGHJKMNPQRTVWXY";
            var code = new char[5];
            for (int i = 0; i < code.Length; i++)
            {
                code[i] = alphabet[value % 26];
                value /= 26;
            }
            return Task.FromResult(new string(code));
        }
    }
}
