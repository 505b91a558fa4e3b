// Stand-in for the Unity engine that runs the game: only the members that the plug-in, the game's stand-in and the libraries call.
// Components live on plain objects, and Unity's Awake and OnDestroy messages are sent by reflection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";

		public static void Destroy(Object obj)
		{
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				component.SendMessage("OnDestroy");
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform => GetComponent<Transform>();

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType);
			component.gameObject = this;
			components.Add(component);
			component.SendMessage("Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(component => component is T);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal void SendMessage(string methodName)
		{
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	public class Transform : Component
	{
		public Transform parent;

		public Transform root => parent == null ? this : parent.root;
	}

	public class MonoBehaviour : Component
	{
	}

	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromStream(Stream stream)
		{
			return new AssetBundle();
		}

		// The placeholder bundle holds no art: each asset asked for is a blank object of that name.
		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)(Object)new GameObject(name);
		}
	}

	public enum KeyCode
	{
		None
	}
}
