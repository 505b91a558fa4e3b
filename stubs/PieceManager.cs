// Stand-in for PieceManager, the library that adds build pieces to the game: only the members that the plug-in calls.
// A piece's prefab comes from its assembly's bundle through the ItemManager stand-in's PrefabManager, which puts it into ZNetScene.
// When ObjectDB starts, each piece gets its costs (from its plug-in's config where ConfigurationEnabled), category and station, and joins its tools' tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using HarmonyLib;
using ItemManager;
using UnityEngine;

namespace PieceManager
{
	public enum BuildPieceCategory
	{
		Crafting,
		Furniture
	}

	public class SpecialProperties
	{
		/// <summary>
		/// AdminOnly is never read in this stub; PieceManager keeps such pieces to admins only.
		/// </summary>
		public bool AdminOnly;

		public bool NoConfig;
	}

	public class RequiredResourcesList
	{
		internal readonly List<string> Costs = new List<string>();

		public void Add(string itemName, int amount, bool recover)
		{
			Costs.Add($"{itemName}:{amount}:{recover}");
		}
	}

	public class BuildingPieceCategory
	{
		internal BuildPieceCategory Category;

		public void Set(BuildPieceCategory category)
		{
			Category = category;
		}
	}

	public class PieceTool
	{
		internal readonly List<string> Tools = new List<string>();

		public void Add(string tool)
		{
			Tools.Add(tool);
		}
	}

	public class CraftingStationList
	{
		internal string Station;

		public void Set(string station)
		{
			Station = station;
		}
	}

	public class BuildPiece
	{
		public static bool ConfigurationEnabled;

		private static readonly List<BuildPiece> registeredPieces = new List<BuildPiece>();

		private readonly Assembly assembly;

		public readonly GameObject Prefab;

		public readonly LocalizeKey Name;

		public readonly LocalizeKey Description;

		public readonly RequiredResourcesList RequiredItems = new RequiredResourcesList();

		public readonly BuildingPieceCategory Category = new BuildingPieceCategory();

		public readonly PieceTool Tool = new PieceTool();

		public readonly CraftingStationList Crafting = new CraftingStationList();

		public SpecialProperties SpecialProperties = new SpecialProperties();

		static BuildPiece()
		{
			new Harmony("PieceManager").Patch(AccessTools.Method(typeof(ObjectDB), "Awake"), postfix: new HarmonyMethod(typeof(BuildPiece), nameof(SetupPieces)));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BuildPiece(string assetBundleFileName, string prefabName, string folderName = "assets")
		{
			assembly = Assembly.GetCallingAssembly();
			Prefab = PrefabManager.RegisterPrefab(assembly, assetBundleFileName, prefabName, folderName);
			Piece piece = Prefab.GetComponent<Piece>() ?? Prefab.AddComponent<Piece>();
			Name = new LocalizeKey(text => piece.m_name = text);
			Description = new LocalizeKey(text => piece.m_description = text);
			registeredPieces.Add(this);
		}

		private static void SetupPieces()
		{
			foreach (BuildPiece buildPiece in registeredPieces)
			{
				Piece piece = buildPiece.Prefab.GetComponent<Piece>();
				string costs = string.Join(",", buildPiece.RequiredItems.Costs);
				if (ConfigurationEnabled && !buildPiece.SpecialProperties.NoConfig)
				{
					BaseUnityPlugin plugin = Chainloader.Plugins.First(loaded => loaded.GetType().Assembly == buildPiece.assembly);
					costs = plugin.Config.Bind(piece.m_name, "Crafting Costs", costs, new ConfigDescription($"Item costs to craft {piece.m_name}, as item:amount:recover, separated by commas")).Value;
				}
				piece.m_resources = costs.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(cost => cost.Split(':')).Select(cost => new Piece.Requirement
				{
					m_resItem = PrefabManager.Find<ItemDrop>(cost[0].Trim()),
					m_amount = int.Parse(cost[1]),
					m_recover = bool.Parse(cost[2])
				}).ToArray();
				piece.m_category = (Piece.PieceCategory)buildPiece.Category.Category;
				piece.m_craftingStation = buildPiece.Crafting.Station == null ? null : PrefabManager.Find<CraftingStation>(buildPiece.Crafting.Station);
				foreach (string tool in buildPiece.Tool.Tools)
				{
					ItemDrop.ItemData.SharedData shared = PrefabManager.Find<ItemDrop>(tool).m_itemData.m_shared;
					shared.m_buildPieces = shared.m_buildPieces ?? new PieceTable();
					if (!shared.m_buildPieces.m_pieces.Contains(buildPiece.Prefab))
					{
						shared.m_buildPieces.m_pieces.Add(buildPiece.Prefab);
					}
				}
			}
		}
	}
}
