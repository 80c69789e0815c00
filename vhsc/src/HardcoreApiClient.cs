/*
 * Sends a hardcore death record to an HTTP endpoint as a JSON POST. The constructor validates the
 * base URL once, and if it is blank or not absolute, every later send does nothing.
 * SendHardcoreDeathAsync resolves the configured path against that base, serializes the payload
 * with fastJSON, attaches a bearer token when one is set, and logs the response status. Errors are
 * caught and logged, so callers never see an exception from the send. The sealed classes below
 * define the JSON body.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BepInEx.Logging;
using fastJSON;

namespace vhsc
{
    public class HardcoreApiClient
    {
        /// <summary>
        /// One static client is shared by all instances and reused for every request, instead of
        /// one client per call.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();
        private readonly Uri _baseUri;
        private readonly string _hardcorePath;
        private readonly string _authToken;
        private readonly ManualLogSource _log;

        public HardcoreApiClient(string baseUrl, string hardcorePath, string authToken, ManualLogSource log)
        {
            _authToken = authToken;
            _log = log;
            // A blank path falls back to "/hardmode".
            _hardcorePath = string.IsNullOrWhiteSpace(hardcorePath) ? "/hardmode" : hardcorePath;

            if (string.IsNullOrWhiteSpace(baseUrl))
            {
                _log.LogDebug("[vhsc] API BaseUrl is empty; hardcore death events will not be sent.");
                _baseUri = null;
                return;
            }

            // Only absolute URLs are accepted; a relative or malformed value leaves _baseUri null,
            // which turns every send into a no-op.
            if (!Uri.TryCreate(baseUrl, UriKind.Absolute, out _baseUri))
            {
                _log.LogError("[vhsc] Invalid API BaseUrl: " + baseUrl);
                _baseUri = null;
            }
        }

        public Task SendHardcoreDeathAsync(HardcoreDeathPayload payload)
        {
            if (_baseUri == null)
            {
                // Returns an already completed task so callers can always await, even when sending
                // is disabled.
                return Task.CompletedTask;
            }

            return PostJsonAsync(_hardcorePath, payload);
        }

        private async Task PostJsonAsync<T>(string relativePath, T payload)
        {
            try
            {
                var uri = new Uri(_baseUri, relativePath);
                var json = JSON.ToJSON(payload);
                var request = new HttpRequestMessage(HttpMethod.Post, uri)
                {
                    Content = new StringContent(json, Encoding.UTF8, "application/json"),
                };

                if (!string.IsNullOrWhiteSpace(_authToken))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _authToken);
                }

                // Player details are logged only for death payloads; other types are posted
                // without this line.
                if (payload is HardcoreDeathPayload hc)
                {
                    _log.LogInfo($"[vhsc] Sending hardcore death for {hc.CharacterName} ({hc.PlayerId}) to {uri}.");
                }

                // A non-success status does not throw; it is only logged as a warning below.
                var response = await Client.SendAsync(request).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    _log.LogWarning($"[vhsc] Hardcore API responded {(int)response.StatusCode} {response.ReasonPhrase}");
                }
                else
                {
                    _log.LogInfo($"[vhsc] Hardcore API responded {(int)response.StatusCode}");
                }
            }
            catch (Exception ex)
            {
                // Network and serialization failures are logged by message only, and the returned
                // task still completes normally.
                _log.LogError("[vhsc] Failed to POST hardcore death: " + ex.Message);
            }
        }
    }

    public sealed class HardcoreDeathPayload
    {
        public string PlayerId { get; set; } = string.Empty;
        public string CharacterName { get; set; } = string.Empty;
        public string ServerName { get; set; } = string.Empty;
        public string WorldName { get; set; } = string.Empty;
        /// <summary>
        /// Has no default, so it serializes as DateTime.MinValue if the caller never sets it.
        /// </summary>
        public DateTime DeathTimeUtc { get; set; }
        /// <summary>
        /// Stays null unless assigned, unlike the nested objects below, which start out empty.
        /// </summary>
        public DeathLocation Location { get; set; }
        public DateTime? FirstLoginUtc { get; set; }
        public DateTime? LastLoginUtc { get; set; }
        public PlayerStats Stats { get; set; } = new PlayerStats();
        /// <summary>
        /// Maps each skill name to its level.
        /// </summary>
        public Dictionary<string, float> Skills { get; set; } = new Dictionary<string, float>();
        public DiscoveryStats Discovery { get; set; } = new DiscoveryStats();
    }

    public sealed class PlayerStats
    {
        public float EnemyKills { get; set; }
        public float Deaths { get; set; }
        public float PlayerKills { get; set; }
        public float EnemyHits { get; set; }
        public float HitsTaken { get; set; }
        public float ArrowsShot { get; set; }
        public float Crafts { get; set; }
        public float Builds { get; set; }
        public float DistanceWalk { get; set; }
        public float DistanceRun { get; set; }
        public float DistanceSail { get; set; }
        public float Jumps { get; set; }
        public float Mines { get; set; }
        public float TreesCut { get; set; }
        public float Beers { get; set; }
        public float TimeInBase { get; set; }
        public float TimeOutOfBase { get; set; }
    }

    public sealed class DeathLocation
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }

    public sealed class DiscoveryStats
    {
        public int KnownRecipes { get; set; }
        public int KnownMaterials { get; set; }
        public int KnownStations { get; set; }
        public int UniqueTrophies { get; set; }
        public int KnownBiomes { get; set; }
    }
}
