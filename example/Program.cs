// The start: does the loader's part and the game's part that the plug-in needs, no more.
using System;
using System.Linq;
using BepInEx.Bootstrap;
using MinecraftAdditions;
using UnityEngine;

// Adds each plug-in type of the plug-in's assembly to the loader's manager object, which sends it
// Awake; this happens before the game's ZNetScene and ObjectDB exist.
Chainloader.LoadPlugins(typeof(MinecraftAdditionsPlugin).Assembly);

GameObject game = new GameObject("Game");
game.AddComponent<ZNetScene>();
game.AddComponent<ObjectDB>();
Console.WriteLine($"{ZNetScene.instance.m_prefabs.Count} prefabs in ZNetScene");
// GetPrefab's result is used unchecked, so a missing "ma_hammer" prefab or ItemDrop throws here.
foreach (GameObject prefab in ZNetScene.instance.GetPrefab("ma_hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces.m_pieces)
{
	Piece piece = prefab.GetComponent<Piece>();
	Console.WriteLine($"Piece {piece.m_name}, {piece.m_category}, station {piece.m_craftingStation?.gameObject.name ?? "none"}: {Costs(piece.m_resources)}");
}
foreach (Recipe recipe in ObjectDB.instance.m_recipes)
{
	Console.WriteLine($"Recipe {recipe.m_item.gameObject.name} x{recipe.m_amount}, station {recipe.m_craftingStation?.gameObject.name ?? "none"} level {recipe.m_minStationLevel}, enabled {recipe.m_enabled}: {Costs(recipe.m_resources)}");
}

ZNet server = new GameObject("ZNet").AddComponent<ZNet>();
server.m_isServer = true;
// Each run stands for one client: a new ZRpc whose handlers print what the server sends back,
// handed to the server in a ZNetPeer before it sends its own version.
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

// Destroy takes the plug-in component off the manager object and sends it OnDestroy.
UnityEngine.Object.Destroy(Chainloader.Plugins[0]);

// Joins each requirement as "name amount (+perLevel a level, recover flag)" with ", "; an empty
// array gives an empty string.
static string Costs(Piece.Requirement[] resources)
{
	return string.Join(", ", resources.Select(resource => $"{resource.m_resItem.gameObject.name} {resource.m_amount} (+{resource.m_amountPerLevel} a level, recover {resource.m_recover})"));
}
