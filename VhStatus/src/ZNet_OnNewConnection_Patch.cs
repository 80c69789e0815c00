/*
 * After the server accepts a new peer, a coroutine waits two seconds, then sends that peer the
 * current SuppressUnityFileListing value through the "vhstatus_ConfigSync" routed RPC.
 */
using HarmonyLib;
using UnityEngine;

namespace VhStatus
{
    [HarmonyPatch(typeof(ZNet), "OnNewConnection")]
    public static class ZNet_OnNewConnection_Patch
    {
        [HarmonyPostfix]
        private static void Postfix(ZNetPeer peer)
        {
            // Only a running server sends config, so clients and null peers return early.
            if (ZNet.instance == null || !ZNet.instance.IsServer() || peer == null)
                return;
            Plugin.Instance?.StartCoroutine(SendConfigDelayed(peer));
        }

        private static System.Collections.IEnumerator SendConfigDelayed(ZNetPeer peer)
        {
            yield return new WaitForSeconds(2f);
            // If either is missing after the wait, nothing is sent or logged.
            if (ZRoutedRpc.instance != null && Plugin.SuppressUnityFileListing != null)
            {
                bool val = Plugin.SuppressUnityFileListing.Value;
                ZRoutedRpc.instance.InvokeRoutedRPC(peer.m_uid, "vhstatus_ConfigSync", new object[] { val });
                Plugin.Log.LogInfo($"[vhstatus] Config sent to client {peer.m_uid}: SuppressUnityFileListing={val}");
            }
        }
    }
}
