// Stand-in for ServerSync, the library that syncs the plug-in's config with the game's server: it keeps the synced entries and the locking entry.
// There is no game server here, so it sends nothing.
using System.Collections.Generic;
using BepInEx.Configuration;

namespace ServerSync
{
	public class ConfigSync
	{
		public readonly string Name;

		public string DisplayName;

		public string CurrentVersion;

		public string MinimumRequiredVersion;

		private readonly List<object> allConfigs = new List<object>();

		private ConfigEntryBase lockedConfig;

		public ConfigSync(string name)
		{
			Name = name;
		}

		public SyncedConfigEntry<T> AddConfigEntry<T>(ConfigEntry<T> configEntry)
		{
			SyncedConfigEntry<T> syncedEntry = new SyncedConfigEntry<T>(configEntry);
			allConfigs.Add(syncedEntry);
			return syncedEntry;
		}

		public void AddLockingConfigEntry<T>(ConfigEntry<T> lockingConfig)
		{
			// Only stored: unlike ServerSync, this stub never applies the lock to any entry.
			lockedConfig = lockingConfig;
		}
	}

	public class SyncedConfigEntry<T>
	{
		public readonly ConfigEntry<T> SourceConfig;

		public bool SynchronizedConfig = true;

		public SyncedConfigEntry(ConfigEntry<T> sourceConfig)
		{
			SourceConfig = sourceConfig;
		}
	}
}
