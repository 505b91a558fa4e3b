/*
 * Loads the plug-in once through the BepInEx chainloader into a temporary config folder. The tests
 * then check what it writes to its config file, how it reacts to edits on disk, its version
 * handshake with a peer, and what it adds to the game's prefabs, pieces and recipes when a game
 * starts. All tests share that plug-in, its file and the game's static instances, so they run one
 * at a time, and each edit of the file is undone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using MinecraftAdditions;
using UnityEngine;
using Xunit;
using Toggle = MinecraftAdditions.MinecraftAdditionsPlugin.Toggle;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

// The plug-in as the loader loads it, once for all the tests, with its config in a folder of its own.
public class PluginTests
{
	private static readonly MinecraftAdditionsPlugin plugin;

	private static readonly string configFile;

	static PluginTests()
	{
		// ConfigPath must be set before the plug-in loads, because BepInEx puts each plug-in's
		// config file under it. The random folder keeps runs apart.
		Paths.ConfigPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		configFile = Path.Combine(Paths.ConfigPath, "WelriDor.MinecraftAdditions.cfg");
		Chainloader.LoadPlugins(typeof(MinecraftAdditionsPlugin).Assembly);
		plugin = (MinecraftAdditionsPlugin)Chainloader.Plugins[0];
	}

	[Fact]
	public void LoadingBindsTheSyncedLockEntry()
	{
		Assert.Contains("[1 - General]" + Environment.NewLine + Environment.NewLine + "## If on, the configuration is locked and can be changed by server admins only. [Synced with Server]" + Environment.NewLine + "Lock Configuration = On", File.ReadAllText(configFile));
	}

	[Fact]
	public void HoverNameOfAStationUnderAMinecraftPieceOnly()
	{
		// The stub's GetHoverName returns m_name, so the first name can only come from the
		// plug-in. A station whose root piece has another name keeps its own.
		Assert.Equal("Minecraft Workbench", Station("Minecraft Table").GetHoverName());
		Assert.Equal("Workbench", Station("Stone Table").GetHoverName());
	}

	[Fact]
	public void VersionCheckAcceptsTheSameVersion()
	{
		// ConnectionError is static and outlives each test, so it is cleared first.
		MinecraftAdditionsPlugin.ConnectionError = "";
		Assert.Equal(new[] { "1.0.3" }, Connect(true, "1.0.3"));
		Assert.Equal("", MinecraftAdditionsPlugin.ConnectionError);
	}

	[Fact]
	public void VersionCheckTurnsAnotherVersionAwayOnAServerOnly()
	{
		// On a server, a mismatch sends the peer error status 3 after the version and records both
		// versions.
		Assert.Equal(new[] { "1.0.3", "Error 3" }, Connect(true, "1.0.2"));
		Assert.Equal("MinecraftAdditions installed: 1.0.3, needed: 1.0.2", MinecraftAdditionsPlugin.ConnectionError);
		// Cleared so the next assertion sees only what the client-side call records. There the
		// peer gets no error, but the mismatch is still recorded.
		MinecraftAdditionsPlugin.ConnectionError = "";
		Assert.Equal(new[] { "1.0.3" }, Connect(false, "1.0.4"));
		Assert.Equal("MinecraftAdditions installed: 1.0.3, needed: 1.0.4", MinecraftAdditionsPlugin.ConnectionError);
	}

	[Fact]
	public void AnEditOnDiskIsReadBack()
	{
		// Binding a key that is already bound gives back that entry, so its value follows the
		// file. The default and description here go unused.
		ConfigEntry<Toggle> locked = plugin.Config.Bind("1 - General", "Lock Configuration", Toggle.On, new ConfigDescription(""));
		GC.Collect();
		GC.WaitForPendingFinalizers();
		// The file is read back off the test thread, so each change is polled for. The second edit
		// restores the value that other tests expect.
		Edit("Lock Configuration = On", "Lock Configuration = Off");
		Assert.True(WaitFor(() => locked.Value == Toggle.Off));
		Edit("Lock Configuration = Off", "Lock Configuration = On");
		Assert.True(WaitFor(() => locked.Value == Toggle.On));
	}

	[Fact]
	public void AnUnreadableFileLogsTheErrorLines()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Synchronized, because the error may be written from another thread while this one polls.
		Console.SetOut(TextWriter.Synchronized(log));
		Edit("Lock Configuration = On", "Lock Configuration = Maybe");
		bool logged = WaitFor(() => log.ToString().Contains("[Error:MinecraftAdditions] Please check your config entries for spelling and format!"));
		// The console and the file are restored before any assertion, so a failure leaves neither
		// changed.
		Console.SetOut(console);
		Edit("Lock Configuration = Maybe", "Lock Configuration = On");
		Assert.True(logged);
		Assert.Contains("[Error:MinecraftAdditions] There was an issue loading your WelriDor.MinecraftAdditions.cfg", log.ToString());
	}

	[Fact]
	public void DestroyingThePluginWritesItsConfig()
	{
		File.Delete(configFile);
		// The stub's Destroy sends OnDestroy to the plug-in, so the file just deleted can only
		// come back from that message.
		UnityEngine.Object.Destroy(plugin);
		Assert.Contains("Lock Configuration = On", File.ReadAllText(configFile));
	}

	[Fact]
	public void TheGameGetsTheEffectPrefabs()
	{
		StartGame();
		List<string> names = ZNetScene.instance.m_prefabs.ConvertAll(prefab => prefab.name);
		// Each StartGame builds a new ZNetScene that receives the registered prefabs once, so
		// earlier starts add nothing. The count is 54 effect and projectile prefabs, plus 14
		// pieces and 11 items, giving 79.
		Assert.Equal(54, names.Count(name => name.Contains("fx_minecraft_") || name == "ma_trident_projectile"));
		Assert.Equal(54 + 14 + 11, names.Count);
	}

	[Fact]
	public void TheHammerBuildsEachPieceOnceWithItsSettings()
	{
		// Started twice because the hammer's table lives on the hammer prefab that both starts
		// share. A second setup must not add any piece to it again.
		StartGame();
		StartGame();
		List<GameObject> pieces = ZNetScene.instance.GetPrefab("ma_hammer").GetComponent<ItemDrop>().m_itemData.m_shared.m_buildPieces.m_pieces;
		Assert.Equal(14, pieces.Count);
		Piece forge = pieces.Single(prefab => prefab.name == "ma_forge").GetComponent<Piece>();
		Assert.Equal("Minecraft Forge", forge.m_name);
		Assert.Equal(Piece.PieceCategory.Crafting, forge.m_category);
		Assert.Equal("ma_workbench", forge.m_craftingStation.gameObject.name);
		// Costs formats requirements as the config stores them (item:amount:recover), so this is
		// the forge's default value.
		Assert.Equal("Wood:10:True,Stone:5:True,Coal:5:True,Copper:5:True", Costs(forge.m_resources));
		Assert.All(pieces.Where(prefab => prefab.name.StartsWith("ma_chest")), chest => Assert.Equal("ma_workbench", chest.GetComponent<Piece>().m_craftingStation.gameObject.name));
	}

	[Fact]
	public void ACostEditedInTheConfigIsThePieceCostAtTheNextStart()
	{
		// The first start binds the forge's Crafting Costs entry, so its default text is in the
		// file for the edit to replace.
		StartGame();
		Edit("Crafting Costs = Wood:10:True,Stone:5:True,Coal:5:True,Copper:5:True", "Crafting Costs = Wood:12:False");
		plugin.Config.Reload();
		StartGame();
		// Restored before asserting. The forge keeps Wood:12:False until a later start sets its
		// costs again.
		Edit("Crafting Costs = Wood:12:False", "Crafting Costs = Wood:10:True,Stone:5:True,Coal:5:True,Copper:5:True");
		plugin.Config.Reload();
		Assert.Equal("Wood:12:False", Costs(ZNetScene.instance.GetPrefab("ma_forge").GetComponent<Piece>().m_resources));
	}

	[Fact]
	public void EachItemHasItsRecipe()
	{
		StartGame();
		// Each start makes a new ObjectDB, so items and recipes from earlier starts don't pile up.
		Assert.Equal(11, ObjectDB.instance.m_items.Count);
		Recipe axe = ObjectDB.instance.m_recipes.Single(recipe => recipe.m_item.gameObject.name == "ma_axe_stone");
		Assert.Equal("Minecraft Stone Axe", axe.m_item.m_itemData.m_shared.m_name);
		Assert.True(axe.m_enabled);
		Assert.Equal("piece_workbench", axe.m_craftingStation.gameObject.name);
		Assert.Equal((1, 1), (axe.m_minStationLevel, axe.m_amount));
		// Craft items come first, then upgrade-only ones. LeatherScraps is only an upgrade cost,
		// so its craft amount is 0.
		Assert.Equal("Wood:4+0,Flint:4+2,LeatherScraps:0+2", string.Join(",", axe.m_resources.Select(resource => $"{resource.m_resItem.gameObject.name}:{resource.m_amount}+{resource.m_amountPerLevel}")));
		Recipe hammer = ObjectDB.instance.m_recipes.Single(recipe => recipe.m_item.gameObject.name == "ma_hammer");
		Assert.True(hammer.m_enabled);
		Assert.Equal("piece_workbench", hammer.m_craftingStation.gameObject.name);
	}

	private static void StartGame()
	{
		// ZNetScene must come first: its Awake sets ZNetScene.instance, which the ObjectDB setup
		// uses to find stations and resources.
		GameObject game = new GameObject("Game");
		game.AddComponent<ZNetScene>();
		game.AddComponent<ObjectDB>();
	}

	private static string Costs(Piece.Requirement[] resources)
	{
		return string.Join(",", resources.Select(resource => $"{resource.m_resItem.gameObject.name}:{resource.m_amount}:{resource.m_recover}"));
	}

	private static CraftingStation Station(string pieceName)
	{
		GameObject piece = new GameObject("piece");
		piece.AddComponent<Piece>().m_name = pieceName;
		GameObject child = new GameObject("station");
		// Parenting makes the piece's object the station's transform.root.
		child.transform.parent = piece.transform;
		CraftingStation station = child.AddComponent<CraftingStation>();
		station.m_name = "Workbench";
		return station;
	}

	// A peer connects to this side's ZNet and answers the plug-in's version check with its own version; returns what the peer receives.
	private static List<string> Connect(bool isServer, string version)
	{
		List<string> received = new List<string>();
		ZNet znet = new GameObject("ZNet").AddComponent<ZNet>();
		znet.m_isServer = isServer;
		ZRpc peer = new ZRpc();
		peer.Register<ZPackage>("MinecraftAdditions_VersionCheck", (rpc, package) => received.Add(package.ReadString()));
		peer.Register<int>("Error", (rpc, status) => received.Add("Error " + status));
		znet.OnNewConnection(new ZNetPeer { m_rpc = new ZRpc(peer) });
		ZPackage answer = new ZPackage();
		answer.Write(version);
		// Runs what the plug-in's end registered under the version-check name; a name it never
		// registered is dropped.
		peer.Invoke("MinecraftAdditions_VersionCheck", answer);
		return received;
	}

	private static void Edit(string oldText, string newText)
	{
		File.WriteAllText(configFile, File.ReadAllText(configFile).Replace(oldText, newText));
	}

	private static bool WaitFor(Func<bool> condition)
	{
		// Polls every 50 ms for at most 100 tries (about five seconds). It then checks once more,
		// so a condition met during the last wait still counts.
		for (int i = 0; i < 100 && !condition(); i++)
		{
			Thread.Sleep(50);
		}
		return condition();
	}
}
