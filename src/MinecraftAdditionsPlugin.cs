/*
 * Sets up the mod when it loads. The static constructor creates the config file name and path, the
 * logger and the server-synced ConfigSync before any instance code runs. Awake then binds the lock
 * setting, registers prefabs from one asset bundle, declares build pieces and craftable items with
 * their costs, applies every Harmony patch in the assembly and starts watching the config file.
 * Pieces and items refer to each other only by prefab name: every piece needs the "ma_hammer" item
 * as its tool, and every piece except the workbench needs "ma_workbench" nearby. Edits to the
 * config file on disk reach the game through the watcher, and OnDestroy writes the current values
 * back.
 */
#nullable enable
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using ItemManager;
using JetBrains.Annotations;
using PieceManager;
using ServerSync;
using UnityEngine;

namespace MinecraftAdditions
{
	/// <summary>
	/// BepInEx identifies the plugin by ModGUID. The Harmony instance and ConfigSync use the same
	/// string, and the config file name is built from it, so changing it also changes where
	/// settings are saved.
	/// </summary>
	[BepInPlugin(ModGUID, ModName, ModVersion)]
	public class MinecraftAdditionsPlugin : BaseUnityPlugin
	{
		/// <summary>
		/// The explicit values keep On = 1 and Off = 0 even if the members are reordered. The
		/// config file stores the member name.
		/// </summary>
		public enum Toggle
		{
			On = 1,
			Off = 0
		}

		internal const string ModName = "MinecraftAdditions";

		/// <summary>
		/// Written into the version-check package on each new connection, and used as both
		/// ConfigSync's current version and its minimum required version.
		/// </summary>
		internal const string ModVersion = "1.0.3";

		internal const string Author = "WelriDor";

		private const string ModGUID = "WelriDor.MinecraftAdditions";

		/// <summary>
		/// Assigned in the static constructor as ModGUID plus ".cfg". The watcher uses it as its
		/// file-name filter.
		/// </summary>
		private static string ConfigFileName;

		/// <summary>
		/// The BepInEx config folder joined with ConfigFileName. ReadConfigValues checks that this
		/// file exists before it reloads.
		/// </summary>
		private static string ConfigFileFullPath;

		internal static string ConnectionError;

		/// <summary>
		/// Created together with the plugin instance. Awake uses it to apply every [HarmonyPatch]
		/// class in this assembly, including the two in Patches.cs.
		/// </summary>
		private readonly Harmony _harmony = new Harmony(ModGUID);

		/// <summary>
		/// Static and assigned in the static constructor, so the patch classes can log through it
		/// without holding a plugin instance.
		/// </summary>
		public static readonly ManualLogSource MinecraftAdditionsLogger;

		/// <summary>
		/// Shared sync object. config&lt;T&gt; registers each bound entry with it, and Awake
		/// registers the lock entry as its locking entry.
		/// </summary>
		private static readonly ConfigSync ConfigSync;

		/// <summary>
		/// Really assigned in Awake. The static constructor sets it to null! only to satisfy
		/// nullable analysis, so it holds null until Awake runs.
		/// </summary>
		private static ConfigEntry<Toggle> _serverConfigLocked;

		/// <summary>
		/// Nullable because it is created only in SetupWatcher at the end of Awake. Keeping it in a
		/// field keeps the watcher object referenced for as long as the plugin lives.
		/// </summary>
		private FileSystemWatcher? _configWatcher;

