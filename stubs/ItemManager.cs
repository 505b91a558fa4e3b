// Stand-in for ItemManager, the library that adds items and their recipes to the game: only the members that the plug-in calls.
// Prefabs come from the asset bundle that the calling assembly embeds; each one registered joins ZNetScene when the game starts, each item and its recipes ObjectDB.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using HarmonyLib;
using UnityEngine;

namespace ItemManager
{
	public enum CraftingTable
	{
		Disabled,
		Workbench,
		Forge
	}

	public static class PrefabManager
	{
		private static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

		internal static readonly List<GameObject> prefabs = new List<GameObject>();

		static PrefabManager()
		{
			Harmony harmony = new Harmony("ItemManager");
			harmony.Patch(AccessTools.Method(typeof(ZNetScene), "Awake"), postfix: new HarmonyMethod(typeof(PrefabManager), nameof(AddPrefabs)));
			harmony.Patch(AccessTools.Method(typeof(ObjectDB), "Awake"), postfix: new HarmonyMethod(typeof(Item), nameof(Item.AddItems)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static GameObject RegisterPrefab(string assetBundleFileName, string prefabName, string folderName = "assets")
		{
			return RegisterPrefab(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);
		}

		internal static GameObject RegisterPrefab(Assembly assembly, string assetBundleFileName, string prefabName, string folderName)
		{
			string resource = assembly.GetManifestResourceNames().Single(name => name.EndsWith($"{folderName}.{assetBundleFileName}"));
			if (!bundles.TryGetValue(resource, out AssetBundle assets))
			{
				bundles[resource] = assets = AssetBundle.LoadFromStream(assembly.GetManifestResourceStream(resource));
			}
			GameObject prefab = assets.LoadAsset<GameObject>(prefabName);
			prefabs.Add(prefab);
			return prefab;
		}

		// The component of the game's prefab of that name, added where the prefab has none.
		internal static T Find<T>(string prefabName) where T : Component
		{
			GameObject prefab = ZNetScene.instance.GetPrefab(prefabName);
			return prefab.GetComponent<T>() ?? prefab.AddComponent<T>();
		}

		private static void AddPrefabs(ZNetScene __instance)
		{
			__instance.m_prefabs.AddRange(prefabs);
		}
	}

	public class LocalizeKey
	{
		private readonly System.Action<string> setText;

		public LocalizeKey(System.Action<string> setText)
		{
			this.setText = setText;
		}

		/// <summary>
		/// In this stub the text goes straight onto the item's or piece's name or description.
		/// ItemManager itself stores it as the English translation of the localization key.
		/// </summary>
		public void English(string text)
		{
			setText(text);
		}
	}

	public class CraftingStationList
	{
		internal readonly List<(CraftingTable table, int level)> Stations = new List<(CraftingTable table, int level)>();

		public void Add(CraftingTable table, int level)
		{
			Stations.Add((table, level));
		}
	}

	public class RequiredResourceList
	{
		internal readonly Dictionary<string, int> Amounts = new Dictionary<string, int>();

		public void Add(string itemName, int amount, int quality = 0)
		{
			Amounts[itemName] = amount;
		}

		internal int Amount(string itemName)
		{
			return Amounts.TryGetValue(itemName, out int amount) ? amount : 0;
		}
	}

	public class Item
	{
		private static readonly List<Item> registeredItems = new List<Item>();

		public readonly GameObject Prefab;

		public readonly LocalizeKey Name;

		public readonly LocalizeKey Description;

		public readonly CraftingStationList Crafting = new CraftingStationList();

		public readonly RequiredResourceList RequiredItems = new RequiredResourceList();

		public readonly RequiredResourceList RequiredUpgradeItems = new RequiredResourceList();

		public int CraftAmount = 1;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Item(string assetBundleFileName, string prefabName, string folderName = "assets")
		{
			Prefab = PrefabManager.RegisterPrefab(Assembly.GetCallingAssembly(), assetBundleFileName, prefabName, folderName);
			ItemDrop.ItemData.SharedData shared = (Prefab.GetComponent<ItemDrop>() ?? Prefab.AddComponent<ItemDrop>()).m_itemData.m_shared;
			Name = new LocalizeKey(text => shared.m_name = text);
			Description = new LocalizeKey(text => shared.m_description = text);
			registeredItems.Add(this);
		}

		internal static void AddItems(ObjectDB __instance)
		{
			foreach (Item item in registeredItems)
			{
				__instance.m_items.Add(item.Prefab);
				foreach ((CraftingTable table, int level) in item.Crafting.Stations)
				{
					__instance.m_recipes.Add(new Recipe
					{
						m_item = item.Prefab.GetComponent<ItemDrop>(),
						m_amount = item.CraftAmount,
						m_enabled = table != CraftingTable.Disabled,
						m_craftingStation = table == CraftingTable.Disabled ? null : PrefabManager.Find<CraftingStation>(table == CraftingTable.Workbench ? "piece_workbench" : "forge"),
						m_minStationLevel = level,
						m_resources = item.RequiredItems.Amounts.Keys.Union(item.RequiredUpgradeItems.Amounts.Keys).Select(itemName => new Piece.Requirement
						{
							m_resItem = PrefabManager.Find<ItemDrop>(itemName),
							m_amount = item.RequiredItems.Amount(itemName),
							m_amountPerLevel = item.RequiredUpgradeItems.Amount(itemName)
						}).ToArray()
					});
				}
			}
		}
	}
}
