// Stand-in for PieceManager, the library that adds build pieces to the game: only the members that the plug-in calls.
// A piece's prefab comes from its assembly's bundle through the ItemManager stand-in's PrefabManager, which puts it into ZNetScene.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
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
	}
}
