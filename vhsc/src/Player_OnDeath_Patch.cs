/*
 * After each Player.OnDeath, posts the player's id as text, name, world name and UTC time through
 * the shared client without waiting.
 */
using System;
using HarmonyLib;

namespace vhsc
{
    [HarmonyPatch(typeof(Player), "OnDeath")]
    public static class Player_OnDeath_Patch
    {
        [HarmonyPostfix]
        private static void Postfix(Player __instance)
        {
            // Needs Plugin.Api and ZNet.instance set before any death.
            _ = Plugin.Api.SendHardcoreDeathAsync(new HardcoreDeathPayload
            {
                PlayerId = __instance.GetPlayerID().ToString(),
                CharacterName = __instance.GetPlayerName(),
                WorldName = ZNet.instance.GetWorldName(),
                DeathTimeUtc = DateTime.UtcNow,
            });
        }
    }
}
