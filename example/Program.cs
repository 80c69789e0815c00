/*
 * Loads both plug-ins, then for each argument connects peer uid 1, 2, … and kills a player of that
 * name.
 */
using System.Threading;
using UnityEngine;

var host = new GameObject();
host.AddComponent<vhsc.Plugin>();
host.AddComponent<VhStatus.Plugin>();

var znet = new ZNet("Example", true);
znet.Awake();

long uid = 0;
foreach (var name in args)
{
    uid++;
    znet.OnNewConnection(new ZNetPeer { m_uid = uid });
    new Player(uid, name).OnDeath();
}

// Keeps the process alive while the unawaited death posts run.
Thread.Sleep(3000);