		/// <summary>
		/// Runs once when Unity starts the plugin component. The lock entry is bound and registered
		/// first, then the prefabs, pieces and items are declared, and only after all of them does
		/// Awake apply the patches and start the watcher.
		/// </summary>
		public void Awake()
		{
			// Binds a synced Toggle in section "1 - General" with a default of On. config<T>
			// appends " [Synced with Server]" to the description.
			_serverConfigLocked = config("1 - General", "Lock Configuration", Toggle.On, "If on, the configuration is locked and can be changed by server admins only.");
			// Registers the already-bound entry as ConfigSync's locking entry, which matches its
			// description: while it is On, the settings are to be changed by server admins only.
			ConfigSync.AddLockingConfigEntry(_serverConfigLocked);
			// Every prefab in this block comes from bundle "ma_bundle" in folder "assets" and is
			// registered by name before any piece or item is created.
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_build_hammer_default", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_build_hammer_wood", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_build_hammer_stone", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_build_hammer_metal", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_build_hammer_crystal", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_gui_craftitem_workbench", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_gui_craftitem_workbench_end", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_gui_repairitem_workbench", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_gui_craftitem_forge", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_gui_craftitem_forge_end", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_gui_repairitem_forge", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_club_hit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_rock_hit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_club_swing", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_metal_blocked", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_wood_destroyed", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_rock_destroyed", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_chest_open", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_chest_close", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_kiln_addore", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_kiln_produce", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_smelter_add", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_smelter_produce", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_pickaxe_hit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_pickaxe_swing", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_spear_hit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_spear_throw", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_spear_poke", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_arrow_hit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_axe_swing", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "sfx_minecraft_axe_flint_hit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "fx_minecraft_block_camshake", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "fx_minecraft_hit_camshake", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "fx_minecraft_swing_camshake", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_rockhit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_rockdestroyed", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_hitsparks", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_blocked", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_place_workbench", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_place_forge", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_place_charcoalkiln", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_kiln_addore", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_kiln_produce", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_place_smelter", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_smelter_addfuel", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_smelter_addore", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_smelter_produce", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_place_bed", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_place_chest", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_sawdust", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_arrowhit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_place_digg", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "vfx_minecraft_clubhit", "assets");
			PrefabManager.RegisterPrefab("ma_bundle", "ma_trident_projectile", "assets");
			// Set before the first BuildPiece is constructed, so each piece below is created with
			// configuration enabled. Each piece also sets NoConfig = false.
			BuildPiece.ConfigurationEnabled = true;
			// The root station. It costs only wood, is built with the hammer, and sets no Crafting
			// station, so nothing has to be nearby to place it.
			BuildPiece workbench = new BuildPiece("ma_bundle", "ma_workbench", "assets");
			workbench.Name.English("Minecraft Workbench");
			workbench.Description.English("");
			// Every piece requirement in this file passes true as the third argument.
			workbench.RequiredItems.Add("Wood", 10, true);
			workbench.Category.Set(BuildPieceCategory.Crafting);
			// The name has to match the Item created from prefab "ma_hammer" later in Awake, or
			// the piece has no tool that can build it.
			workbench.Tool.Add("ma_hammer");
			// Every piece in this file uses the same settings: AdminOnly and NoConfig are both
			// false.
			workbench.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			// Costs 10 Wood, 5 Stone, 5 Coal and 5 Copper, the most varied piece cost in this
			// file.
			BuildPiece forge = new BuildPiece("ma_bundle", "ma_forge", "assets");
			forge.Name.English("Minecraft Forge");
			forge.Description.English("");
			forge.RequiredItems.Add("Wood", 10, true);
			forge.RequiredItems.Add("Stone", 5, true);
			forge.RequiredItems.Add("Coal", 5, true);
			forge.RequiredItems.Add("Copper", 5, true);
			forge.Category.Set(BuildPieceCategory.Crafting);
			forge.Tool.Add("ma_hammer");
			// Requires the "ma_workbench" piece declared above to be nearby when placing. If that
			// piece's prefab name changes, this name and every other Crafting.Set call must change
			// with it.
			forge.Crafting.Set("ma_workbench");
			forge.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			// The kiln and the smelter below have identical costs, tool and station, and differ
			// only in prefab and name.
			BuildPiece kiln = new BuildPiece("ma_bundle", "ma_kiln", "assets");
			kiln.Name.English("Minecraft Kiln");
			kiln.Description.English("");
			kiln.RequiredItems.Add("Stone", 20, true);
			kiln.RequiredItems.Add("SurtlingCore", 5, true);
			kiln.Category.Set(BuildPieceCategory.Crafting);
			kiln.Tool.Add("ma_hammer");
			kiln.Crafting.Set("ma_workbench");
			kiln.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece smelter = new BuildPiece("ma_bundle", "ma_smelter", "assets");
			smelter.Name.English("Minecraft Smelter");
			smelter.Description.English("");
			smelter.RequiredItems.Add("Stone", 20, true);
			smelter.RequiredItems.Add("SurtlingCore", 5, true);
			smelter.Category.Set(BuildPieceCategory.Crafting);
			smelter.Tool.Add("ma_hammer");
			smelter.Crafting.Set("ma_workbench");
			smelter.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			// The standard chest costs 20 Wood. The personal chest below reuses its description
			// but costs 10 Wood and 8 Iron.
			BuildPiece chest = new BuildPiece("ma_bundle", "ma_chest", "assets");
			chest.Name.English("Minecraft Chest");
			chest.Description.English("Store your valuables in this cute Minecraft chest!");
			chest.RequiredItems.Add("Wood", 20, true);
			chest.Category.Set(BuildPieceCategory.Furniture);
			chest.Tool.Add("ma_hammer");
			chest.Crafting.Set("ma_workbench");
			chest.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece chestPersonal = new BuildPiece("ma_bundle", "ma_chest_personal", "assets");
			chestPersonal.Name.English("Minecraft Chest Personal");
			chestPersonal.Description.English("Store your valuables in this cute Minecraft chest!");
			chestPersonal.RequiredItems.Add("Wood", 10, true);
			chestPersonal.RequiredItems.Add("Iron", 8, true);
			chestPersonal.Category.Set(BuildPieceCategory.Furniture);
			chestPersonal.Tool.Add("ma_hammer");
			chestPersonal.Crafting.Set("ma_workbench");
			chestPersonal.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			// The eight beds follow one pattern: 10 Wood plus 5 of one colour material, placed
			// with the hammer near a workbench. Purple is the exception.
			BuildPiece bedRed = new BuildPiece("ma_bundle", "ma_bedred", "assets");
			bedRed.Name.English("Minecraft Bed Red");
			bedRed.Description.English("A minecraft bed with red covers!");
			bedRed.RequiredItems.Add("Wood", 10, true);
			bedRed.RequiredItems.Add("Mushroom", 5, true);
			bedRed.Category.Set(BuildPieceCategory.Furniture);
			bedRed.Tool.Add("ma_hammer");
			bedRed.Crafting.Set("ma_workbench");
			bedRed.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece bedBlue = new BuildPiece("ma_bundle", "ma_bedblue", "assets");
			bedBlue.Name.English("Minecraft Bed Blue");
			bedBlue.Description.English("A minecraft bed with blue covers!");
			bedBlue.RequiredItems.Add("Wood", 10, true);
			bedBlue.RequiredItems.Add("Blueberries", 5, true);
			bedBlue.Category.Set(BuildPieceCategory.Furniture);
			bedBlue.Tool.Add("ma_hammer");
			bedBlue.Crafting.Set("ma_workbench");
			bedBlue.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece bedGreen = new BuildPiece("ma_bundle", "ma_bedgreen", "assets");
			bedGreen.Name.English("Minecraft Bed Green");
			bedGreen.Description.English("A minecraft bed with green covers!");
			bedGreen.RequiredItems.Add("Wood", 10, true);
			bedGreen.RequiredItems.Add("Guck", 5, true);
			bedGreen.Category.Set(BuildPieceCategory.Furniture);
			bedGreen.Tool.Add("ma_hammer");
			bedGreen.Crafting.Set("ma_workbench");
			bedGreen.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece bedPink = new BuildPiece("ma_bundle", "ma_bedpink", "assets");
			bedPink.Name.English("Minecraft Bed Pink");
			bedPink.Description.English("A minecraft bed with pink covers!");
			bedPink.RequiredItems.Add("Wood", 10, true);
			bedPink.RequiredItems.Add("Raspberry", 5, true);
			bedPink.Category.Set(BuildPieceCategory.Furniture);
			bedPink.Tool.Add("ma_hammer");
			bedPink.Crafting.Set("ma_workbench");
			bedPink.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			// The only bed that takes two colour materials, 2 Mushroom and 2 Blueberries, which
			// are the materials of the red and blue beds.
			BuildPiece bedPurple = new BuildPiece("ma_bundle", "ma_bedpurple", "assets");
			bedPurple.Name.English("Minecraft Bed Purple");
			bedPurple.Description.English("A minecraft bed with purple covers!");
			bedPurple.RequiredItems.Add("Wood", 10, true);
			bedPurple.RequiredItems.Add("Mushroom", 2, true);
			bedPurple.RequiredItems.Add("Blueberries", 2, true);
			bedPurple.Category.Set(BuildPieceCategory.Furniture);
			bedPurple.Tool.Add("ma_hammer");
			bedPurple.Crafting.Set("ma_workbench");
			bedPurple.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece bedOrange = new BuildPiece("ma_bundle", "ma_bedorange", "assets");
			bedOrange.Name.English("Minecraft Bed Orange");
			bedOrange.Description.English("A minecraft bed with orange covers!");
			bedOrange.RequiredItems.Add("Wood", 10, true);
			bedOrange.RequiredItems.Add("Carrot", 5, true);
			bedOrange.Category.Set(BuildPieceCategory.Furniture);
			bedOrange.Tool.Add("ma_hammer");
			bedOrange.Crafting.Set("ma_workbench");
			bedOrange.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece bedYellow = new BuildPiece("ma_bundle", "ma_bedyellow", "assets");
			bedYellow.Name.English("Minecraft Bed Yellow");
			bedYellow.Description.English("A minecraft bed with yellow covers!");
			bedYellow.RequiredItems.Add("Wood", 10, true);
			bedYellow.RequiredItems.Add("Dandelion", 5, true);
			bedYellow.Category.Set(BuildPieceCategory.Furniture);
			bedYellow.Tool.Add("ma_hammer");
			bedYellow.Crafting.Set("ma_workbench");
			bedYellow.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			// Costs 10 Wood plus 5 Thunderstone, the one bed whose extra material is not a plant
			// or food.
			BuildPiece bedCosmic = new BuildPiece("ma_bundle", "ma_bedcosmic", "assets");
			bedCosmic.Name.English("Minecraft Bed Cosmic");
			bedCosmic.Description.English("A minecraft bed with cosmic covers!");
			bedCosmic.RequiredItems.Add("Wood", 10, true);
			bedCosmic.RequiredItems.Add("Thunderstone", 5, true);
			bedCosmic.Category.Set(BuildPieceCategory.Furniture);
			bedCosmic.Tool.Add("ma_hammer");
			bedCosmic.Crafting.Set("ma_workbench");
			bedCosmic.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			// Items go through ItemManager. Crafting.Add takes a vanilla CraftingTable and a
			// station level, and every RequiredItems.Add in this file passes 0 as its third
			// argument. The hammer is made at a level 1 Workbench from 3 Wood and 2 Stone, so it
			// can be crafted before any mod piece exists, which every piece needs as its tool.
			Item hammer = new Item("ma_bundle", "ma_hammer", "assets");
			hammer.Name.English("Minecraft Hammer");
			hammer.Description.English("Minecraft in Valheim?!");
			hammer.Crafting.Add(CraftingTable.Workbench, 1);
			hammer.RequiredItems.Add("Wood", 3, 0);
			hammer.RequiredItems.Add("Stone", 2, 0);
			// Each craft yields one item. Every item in this file sets 1.
			hammer.CraftAmount = 1;
			// RequiredUpgradeItems lists the cost of raising the quality of an item the player
			// already has. By Forge level the pickaxes go gold at 1, iron at 2, and diamond and
			// netherite at 3.
			Item pickaxeGold = new Item("ma_bundle", "ma_pickaxe_gold", "assets");
			pickaxeGold.Name.English("Minecraft Gold Pickaxe");
			pickaxeGold.Description.English("");
			pickaxeGold.Crafting.Add(CraftingTable.Forge, 1);
			pickaxeGold.RequiredItems.Add("RoundLog", 3, 0);
			pickaxeGold.RequiredItems.Add("Bronze", 10, 0);
			pickaxeGold.RequiredItems.Add("AmberPearl", 5, 0);
			pickaxeGold.RequiredUpgradeItems.Add("RoundLog", 1, 0);
			pickaxeGold.RequiredUpgradeItems.Add("Bronze", 5, 0);
			pickaxeGold.RequiredUpgradeItems.Add("AmberPearl", 1, 0);
			pickaxeGold.CraftAmount = 1;
			Item pickaxeIron = new Item("ma_bundle", "ma_pickaxe_iron", "assets");
			pickaxeIron.Name.English("Minecraft Iron Pickaxe");
			pickaxeIron.Description.English("");
			pickaxeIron.Crafting.Add(CraftingTable.Forge, 2);
			pickaxeIron.RequiredItems.Add("RoundLog", 3, 0);
			pickaxeIron.RequiredItems.Add("Iron", 20, 0);
			pickaxeIron.RequiredUpgradeItems.Add("RoundLog", 1, 0);
			pickaxeIron.RequiredUpgradeItems.Add("Iron", 10, 0);
			pickaxeIron.CraftAmount = 1;
			Item pickaxeDiamond = new Item("ma_bundle", "ma_pickaxe_diamond", "assets");
			pickaxeDiamond.Name.English("Minecraft Diamond Pickaxe");
			pickaxeDiamond.Description.English("");
			pickaxeDiamond.Crafting.Add(CraftingTable.Forge, 3);
			pickaxeDiamond.RequiredItems.Add("ElderBark", 10, 0);
			pickaxeDiamond.RequiredItems.Add("Silver", 10, 0);
			pickaxeDiamond.RequiredItems.Add("Crystal", 5, 0);
			pickaxeDiamond.RequiredUpgradeItems.Add("ElderBark", 5, 0);
			pickaxeDiamond.RequiredUpgradeItems.Add("Silver", 5, 0);
			pickaxeDiamond.RequiredUpgradeItems.Add("Crystal", 5, 0);
			pickaxeDiamond.CraftAmount = 1;
			Item pickaxeNetherite = new Item("ma_bundle", "ma_pickaxe_netherite", "assets");
			pickaxeNetherite.Name.English("Minecraft Netherite Pickaxe");
			pickaxeNetherite.Description.English("");
			pickaxeNetherite.Crafting.Add(CraftingTable.Forge, 3);
			pickaxeNetherite.RequiredItems.Add("FineWood", 10, 0);
			pickaxeNetherite.RequiredItems.Add("BlackMetal", 25, 0);
			pickaxeNetherite.RequiredItems.Add("Tar", 10, 0);
			pickaxeNetherite.RequiredUpgradeItems.Add("FineWood", 5, 0);
			pickaxeNetherite.RequiredUpgradeItems.Add("BlackMetal", 15, 0);
			pickaxeNetherite.RequiredUpgradeItems.Add("Tar", 5, 0);
			pickaxeNetherite.CraftAmount = 1;
			// Besides the hammer, the only tool made at the Workbench. Its upgrade takes
			// LeatherScraps and Flint while its first craft takes Wood and Flint.
			Item axeStone = new Item("ma_bundle", "ma_axe_stone", "assets");
			axeStone.Name.English("Minecraft Stone Axe");
			axeStone.Description.English("");
			axeStone.Crafting.Add(CraftingTable.Workbench, 1);
			axeStone.RequiredItems.Add("Wood", 4, 0);
			axeStone.RequiredItems.Add("Flint", 4, 0);
			axeStone.RequiredUpgradeItems.Add("LeatherScraps", 2, 0);
			axeStone.RequiredUpgradeItems.Add("Flint", 2, 0);
			axeStone.CraftAmount = 1;
			// Wood is only a crafting cost here. An upgrade costs just 4 Bronze and 1
			// LeatherScraps, half of the crafting amounts.
			Item axeGold = new Item("ma_bundle", "ma_axe_gold", "assets");
			axeGold.Name.English("Minecraft Gold Axe");
			axeGold.Description.English("");
			axeGold.Crafting.Add(CraftingTable.Forge, 1);
			axeGold.RequiredItems.Add("Wood", 4, 0);
			axeGold.RequiredItems.Add("Bronze", 8, 0);
			axeGold.RequiredItems.Add("LeatherScraps", 2, 0);
			axeGold.RequiredUpgradeItems.Add("Bronze", 4, 0);
			axeGold.RequiredUpgradeItems.Add("LeatherScraps", 1, 0);
			axeGold.CraftAmount = 1;
			Item axeIron = new Item("ma_bundle", "ma_axe_iron", "assets");
			axeIron.Name.English("Minecraft Iron Axe");
			axeIron.Description.English("");
			axeIron.Crafting.Add(CraftingTable.Forge, 2);
			axeIron.RequiredItems.Add("Wood", 4, 0);
			axeIron.RequiredItems.Add("Iron", 20, 0);
			axeIron.RequiredItems.Add("LeatherScraps", 2, 0);
			axeIron.RequiredUpgradeItems.Add("Iron", 10, 0);
			axeIron.RequiredUpgradeItems.Add("LeatherScraps", 1, 0);
			axeIron.CraftAmount = 1;
			// Each upgrade amount is exactly half the crafting amount: 12 to 6 ElderBark, 24 to 12
			// Silver, 6 to 3 WolfFang.
			Item axeDiamond = new Item("ma_bundle", "ma_axe_diamond", "assets");
			axeDiamond.Name.English("Minecraft Diamond Axe");
			axeDiamond.Description.English("");
			axeDiamond.Crafting.Add(CraftingTable.Forge, 3);
			axeDiamond.RequiredItems.Add("ElderBark", 12, 0);
			axeDiamond.RequiredItems.Add("Silver", 24, 0);
			axeDiamond.RequiredItems.Add("WolfFang", 6, 0);
			axeDiamond.RequiredUpgradeItems.Add("ElderBark", 6, 0);
			axeDiamond.RequiredUpgradeItems.Add("Silver", 12, 0);
			axeDiamond.RequiredUpgradeItems.Add("WolfFang", 3, 0);
			axeDiamond.CraftAmount = 1;
			// FineWood is left out of the upgrade. The upgrade halves BlackMetal from 20 to 10 but
			// keeps LinenThread at 5, the same as the craft.
			Item axeNetherite = new Item("ma_bundle", "ma_axe_netherite", "assets");
			axeNetherite.Name.English("Minecraft Netherite Axe");
			axeNetherite.Description.English("");
			axeNetherite.Crafting.Add(CraftingTable.Forge, 3);
			axeNetherite.RequiredItems.Add("FineWood", 6, 0);
			axeNetherite.RequiredItems.Add("BlackMetal", 20, 0);
			axeNetherite.RequiredItems.Add("LinenThread", 5, 0);
			axeNetherite.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
			axeNetherite.RequiredUpgradeItems.Add("LinenThread", 5, 0);
			axeNetherite.CraftAmount = 1;
			// The costliest item here: 30 Silver, 12 ElderBark, 20 SerpentScale and one
			// TrophySerpent at Forge level 3. The trophy is not on the upgrade list, so it is
			// needed only for the first craft.
			Item trident = new Item("ma_bundle", "ma_trident", "assets");
			trident.Name.English("Minecraft Trident");
			trident.Description.English("");
			trident.Crafting.Add(CraftingTable.Forge, 3);
			trident.RequiredItems.Add("Silver", 30, 0);
			trident.RequiredItems.Add("ElderBark", 12, 0);
			trident.RequiredItems.Add("SerpentScale", 20, 0);
			trident.RequiredItems.Add("TrophySerpent", 1, 0);
			trident.RequiredUpgradeItems.Add("Silver", 15, 0);
			trident.RequiredUpgradeItems.Add("ElderBark", 6, 0);
			trident.RequiredUpgradeItems.Add("SerpentScale", 10, 0);
			trident.CraftAmount = 1;
			// Runs after every piece and item is declared. It picks up each [HarmonyPatch] class
			// in this assembly, among them the hover-name and version-check patches.
			_harmony.PatchAll(Assembly.GetExecutingAssembly());
			// Started last, once the lock entry is bound, so a reload triggered from disk
			// refreshes an entry that already exists.
			SetupWatcher();
		}

