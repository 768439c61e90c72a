// Stand-in for Unity's Resources and TextAsset: text and binary assets from the Resources folder beside the build, prefabs the host
// registered by path, and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static bool buildingPrefab;

		/// <summary>Stand-in only: the folder assets are read from.</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>Stand-in only: registers a prefab under a path; objects made inside setup belong to the prefab, not the scene.</summary>
		public static GameObject RegisterPrefab(string path, Action<GameObject> setup)
		{
			bool was = buildingPrefab;
			buildingPrefab = true;
			try
			{
				GameObject prefab = new GameObject(Path.GetFileName(path));
				setup?.Invoke(prefab);
				registered[path] = prefab;
				return prefab;
			}
			finally { buildingPrefab = was; }
		}

		/// <summary>Stand-in only: registers an asset under a path.</summary>
		public static void Register(string path, Object asset) { registered[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			if (registered.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
			string file = FindFile(path);
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) return ReadText(file);
			return Placeholder(path, type);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Folder, path);
			if (Directory.Exists(dir) && (type == typeof(Object) || type == typeof(TextAsset)))
			{
				string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files) list.Add(ReadText(f));
			}
			foreach (KeyValuePair<string, Object> pair in registered)
				if (pair.Key.StartsWith(path + "/") && type.IsInstanceOfType(pair.Value)) list.Add(pair.Value);
			return list.ToArray();
		}

		public static void UnloadAsset(Object asset) { }

		private static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) return f;
			return null;
		}

		private static TextAsset ReadText(string file)
		{
			return new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(file) };
		}

		// Missing art is a blank placeholder; anything else that is missing is null, as in the engine.
		private static Object Placeholder(string path, Type type)
		{
			Object o = null;
			if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(1, 1);
			else if (type == typeof(AudioClip)) o = new AudioClip();
			else if (type == typeof(Material)) o = new Material((Shader)null);
			else if (type == typeof(Mesh)) o = new Mesh();
			if (o != null) o.name = Path.GetFileName(path);
			return o;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}
}
