using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BRIBEVEL.Data.PersistantData {

	/// <summary>
	/// Saved data as JSON files under Application.persistentDataPath: slot&lt;n&gt;.json, unlocks.json,
	/// preferences.json. A getter reads its file once and then returns that same object, which callers
	/// change and hand back to the setter to write. The loaded objects belong to the folder they were read
	/// from: when persistentDataPath changes they are dropped and read again from the new folder.
	/// </summary>
	public static class PersistantDataManager {

		private static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
		private static readonly Dictionary<string, object> loaded = new Dictionary<string, object>();
		private static string folder;

		public static GameSession GetGameSession(int slot) {
			return Get("slot" + slot + ".json", () => new GameSession { slot = slot });
		}

		public static void SetGameSession(GameSession session) {
			Set("slot" + session.slot + ".json", session);
		}

		/// <summary>
		/// Replaces the slot with a fresh session in that mode, saved at once.
		/// </summary>
		public static void ResetSlot(int slot, StaticGlobals.GameMode mode) {
			SetGameSession(new GameSession { slot = slot, mode = mode });
		}

		public static UnlockData GetUnlockData() {
			return Get("unlocks.json", () => new UnlockData());
		}

		public static void SetUnlockData(UnlockData data) {
			Set("unlocks.json", data);
		}

		public static Preferences GetPreferences() {
			return Get("preferences.json", () => new Preferences());
		}

		public static void SetPreferences(Preferences prefs) {
			Set("preferences.json", prefs);
		}

		private static T Get<T>(string file, Func<T> fresh) where T : class {
			Follow();
			object data;
			if (!loaded.TryGetValue(file, out data)) {
				string path = Path.Combine(folder, file);
				try {
					data = File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), json) : null;
				}
				catch (Exception e) {
					Debug.LogError("Unreadable save " + path + ": " + e.Message);
				}
				loaded[file] = data = data ?? fresh();
			}
			return (T)data;
		}

		private static void Set<T>(string file, T data) {
			Follow();
			loaded[file] = data;
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, file), JsonSerializer.Serialize(data, json));
		}

		private static void Follow() {
			if (folder == Application.persistentDataPath) return;
			folder = Application.persistentDataPath;
			loaded.Clear();
		}
	}
}
