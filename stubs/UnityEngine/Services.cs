// Stand-in for Unity's engine: Application, PlayerPrefs, Resources, Debug and the other services, assets, and the components that keep values (audio, animation, particles, lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// The folder named by PERSISTENT_DATA_PATH, else ~/.config/unity3d/WordGame; made when missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/WordGame");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		/// <summary>
		/// Always reports a local network connection; Unity reports the device's actual
		/// reachability, including NotReachable.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// Only prints the URL, where Unity opens it in the browser or the app that handles it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	// Kept in memory, read at first use from PlayerPrefs.json in persistentDataPath, written there by Save().
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store S
		{
			get { return store ?? (store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store()); }
		}

		public static int GetInt(string key, int defaultValue = 0) { return S.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return S.Strings.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return S.Ints.ContainsKey(key) || S.Strings.ContainsKey(key); }

		public static void SetInt(string key, int value)
		{
			S.Strings.Remove(key);
			S.Ints[key] = value;
		}

		public static void SetString(string key, string value)
		{
			S.Ints.Remove(key);
			S.Strings[key] = value;
		}

		public static void DeleteAll()
		{
			S.Ints.Clear();
			S.Strings.Clear();
		}

		/// <summary>
		/// Changes are written only here, so they are lost if Save is never called; Unity also
		/// writes them when the application quits.
		/// </summary>
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true })); }
	}

	// Assets under Application.dataPath/Resources, by path without extension (case as Unity ignores it):
	// .png a Sprite (a Texture2D when asked for one), any other file a TextAsset. The same asset each time.
	public static class Resources
	{
		static Dictionary<string, string> files;
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		static Dictionary<string, string> Files
		{
			get
			{
				if (files == null)
					files = (Directory.Exists(Root) ? Directory.GetFiles(Root, "*", SearchOption.AllDirectories) : new string[0])
						.Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
						.GroupBy(Key).ToDictionary(g => g.Key, g => g.First());
				return files;
			}
		}

		static string Key(string file)
		{
			string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
			return relative.Substring(0, relative.Length - Path.GetExtension(relative).Length).ToLowerInvariant();
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		static Object Load(string path, Type type)
		{
			return Files.TryGetValue(path.ToLowerInvariant(), out string file) ? Asset(file, type) : null;
		}

		// Every asset in the folder and its subfolders.
		public static Object[] LoadAll(string path)
		{
			string prefix = path.ToLowerInvariant().TrimEnd('/') + "/";
			return Files.Where(f => f.Key.StartsWith(prefix)).Select(f => Asset(f.Value, typeof(Object))).ToArray();
		}

		/// <summary>
		/// Does nothing, and assets cached in loaded stay there for good, whereas Unity frees
		/// assets that nothing references any more.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object Asset(string file, Type type)
		{
			bool image = file.EndsWith(".png", StringComparison.OrdinalIgnoreCase);
			bool texture = image && typeof(Texture2D).IsAssignableFrom(type) && type != typeof(Object);
			string key = file + (texture ? "|texture" : "");
			if (!loaded.TryGetValue(key, out Object asset))
			{
				byte[] bytes = File.ReadAllBytes(file);
				string name = Path.GetFileNameWithoutExtension(file);
				if (image)
				{
					Texture2D tex = new Texture2D(2, 2) { name = name };
					tex.LoadImage(bytes);
					asset = texture ? tex : Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				}
				else
					asset = new TextAsset(bytes);
				asset.name = name;
				loaded[key] = asset;
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		public TextAsset(byte[] bytes) { data = bytes; }

		public byte[] bytes { get { return data; } }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Takes the size from the PNG header (IHDR); nothing is decoded.
		public bool LoadImage(byte[] data)
		{
			// Anything but a PNG gives false and leaves the size as it was, even a JPG, which
			// Unity's LoadImage decodes.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
				return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }

		// 100 pixels a unit
		public Bounds bounds { get { return new Bounds { size = new Vector3(rect.width / 100f, rect.height / 100f, 0) }; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The texture and pivot are dropped, so bounds is centred at the origin whatever pivot
			// is given, while in Unity the pivot moves the centre.
			return new Sprite { rect = rect };
		}
	}

	public sealed class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		/// <summary>
		/// Both play nothing here; Unity plays the clip through the source.
		/// </summary>
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public float speed { get; set; } = 1f;
	}

	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				// An unknown name makes a new state here where Unity gives null, so Play(string)
				// below always returns true even without such a clip.
				if (!states.TryGetValue(name, out AnimationState state))
					states[name] = state = new AnimationState { name = name };
				return state;
			}
		}

		public bool Play() { return true; }
		public bool Play(string animation) { return this[animation] != null; }
	}

	public sealed class ParticleSystem : Component
	{
		/// <summary>
		/// Emits nothing; Unity's Emit spawns count particles.
		/// </summary>
		public void Emit(int count) { }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Vibrate"); }
	}

	// Answers the default unless the host set a value (Host.SetRemoteSetting).
	public static class RemoteSettings
	{
		public static string GetString(string key, string defaultValue = "")
		{
			return Host.remoteSettings.TryGetValue(key, out string value) ? value : defaultValue;
		}
	}

	// The mouse state is the host's (Host.SetMouseButton).
	public static class Input
	{
		public static bool GetMouseButton(int button) { return Host.mouse[button]; }
	}

	public class WWW
	{
		// Form URL encoding: space as '+', others as %XX.
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}
	}
}