		/// <summary>
		/// Writes the current in-memory config values back to the file when the plugin object is
		/// destroyed.
		/// </summary>
		private void OnDestroy()
		{
			Config.Save();
		}

		/// <summary>
		/// Watches the BepInEx config folder for files named ConfigFileName, and reloads on the
		/// Changed, Created and Renamed events. SynchronizingObject routes each event through
		/// BepInEx's threading helper, so ReadConfigValues does not run on the watcher's own
		/// thread.
		/// </summary>
		private void SetupWatcher()
		{
			_configWatcher = new FileSystemWatcher(Paths.ConfigPath, ConfigFileName);
			_configWatcher.Changed += ReadConfigValues;
			_configWatcher.Created += ReadConfigValues;
			_configWatcher.Renamed += ReadConfigValues;
			// Also matches files with the same name in subfolders. ReadConfigValues still reloads
			// only the plugin's own file in the top-level folder.
			_configWatcher.IncludeSubdirectories = true;
			_configWatcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
			_configWatcher.EnableRaisingEvents = true;
		}

		/// <summary>
		/// Ignores which file the event names and checks ConfigFileFullPath instead. If that file
		/// is missing, the event is dropped, and a later Created event for the file triggers the
		/// reload. An exception from Config.Reload is caught and reported as two error lines rather
		/// than thrown from the event handler.
		/// </summary>
		private void ReadConfigValues(object sender, FileSystemEventArgs e)
		{
			if (!File.Exists(ConfigFileFullPath))
			{
				return;
			}
			try
			{
				MinecraftAdditionsLogger.LogDebug("ReadConfigValues called");
				Config.Reload();
			}
			catch
			{
				MinecraftAdditionsLogger.LogError("There was an issue loading your " + ConfigFileName);
				MinecraftAdditionsLogger.LogError("Please check your config entries for spelling and format!");
			}
		}

