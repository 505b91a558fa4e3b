// Stand-in for BepInEx, the mod loader that loads the plug-in into the game: only the members that the plug-in and the libraries call.
// Its Chainloader puts each plug-in of an assembly on the loader's own object; there is no main loop, so ThreadingHelper runs each call where it comes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BepInPlugin : Attribute
	{
		public BepInPlugin(string GUID, string Name, string Version)
		{
			this.GUID = GUID;
			this.Name = Name;
			this.Version = Version;
		}

		public string GUID { get; }

		public string Name { get; }

		public string Version { get; }
	}

	public abstract class BaseUnityPlugin : MonoBehaviour
	{
		protected BaseUnityPlugin()
		{
			Config = new ConfigFile(Path.Combine(Paths.ConfigPath, GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"));
		}

		public ConfigFile Config { get; }
	}

	public static class Paths
	{
		/// <summary>
		/// Built from the current directory in this stub; BepInEx roots it in its own folder under
		/// the game.
		/// </summary>
		public static string ConfigPath = Path.Combine(Environment.CurrentDirectory, "BepInEx", "config");
	}

	public static class ThreadingHelper
	{
		public static ISynchronizeInvoke SynchronizingObject { get; } = new CurrentThread();

		private class CurrentThread : ISynchronizeInvoke
		{
			/// <summary>
			/// Always false here, so callers never marshal a call; in BepInEx it is true off
			/// Unity's main thread.
			/// </summary>
			public bool InvokeRequired => false;

			public IAsyncResult BeginInvoke(Delegate method, object[] args)
			{
				return Task.FromResult(Invoke(method, args));
			}

			public object EndInvoke(IAsyncResult result)
			{
				return ((Task<object>)result).Result;
			}

			public object Invoke(Delegate method, object[] args)
			{
				return method.DynamicInvoke(args);
			}
		}
	}
}

namespace BepInEx.Bootstrap
{
	public static class Chainloader
	{
		public static readonly GameObject ManagerObject = new GameObject("BepInEx_Manager");

		public static readonly List<BaseUnityPlugin> Plugins = new List<BaseUnityPlugin>();

		public static void LoadPlugins(Assembly assembly)
		{
			foreach (Type type in assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(BaseUnityPlugin)) && type.GetCustomAttribute<BepInPlugin>() != null))
			{
				Plugins.Add((BaseUnityPlugin)ManagerObject.AddComponent(type));
			}
		}
	}
}

namespace BepInEx.Logging
{
	public static class Logger
	{
		public static ManualLogSource CreateLogSource(string sourceName)
		{
			return new ManualLogSource(sourceName);
		}
	}

	public class ManualLogSource
	{
		private readonly string sourceName;

		public ManualLogSource(string sourceName)
		{
			this.sourceName = sourceName;
		}

		public void LogDebug(object data) => Log("Debug", data);

		public void LogInfo(object data) => Log("Info", data);

		public void LogWarning(object data) => Log("Warning", data);

		public void LogError(object data) => Log("Error", data);

		private void Log(string level, object data)
		{
			Console.WriteLine($"[{level}:{sourceName}] {data}");
		}
	}
}

namespace BepInEx.Configuration
{
	public class ConfigDescription
	{
		public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
		{
			Description = description;
			AcceptableValues = acceptableValues;
			Tags = tags;
		}

		public string Description { get; }

		public AcceptableValueBase AcceptableValues { get; }

		public object[] Tags { get; }
	}

	public abstract class AcceptableValueBase
	{
		protected AcceptableValueBase(Type valueType)
		{
			ValueType = valueType;
		}

		public Type ValueType { get; }

		public abstract object Clamp(object value);

		public abstract bool IsValid(object value);

		public abstract string ToDescriptionString();
	}

	public struct KeyboardShortcut
	{
		public static readonly IEnumerable<KeyCode> AllKeyCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));
	}

	public abstract class ConfigEntryBase
	{
		protected ConfigEntryBase(ConfigDescription description)
		{
			Description = description;
		}

		public ConfigDescription Description { get; }

		public abstract object BoxedValue { get; set; }

		internal string GetSerializedValue()
		{
			return TypeDescriptor.GetConverter(BoxedValue).ConvertToInvariantString(BoxedValue);
		}

		internal void SetSerializedValue(string text)
		{
			BoxedValue = TypeDescriptor.GetConverter(BoxedValue).ConvertFromInvariantString(text);
		}
	}

	public sealed class ConfigEntry<T> : ConfigEntryBase
	{
		internal ConfigEntry(T value, ConfigDescription description) : base(description)
		{
			Value = value;
		}

		/// <summary>
		/// The setter stores the value as given in this stub; in BepInEx it first clamps it through
		/// AcceptableValues and raises SettingChanged.
		/// </summary>
		public T Value { get; set; }

		public override object BoxedValue
		{
			get => Value;
			set => Value = (T)value;
		}
	}

	// The settings file: "[section]" lines, each setting under its "## description" as "key = value".
	// A value that the file holds is kept until its setting is bound, so that saving never drops it.
	public class ConfigFile
	{
		private readonly Dictionary<(string section, string key), string> values = new Dictionary<(string section, string key), string>();

		private readonly Dictionary<(string section, string key), ConfigEntryBase> entries = new Dictionary<(string section, string key), ConfigEntryBase>();

		private readonly string configPath;

		public ConfigFile(string configPath)
		{
			this.configPath = configPath;
			if (File.Exists(configPath))
			{
				Read();
			}
		}

		public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
		{
			lock (entries)
			{
				if (!entries.TryGetValue((section, key), out ConfigEntryBase entry))
				{
					entries[(section, key)] = entry = new ConfigEntry<T>(defaultValue, configDescription);
					if (values.TryGetValue((section, key), out string text))
					{
						entry.SetSerializedValue(text);
					}
					// A new binding always saves here, whereas BepInEx saves only while
					// SaveOnConfigSet is on.
					Save();
				}
				return (ConfigEntry<T>)entry;
			}
		}

		public void Reload()
		{
			lock (entries)
			{
				Read();
				foreach (var entry in entries)
				{
					if (values.TryGetValue(entry.Key, out string text))
					{
						entry.Value.SetSerializedValue(text);
					}
				}
			}
		}

		public void Save()
		{
			lock (entries)
			{
				foreach (var entry in entries)
				{
					values[entry.Key] = entry.Value.GetSerializedValue();
				}
				StringBuilder text = new StringBuilder();
				foreach (var section in values.GroupBy(value => value.Key.section))
				{
					text.AppendLine($"[{section.Key}]").AppendLine();
					foreach (var value in section)
					{
						if (entries.TryGetValue(value.Key, out ConfigEntryBase entry))
						{
							text.AppendLine("## " + entry.Description.Description);
						}
						text.AppendLine($"{value.Key.key} = {value.Value}").AppendLine();
					}
				}
				Directory.CreateDirectory(Path.GetDirectoryName(configPath));
				File.WriteAllText(configPath, text.ToString());
			}
		}

		private void Read()
		{
			string section = "";
			foreach (string line in File.ReadAllLines(configPath).Select(line => line.Trim()))
			{
				int equals = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					section = line.Substring(1, line.Length - 2);
				}
				else if (!line.StartsWith("#") && equals > 0)
				{
					values[(section, line.Substring(0, equals).Trim())] = line.Substring(equals + 1).Trim();
				}
			}
		}
	}
}
