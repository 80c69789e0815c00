// Stand-in for the game: networking, routed RPC and players; one process plays every peer, so an RPC reaches its handler with the addressed uid.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class ZNet(string worldName, bool isServer)
{
    public static ZNet instance;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Awake()
    {
        instance = this;
        ZRoutedRpc.instance = new ZRoutedRpc();
    }

    public bool IsServer() => isServer;
    public string GetWorldName() => worldName;

    /// <summary>
    /// Empty in this stub, whereas the game's method registers the new peer; here it only gives
    /// patches a call to hook.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnNewConnection(ZNetPeer peer)
    {
    }
}

public class ZNetPeer
{
    public long m_uid;
}

public class ZRoutedRpc
{
    public static ZRoutedRpc instance;
    private readonly Dictionary<string, Delegate> _handlers = new();

    public void Register<T>(string name, Action<long, T> handler)
    {
        _handlers[name] = handler;
    }

    public void InvokeRoutedRPC(long targetPeerID, string methodName, params object[] parameters)
    {
        _handlers.GetValueOrDefault(methodName)?.DynamicInvoke([targetPeerID, .. parameters]);
    }
}

public class Player(long playerId, string playerName) : MonoBehaviour
{
    public long GetPlayerID() => playerId;
    public string GetPlayerName() => playerName;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnDeath()
    {
    }
}
