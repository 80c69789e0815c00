/*
 * On Awake, builds the shared API client from three API-section settings and applies the vhsc
 * Harmony patches.
 */
using BepInEx;
using HarmonyLib;

namespace vhsc
{
    [BepInPlugin("vhsc", "vhsc", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        public static HardcoreApiClient Api { get; private set; }

        private void Awake()
        {
            var baseUrl = Config.Bind("API", "BaseUrl", "", "Blank sends nothing.");
            var hardcorePath = Config.Bind("API", "HardcorePath", "/hardmode", "Where deaths are posted.");
            var authToken = Config.Bind("API", "AuthToken", "", "Sent as a bearer token.");
            // Values are read once, so later changes to the entries never reach the client.
            Api = new HardcoreApiClient(baseUrl.Value, hardcorePath.Value, authToken.Value, Logger);
            new Harmony("vhsc").PatchAll();
        }
    }
}
