/*
 * Checks the version string a peer sends against the plug-in's own ModVersion: an exact match is
 * only logged, any other value goes into ConnectionError with the sender's version shown as
 * needed, and on a server the peer is also sent "Error" with status 3.
 */
namespace MinecraftAdditions;

public static class RpcHandlers
{
	public static void RPC_MinecraftAdditions_Version(ZRpc rpc, ZPackage pkg)
	{
		string version = pkg.ReadString();
		MinecraftAdditionsPlugin.MinecraftAdditionsLogger.LogDebug("Version check, local: " + MinecraftAdditionsPlugin.ModVersion + ", remote: " + version);
		// An ordinal, case-sensitive compare, so "1.0.3" and "1.0.03" count as different.
		if (version == MinecraftAdditionsPlugin.ModVersion)
		{
			MinecraftAdditionsPlugin.MinecraftAdditionsLogger.LogInfo("Version check accepted: " + version);
			return;
		}
		MinecraftAdditionsPlugin.ConnectionError = $"{MinecraftAdditionsPlugin.ModName} installed: {MinecraftAdditionsPlugin.ModVersion}, needed: {version}";
		if (ZNet.instance.IsServer())
		{
			MinecraftAdditionsPlugin.MinecraftAdditionsLogger.LogWarning("Peer has the incompatible version " + version + ", disconnecting");
			rpc.Invoke("Error", 3);
		}
	}
}
