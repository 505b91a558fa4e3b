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
	[BepInPlugin(ModGUID, ModName, ModVersion)]
	public class MinecraftAdditionsPlugin : BaseUnityPlugin
	{
		public enum Toggle
		{
			On = 1,
			Off = 0
		}

		internal const string ModName = "MinecraftAdditions";

		internal const string ModVersion = "1.0.3";

		internal const string Author = "WelriDor";

		private const string ModGUID = "WelriDor.MinecraftAdditions";

		private static string ConfigFileName;

		private static string ConfigFileFullPath;

		internal static string ConnectionError;

		private readonly Harmony _harmony = new Harmony(ModGUID);

		public static readonly ManualLogSource MinecraftAdditionsLogger;

		private static readonly ConfigSync ConfigSync;

		private static ConfigEntry<Toggle> _serverConfigLocked;

		private FileSystemWatcher? _configWatcher;

		public void Awake()
		{
			_serverConfigLocked = config("1 - General", "Lock Configuration", Toggle.On, "If on, the configuration is locked and can be changed by server admins only.");
			ConfigSync.AddLockingConfigEntry(_serverConfigLocked);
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
			BuildPiece.ConfigurationEnabled = true;
			BuildPiece piece = new BuildPiece("ma_bundle", "ma_workbench", "assets");
			piece.Name.English("Minecraft Workbench");
			piece.Description.English("");
			piece.RequiredItems.Add("Wood", 10, true);
			piece.Category.Set(BuildPieceCategory.Crafting);
			piece.Tool.Add("ma_hammer");
			piece.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece2 = new BuildPiece("ma_bundle", "ma_forge", "assets");
			piece2.Name.English("Minecraft Forge");
			piece2.Description.English("");
			piece2.RequiredItems.Add("Wood", 10, true);
			piece2.RequiredItems.Add("Stone", 5, true);
			piece2.RequiredItems.Add("Coal", 5, true);
			piece2.RequiredItems.Add("Copper", 5, true);
			piece2.Category.Set(BuildPieceCategory.Crafting);
			piece2.Tool.Add("ma_hammer");
			piece2.Crafting.Set("ma_workbench");
			piece2.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece3 = new BuildPiece("ma_bundle", "ma_kiln", "assets");
			piece3.Name.English("Minecraft Kiln");
			piece3.Description.English("");
			piece3.RequiredItems.Add("Stone", 20, true);
			piece3.RequiredItems.Add("SurtlingCore", 5, true);
			piece3.Category.Set(BuildPieceCategory.Crafting);
			piece3.Tool.Add("ma_hammer");
			piece3.Crafting.Set("ma_workbench");
			piece3.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece4 = new BuildPiece("ma_bundle", "ma_smelter", "assets");
			piece4.Name.English("Minecraft Smelter");
			piece4.Description.English("");
			piece4.RequiredItems.Add("Stone", 20, true);
			piece4.RequiredItems.Add("SurtlingCore", 5, true);
			piece4.Category.Set(BuildPieceCategory.Crafting);
			piece4.Tool.Add("ma_hammer");
			piece4.Crafting.Set("ma_workbench");
			piece4.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece5 = new BuildPiece("ma_bundle", "ma_chest", "assets");
			piece5.Name.English("Minecraft Chest");
			piece5.Description.English("Store your valuables in this cute Minecraft chest!");
			piece5.RequiredItems.Add("Wood", 20, true);
			piece5.Category.Set(BuildPieceCategory.Furniture);
			piece5.Tool.Add("ma_hammer");
			piece5.Crafting.Set("ma_workbench");
			piece5.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece6 = new BuildPiece("ma_bundle", "ma_chest_personal", "assets");
			piece6.Name.English("Minecraft Chest Personal");
			piece6.Description.English("Store your valuables in this cute Minecraft chest!");
			piece6.RequiredItems.Add("Wood", 10, true);
			piece6.RequiredItems.Add("Iron", 8, true);
			piece6.Category.Set(BuildPieceCategory.Furniture);
			piece6.Tool.Add("ma_hammer");
			piece6.Crafting.Set("ma_workbench");
			piece6.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece7 = new BuildPiece("ma_bundle", "ma_bedred", "assets");
			piece7.Name.English("Minecraft Bed Red");
			piece7.Description.English("A minecraft bed with red covers!");
			piece7.RequiredItems.Add("Wood", 10, true);
			piece7.RequiredItems.Add("Mushroom", 5, true);
			piece7.Category.Set(BuildPieceCategory.Furniture);
			piece7.Tool.Add("ma_hammer");
			piece7.Crafting.Set("ma_workbench");
			piece7.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece8 = new BuildPiece("ma_bundle", "ma_bedblue", "assets");
			piece8.Name.English("Minecraft Bed Blue");
			piece8.Description.English("A minecraft bed with blue covers!");
			piece8.RequiredItems.Add("Wood", 10, true);
			piece8.RequiredItems.Add("Blueberries", 5, true);
			piece8.Category.Set(BuildPieceCategory.Furniture);
			piece8.Tool.Add("ma_hammer");
			piece8.Crafting.Set("ma_workbench");
			piece8.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece9 = new BuildPiece("ma_bundle", "ma_bedgreen", "assets");
			piece9.Name.English("Minecraft Bed Green");
			piece9.Description.English("A minecraft bed with green covers!");
			piece9.RequiredItems.Add("Wood", 10, true);
			piece9.RequiredItems.Add("Guck", 5, true);
			piece9.Category.Set(BuildPieceCategory.Furniture);
			piece9.Tool.Add("ma_hammer");
			piece9.Crafting.Set("ma_workbench");
			piece9.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece10 = new BuildPiece("ma_bundle", "ma_bedpink", "assets");
			piece10.Name.English("Minecraft Bed Pink");
			piece10.Description.English("A minecraft bed with pink covers!");
			piece10.RequiredItems.Add("Wood", 10, true);
			piece10.RequiredItems.Add("Raspberry", 5, true);
			piece10.Category.Set(BuildPieceCategory.Furniture);
			piece10.Tool.Add("ma_hammer");
			piece10.Crafting.Set("ma_workbench");
			piece10.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece11 = new BuildPiece("ma_bundle", "ma_bedpurple", "assets");
			piece11.Name.English("Minecraft Bed Purple");
			piece11.Description.English("A minecraft bed with purple covers!");
			piece11.RequiredItems.Add("Wood", 10, true);
			piece11.RequiredItems.Add("Mushroom", 2, true);
			piece11.RequiredItems.Add("Blueberries", 2, true);
			piece11.Category.Set(BuildPieceCategory.Furniture);
			piece11.Tool.Add("ma_hammer");
			piece11.Crafting.Set("ma_workbench");
			piece11.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece12 = new BuildPiece("ma_bundle", "ma_bedorange", "assets");
			piece12.Name.English("Minecraft Bed Orange");
			piece12.Description.English("A minecraft bed with orange covers!");
			piece12.RequiredItems.Add("Wood", 10, true);
			piece12.RequiredItems.Add("Carrot", 5, true);
			piece12.Category.Set(BuildPieceCategory.Furniture);
			piece12.Tool.Add("ma_hammer");
			piece12.Crafting.Set("ma_workbench");
			piece12.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece13 = new BuildPiece("ma_bundle", "ma_bedyellow", "assets");
			piece13.Name.English("Minecraft Bed Yellow");
			piece13.Description.English("A minecraft bed with yellow covers!");
			piece13.RequiredItems.Add("Wood", 10, true);
			piece13.RequiredItems.Add("Dandelion", 5, true);
			piece13.Category.Set(BuildPieceCategory.Furniture);
			piece13.Tool.Add("ma_hammer");
			piece13.Crafting.Set("ma_workbench");
			piece13.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			BuildPiece piece14 = new BuildPiece("ma_bundle", "ma_bedcosmic", "assets");
			piece14.Name.English("Minecraft Bed Cosmic");
			piece14.Description.English("A minecraft bed with cosmic covers!");
			piece14.RequiredItems.Add("Wood", 10, true);
			piece14.RequiredItems.Add("Thunderstone", 5, true);
			piece14.Category.Set(BuildPieceCategory.Furniture);
			piece14.Tool.Add("ma_hammer");
			piece14.Crafting.Set("ma_workbench");
			piece14.SpecialProperties = new SpecialProperties
			{
				AdminOnly = false,
				NoConfig = false
			};
			Item item = new Item("ma_bundle", "ma_hammer", "assets");
			item.Name.English("Minecraft Hammer");
			item.Description.English("Minecraft in Valheim?!");
			item.Crafting.Add(CraftingTable.Workbench, 1);
			item.RequiredItems.Add("Wood", 3, 0);
			item.RequiredItems.Add("Stone", 2, 0);
			item.CraftAmount = 1;
			Item item2 = new Item("ma_bundle", "ma_pickaxe_gold", "assets");
			item2.Name.English("Minecraft Gold Pickaxe");
			item2.Description.English("");
			item2.Crafting.Add(CraftingTable.Forge, 1);
			item2.RequiredItems.Add("RoundLog", 3, 0);
			item2.RequiredItems.Add("Bronze", 10, 0);
			item2.RequiredItems.Add("AmberPearl", 5, 0);
			item2.RequiredUpgradeItems.Add("RoundLog", 1, 0);
			item2.RequiredUpgradeItems.Add("Bronze", 5, 0);
			item2.RequiredUpgradeItems.Add("AmberPearl", 1, 0);
			item2.CraftAmount = 1;
			Item item3 = new Item("ma_bundle", "ma_pickaxe_iron", "assets");
			item3.Name.English("Minecraft Iron Pickaxe");
			item3.Description.English("");
			item3.Crafting.Add(CraftingTable.Forge, 2);
			item3.RequiredItems.Add("RoundLog", 3, 0);
			item3.RequiredItems.Add("Iron", 20, 0);
			item3.RequiredUpgradeItems.Add("RoundLog", 1, 0);
			item3.RequiredUpgradeItems.Add("Iron", 10, 0);
			item3.CraftAmount = 1;
			Item item4 = new Item("ma_bundle", "ma_pickaxe_diamond", "assets");
			item4.Name.English("Minecraft Diamond Pickaxe");
			item4.Description.English("");
			item4.Crafting.Add(CraftingTable.Forge, 3);
			item4.RequiredItems.Add("ElderBark", 10, 0);
			item4.RequiredItems.Add("Silver", 10, 0);
			item4.RequiredItems.Add("Crystal", 5, 0);
			item4.RequiredUpgradeItems.Add("ElderBark", 5, 0);
			item4.RequiredUpgradeItems.Add("Silver", 5, 0);
			item4.RequiredUpgradeItems.Add("Crystal", 5, 0);
			item4.CraftAmount = 1;
			Item item5 = new Item("ma_bundle", "ma_pickaxe_netherite", "assets");
			item5.Name.English("Minecraft Netherite Pickaxe");
			item5.Description.English("");
			item5.Crafting.Add(CraftingTable.Forge, 3);
			item5.RequiredItems.Add("FineWood", 10, 0);
			item5.RequiredItems.Add("BlackMetal", 25, 0);
			item5.RequiredItems.Add("Tar", 10, 0);
			item5.RequiredUpgradeItems.Add("FineWood", 5, 0);
			item5.RequiredUpgradeItems.Add("BlackMetal", 15, 0);
			item5.RequiredUpgradeItems.Add("Tar", 5, 0);
			item5.CraftAmount = 1;
			Item item6 = new Item("ma_bundle", "ma_axe_stone", "assets");
			item6.Name.English("Minecraft Stone Axe");
			item6.Description.English("");
			item6.Crafting.Add(CraftingTable.Workbench, 1);
			item6.RequiredItems.Add("Wood", 4, 0);
			item6.RequiredItems.Add("Flint", 4, 0);
			item6.RequiredUpgradeItems.Add("LeatherScraps", 2, 0);
			item6.RequiredUpgradeItems.Add("Flint", 2, 0);
			item6.CraftAmount = 1;
			Item item7 = new Item("ma_bundle", "ma_axe_gold", "assets");
			item7.Name.English("Minecraft Gold Axe");
			item7.Description.English("");
			item7.Crafting.Add(CraftingTable.Forge, 1);
			item7.RequiredItems.Add("Wood", 4, 0);
			item7.RequiredItems.Add("Bronze", 8, 0);
			item7.RequiredItems.Add("LeatherScraps", 2, 0);
			item7.RequiredUpgradeItems.Add("Bronze", 4, 0);
			item7.RequiredUpgradeItems.Add("LeatherScraps", 1, 0);
			item7.CraftAmount = 1;
			Item item8 = new Item("ma_bundle", "ma_axe_iron", "assets");
			item8.Name.English("Minecraft Iron Axe");
			item8.Description.English("");
			item8.Crafting.Add(CraftingTable.Forge, 2);
			item8.RequiredItems.Add("Wood", 4, 0);
			item8.RequiredItems.Add("Iron", 20, 0);
			item8.RequiredItems.Add("LeatherScraps", 2, 0);
			item8.RequiredUpgradeItems.Add("Iron", 10, 0);
			item8.RequiredUpgradeItems.Add("LeatherScraps", 1, 0);
			item8.CraftAmount = 1;
			Item item9 = new Item("ma_bundle", "ma_axe_diamond", "assets");
			item9.Name.English("Minecraft Diamond Axe");
			item9.Description.English("");
			item9.Crafting.Add(CraftingTable.Forge, 3);
			item9.RequiredItems.Add("ElderBark", 12, 0);
			item9.RequiredItems.Add("Silver", 24, 0);
			item9.RequiredItems.Add("WolfFang", 6, 0);
			item9.RequiredUpgradeItems.Add("ElderBark", 6, 0);
			item9.RequiredUpgradeItems.Add("Silver", 12, 0);
			item9.RequiredUpgradeItems.Add("WolfFang", 3, 0);
			item9.CraftAmount = 1;
			Item item10 = new Item("ma_bundle", "ma_axe_netherite", "assets");
			item10.Name.English("Minecraft Netherite Axe");
			item10.Description.English("");
			item10.Crafting.Add(CraftingTable.Forge, 3);
			item10.RequiredItems.Add("FineWood", 6, 0);
			item10.RequiredItems.Add("BlackMetal", 20, 0);
			item10.RequiredItems.Add("LinenThread", 5, 0);
			item10.RequiredUpgradeItems.Add("BlackMetal", 10, 0);
			item10.RequiredUpgradeItems.Add("LinenThread", 5, 0);
			item10.CraftAmount = 1;
			Item item11 = new Item("ma_bundle", "ma_trident", "assets");
			item11.Name.English("Minecraft Trident");
			item11.Description.English("");
			item11.Crafting.Add(CraftingTable.Forge, 3);
			item11.RequiredItems.Add("Silver", 30, 0);
			item11.RequiredItems.Add("ElderBark", 12, 0);
			item11.RequiredItems.Add("SerpentScale", 20, 0);
			item11.RequiredItems.Add("TrophySerpent", 1, 0);
			item11.RequiredUpgradeItems.Add("Silver", 15, 0);
			item11.RequiredUpgradeItems.Add("ElderBark", 6, 0);
			item11.RequiredUpgradeItems.Add("SerpentScale", 10, 0);
			item11.CraftAmount = 1;
			_harmony.PatchAll(Assembly.GetExecutingAssembly());
			SetupWatcher();
		}

		private void OnDestroy()
		{
			Config.Save();
		}

		private void SetupWatcher()
		{
			_configWatcher = new FileSystemWatcher(Paths.ConfigPath, ConfigFileName);
			_configWatcher.Changed += ReadConfigValues;
			_configWatcher.Created += ReadConfigValues;
			_configWatcher.Renamed += ReadConfigValues;
			_configWatcher.IncludeSubdirectories = true;
			_configWatcher.SynchronizingObject = ThreadingHelper.SynchronizingObject;
			_configWatcher.EnableRaisingEvents = true;
		}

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

		private ConfigEntry<T> config<T>(string group, string name, T value, ConfigDescription description, bool synchronizedSetting = true)
		{
			ConfigDescription extendedDescription = new ConfigDescription(description.Description + (synchronizedSetting ? " [Synced with Server]" : " [Not Synced with Server]"), description.AcceptableValues, description.Tags);
			ConfigEntry<T> result = Config.Bind(group, name, value, extendedDescription);
			ConfigSync.AddConfigEntry(result).SynchronizedConfig = synchronizedSetting;
			return result;
		}

		private ConfigEntry<T> config<T>(string group, string name, T value, string description, bool synchronizedSetting = true)
		{
			return config(group, name, value, new ConfigDescription(description), synchronizedSetting);
		}

		static MinecraftAdditionsPlugin()
		{
			ConfigFileName = ModGUID + ".cfg";
			ConfigFileFullPath = Paths.ConfigPath + Path.DirectorySeparatorChar + ConfigFileName;
			ConnectionError = "";
			MinecraftAdditionsLogger = BepInEx.Logging.Logger.CreateLogSource(ModName);
			ConfigSync = new ConfigSync(ModGUID)
			{
				DisplayName = ModName,
				CurrentVersion = ModVersion,
				MinimumRequiredVersion = ModVersion
			};
			_serverConfigLocked = null!;
		}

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
				return "# Acceptable values: " + string.Join(", ", KeyboardShortcut.AllKeyCodes);
			}
		}
	}
}
