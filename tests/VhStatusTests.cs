/*
 * Drives VhStatus end to end: a server must push the file's true to peer 8 after a delay, and an
 * incoming RPC must set false.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using VhStatus;
using Xunit;

public class VhStatusTests
{
    [Fact]
    public async Task ServerPushesItsSettingToEachNewPeerAfterTheDelay()
    {
        Directory.CreateDirectory("BepInEx/config");
        // Written before AddComponent, because the plug-in's ConfigFile reads it in the
        // constructor.
        File.WriteAllText("BepInEx/config/vhstatus.cfg", "[General]\nSuppressUnityFileListing = true\n");
        new GameObject().AddComponent<Plugin>();

        new ZNet("Midgard", false).Awake();
        ZNet.instance.OnNewConnection(new ZNetPeer { m_uid = 7 });
        var server = new ZNet("Midgard", true);
        server.Awake();
        var received = new ConcurrentQueue<(long, bool)>();
        // Replaces the plug-in's handler on the server's fresh ZRoutedRpc, so sends are captured
        // instead of applied.
        ZRoutedRpc.instance.Register<bool>("vhstatus_ConfigSync", (uid, val) => received.Enqueue((uid, val)));
        server.OnNewConnection(new ZNetPeer { m_uid = 8 });

        // Nothing may arrive within 1 s; exactly one (8, true) by 3.5 s.
        await Task.Delay(1000);
        Assert.Empty(received);
        await Task.Delay(2500);
        Assert.Equal(new[] { (8L, true) }, received);

        // A fresh ZNet restores the plug-in's handler for the RPC below.
        new ZNet("Midgard", false).Awake();
        ZRoutedRpc.instance.InvokeRoutedRPC(8, "vhstatus_ConfigSync", false);
        Assert.False(Plugin.SuppressUnityFileListing.Value);
    }
}
