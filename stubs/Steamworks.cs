// Stand-in for the Steam client behind Steamworks (not served by any registry here). The client is
// running: Init succeeds, and achievements are kept in memory for the process; StoreStats stores
// the ones set.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamAPI
	{
		internal static bool running;

		public static bool Init()
		{
			running = true;
			return true;
		}

		public static void Shutdown()
		{
			running = false;
		}
	}

	public static class SteamUserStats
	{
		static readonly HashSet<string> pending = new HashSet<string>();
		static readonly HashSet<string> stored = new HashSet<string>();

		public static bool SetAchievement(string name)
		{
			if (SteamAPI.running)
			{
				pending.Add(name);
			}
			return SteamAPI.running;
		}

		public static bool StoreStats()
		{
			if (SteamAPI.running)
			{
				stored.UnionWith(pending);
			}
			return SteamAPI.running;
		}

		/// <summary>Whether the achievement is stored.</summary>
		public static bool GetAchievement(string name, out bool achieved)
		{
			achieved = stored.Contains(name);
			return SteamAPI.running;
		}

		internal static void Reset()
		{
			pending.Clear();
			stored.Clear();
			SteamAPI.running = false;
		}
	}
}