		/// <summary>
		/// Binds an entry with BepInEx and registers it with ConfigSync, marking it synced or not.
		/// The description gets a suffix: "If on, ... only." becomes "If on, ... only. [Synced with
		/// Server]". Acceptable values and tags are copied unchanged. synchronizedSetting defaults
		/// to true, so a caller must pass false to keep an entry local.
		/// </summary>
		private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedSetting = true)
		{
			ConfigDescription extendedDescription = new ConfigDescription(description.Description + (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"), description.AcceptableValues, description.Tags);
			ConfigEntry<T> result = Config.Bind(group, name, value, extendedDescription);
			ConfigSync.AddConfigEntry(result).SynchronizedConfig = synchronizedSetting;
			return result;
		}

		/// <summary>
		/// Wraps a plain string in a ConfigDescription with no acceptable values or tags, then
		/// delegates to the overload above.
		/// </summary>
		private ConfigEntry<T> config<T>(string group, string name, T value, string description, bool synchronizedSetting = true)
		{
			return config(group, name, value, new ConfigDescription(description), synchronizedSetting);
		}

		/// <summary>
		/// Runs before Awake and before any static member is first read, so the logger, ConfigSync
		/// and file names are ready for the instance and for the patch classes.
		/// </summary>
		static MinecraftAdditionsPlugin()
		{
			ConfigFileName = ModGUID + ".cfg";
			ConfigFileFullPath = Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
			ConnectionError = "";
			MinecraftAdditionsLogger = BepInEx.Logging.Logger.CreateLogSource(ModName);
			// The minimum required version equals the current one, so a peer running an older
			// version of the mod falls below the minimum.
			ConfigSync = new ConfigSync(ModGUID)
			{
				DisplayName = ModName,
				CurrentVersion = ModVersion,
				MinimumRequiredVersion = ModVersion
			};
			_serverConfigLocked = null!;
		}

		/// <summary>
		/// Fields marked [UsedImplicitly] tell JetBrains analysis they are accessed without direct
		/// references in code, so they are not flagged as unused.
		/// </summary>
		private class ConfigurationManagerAttributes
		{
			[UsedImplicitly]
			public int? Order;

			[UsedImplicitly]
			public bool? Browsable;

			[UsedImplicitly]
			public string? Category;

			[UsedImplicitly]
			public Action<ConfigEntryBase>? CustomDrawer;
		}

		/// <summary>
		/// Acceptable-value descriptor for KeyboardShortcut entries. Clamp returns its input
		/// unchanged and IsValid accepts any value, so the type contributes only a description
		/// line.
		/// </summary>
		private class AcceptableShortcuts : AcceptableValueBase
		{
			public AcceptableShortcuts()
				: base(typeof(KeyboardShortcut))
			{
			}

			public override object Clamp(object value)
			{
				return value;
			}

			public override bool IsValid(object value)
			{
				return true;
			}

			public override string ToDescriptionString()
			{
				// Joins every entry of KeyboardShortcut.AllKeyCodes with ", " after a "# " prefix,
				// so the list is written as a comment line in the config file.
				return "# Acceptable values: " + string.Join(", ", KeyboardShortcut.AllKeyCodes);
			}
		}
	}
}
