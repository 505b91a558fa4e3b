// The start: does the loader's part and the game's part that the plug-in needs, no more.
using System;
using BepInEx.Bootstrap;
using MinecraftAdditions;
using UnityEngine;

Chainloader.LoadPlugins(typeof(MinecraftAdditionsPlugin).Assembly);

ZNet server = new GameObject("ZNet").AddComponent<ZNet>();
server.m_isServer = true;
foreach (string version in new[] { "1.0.3", "1.0.2" })
{
	ZRpc peer = new ZRpc();
	peer.Register<ZPackage>("MinecraftAdditions_VersionCheck", (rpc, package) => Console.WriteLine($"Peer {version} receives the version {package.ReadString()}"));
	peer.Register<int>("Error", (rpc, status) => Console.WriteLine($"Peer {version} receives Error {status}"));
	server.OnNewConnection(new ZNetPeer { m_rpc = new ZRpc(peer) });
	ZPackage package = new ZPackage();
	package.Write(version);
	peer.Invoke("MinecraftAdditions_VersionCheck", package);
}

UnityEngine.Object.Destroy(Chainloader.Plugins[0]);
