/*
 * Registers the vhstatus_ConfigSync RPC each time ZNet wakes; the handler stores every received
 * boolean in the plug-in's setting and logs it.
 */
using HarmonyLib;

namespace VhStatus
{
    [HarmonyPatch(typeof(ZNet), "Awake")]
    public static class ZNet_Awake_Patch
    {
        [HarmonyPostfix]
        private static void Postfix()
        {
            // Runs as a postfix because Awake creates ZRoutedRpc.instance.
            ZRoutedRpc.instance.Register<bool>("vhstatus_ConfigSync", OnConfigSync);
        }

        private static void OnConfigSync(long uid, bool val)
        {
            Plugin.SuppressUnityFileListing.Value = val;
            Plugin.Log.LogInfo($"[vhstatus] Config received: SuppressUnityFileListing={val}");
        }
    }
}
