/*
 * Harmony patches. One adds "Minecraft" to the front of a crafting station's hover name when the
 * piece at the station's root has "Minecraft" in its name. The other registers and sends a
 * version-check RPC on each new network connection.
 */
using HarmonyLib;
using UnityEngine;

namespace MinecraftAdditions;

[HarmonyPatch(typeof(CraftingStation), nameof(CraftingStation.GetHoverName))]
static class CraftingStationGetHoverNamePatch
{
	private static void Postfix(CraftingStation __instance, ref string __result)
	{
		if (__instance.transform.root.GetComponent<Piece>().m_name.Contains("Minecraft"))
		{
			__result = $"Minecraft {__instance.m_name}";
		}
	}
}

[HarmonyPatch(typeof(ZNet), "OnNewConnection")]
public static class RegisterAndCheckVersion
{
	/// <summary>
	/// Runs before OnNewConnection. It registers the handler first, then writes ModVersion into a
	/// ZPackage and invokes the same RPC name on the peer.
	/// </summary>
	private static void Prefix(ZNetPeer peer, ref ZNet __instance)
	{
		MinecraftAdditionsPlugin.MinecraftAdditionsLogger.LogDebug("Registering version RPC handler");
		peer.m_rpc.Register<ZPackage>("MinecraftAdditions_VersionCheck", RpcHandlers.RPC_MinecraftAdditions_Version);
		MinecraftAdditionsPlugin.MinecraftAdditionsLogger.LogDebug("Invoking version check");
		ZPackage zpackage = new ZPackage();
		zpackage.Write(MinecraftAdditionsPlugin.ModVersion);
		peer.m_rpc.Invoke("MinecraftAdditions_VersionCheck", zpackage);
	}
}
