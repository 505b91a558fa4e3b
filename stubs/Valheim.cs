// Stand-in for Valheim, the game that the mod is loaded into: only the game's types and members that the plug-in and the libraries use.
// It holds no game content and no localization: names are English text, and the game starts when the host adds ZNetScene, then ObjectDB, to an object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Piece : MonoBehaviour
{
	public enum PieceCategory
	{
		Crafting,
		Furniture
	}

	public class Requirement
	{
		public ItemDrop m_resItem;

		public int m_amount;

		public int m_amountPerLevel;

		public bool m_recover;
	}

	public string m_name = "";

	public string m_description = "";

	public PieceCategory m_category;

	public CraftingStation m_craftingStation;

	public Requirement[] m_resources = new Requirement[0];
}

public class CraftingStation : MonoBehaviour
{
	public string m_name = "";

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetHoverName()
	{
		return m_name;
	}
}

public class ItemDrop : MonoBehaviour
{
	public class ItemData
	{
		public class SharedData
		{
			public string m_name = "";

			public string m_description = "";

			public PieceTable m_buildPieces;
		}

		public SharedData m_shared = new SharedData();
	}

	public ItemData m_itemData = new ItemData();
}

public class PieceTable
{
	public List<GameObject> m_pieces = new List<GameObject>();
}

public class Recipe
{
	public ItemDrop m_item;

	public int m_amount;

	public bool m_enabled;

	public CraftingStation m_craftingStation;

	public int m_minStationLevel;

	public Piece.Requirement[] m_resources = new Piece.Requirement[0];
}

public class ZNetScene : MonoBehaviour
{
	public static ZNetScene instance;

	public List<GameObject> m_prefabs = new List<GameObject>();

	private void Awake()
	{
		instance = this;
	}

	// The game's own prefabs (Wood, forge, ...) are not in this stand-in: a name that the scene doesn't hold gets a blank prefab of that name.
	public GameObject GetPrefab(string name)
	{
		// Each call with an unknown name makes a new object that never joins m_prefabs; the game's
		// GetPrefab gives null instead.
		return m_prefabs.Find(prefab => prefab.name == name) ?? new GameObject(name);
	}
}

public class ObjectDB : MonoBehaviour
{
	public static ObjectDB instance;

	public List<GameObject> m_items = new List<GameObject>();

	public List<Recipe> m_recipes = new List<Recipe>();

	private void Awake()
	{
		instance = this;
	}
}

public class ZNet : MonoBehaviour
{
	public static ZNet instance;

	public bool m_isServer;

	private void Awake()
	{
		instance = this;
	}

	public bool IsServer()
	{
		return m_isServer;
	}

	// The host calls it when a peer connects; the game's own part of it is not here.
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void OnNewConnection(ZNetPeer peer)
	{
	}
}

public class ZNetPeer
{
	public ZRpc m_rpc;
}

// One end of a connection; the other end is joined to it in memory.
public class ZRpc
{
	private readonly Dictionary<string, Delegate> m_functions = new Dictionary<string, Delegate>();

	private ZRpc m_other;

	public ZRpc(ZRpc other = null)
	{
		if (other != null)
		{
			m_other = other;
			other.m_other = this;
		}
	}

	public void Register<T>(string name, Action<ZRpc, T> f)
	{
		m_functions[name] = f;
	}

	// Runs the handler that the other end registered under that name, handing it that end; a name not registered there is dropped.
	public void Invoke(string method, params object[] parameters)
	{
		if (m_other.m_functions.TryGetValue(method, out Delegate f))
		{
			f.DynamicInvoke(new object[] { m_other }.Concat(parameters).ToArray());
		}
	}
}

public class ZPackage
{
	private readonly Queue<string> m_strings = new Queue<string>();

	public void Write(string data)
	{
		m_strings.Enqueue(data);
	}

	public string ReadString()
	{
		return m_strings.Dequeue();
	}
}
