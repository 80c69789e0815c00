/*
 * Starts the VhStatus plug-in on Awake: it exposes itself, its log source and one boolean setting
 * through static properties, then applies its Harmony patches.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;

namespace VhStatus
{
    [BepInPlugin("vhstatus", "VhStatus", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        public static Plugin Instance { get; private set; }
        public static ManualLogSource Log { get; private set; }
        public static ConfigEntry<bool> SuppressUnityFileListing { get; private set; }

        private void Awake()
        {
            Instance = this;
            Log = Logger;
            // False unless the config file sets it; the vhstatus_ConfigSync handler later
            // overwrites Value.
            SuppressUnityFileListing = Config.Bind("General", "SuppressUnityFileListing", false, "Sent by the server to each client.");
            new Harmony("vhstatus").PatchAll();
        }
    }
}
