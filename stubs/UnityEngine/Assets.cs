// Stand-in for Unity's asset loading (UnityEngine, UnityEngine.SceneManagement). The game's art is missing, so
// Resources and AssetBundle hand out blank placeholder GameObjects named by their path. WWW downloads for real with
// HttpClient (HttpClient.DefaultProxy or http_proxy apply) and keeps what it got in a cache under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AsyncOperation
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> Cache = new Dictionary<string, GameObject>();
		static GameObject Holder;

		/// <summary>A blank placeholder for the missing asset; it waits under an inactive holder, as a prefab would.</summary>
		public static Object Load(string path)
		{
			if (Cache.TryGetValue(path, out GameObject asset)) return asset;
			if (Holder == null)
			{
				Holder = new GameObject("Assets");
				Holder.SetActive(false);
				Object.DontDestroyOnLoad(Holder);
			}
			asset = new GameObject(path);
			asset.transform.parent = Holder.transform;
			Cache[path] = asset;
			return asset;
		}

		public static ResourceRequest LoadAsync(string path) => new ResourceRequest { asset = Load(path), progress = 1, isDone = true };
	}

	public class AssetBundle : Object
	{
		public AssetBundleRequest LoadAssetWithSubAssetsAsync(string name, Type type) => new AssetBundleRequest { asset = Resources.Load(name), progress = 1, isDone = true };
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		public static bool ready => true;
		internal static string Folder => Path.Combine(Application.persistentDataPath, "Cache");

		public static bool ClearCache()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}
	}

	public class WWW : IDisposable
	{
		volatile bool Done;
		volatile string Error;
		float Progress;
		byte[] Bytes;
		readonly string Url;

		WWW(string url) { Url = url; }

		public bool isDone => Done;
		public float progress => Progress;
		public string error => Done ? Error : null;
		public AssetBundle assetBundle => Done && Bytes != null ? new AssetBundle { name = Url } : null;

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url);
			string file = Path.Combine(Caching.Folder, Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(url))) + "_" + version);
			if (File.Exists(file))
			{
				www.Bytes = File.ReadAllBytes(file);
				www.Progress = 1;
				www.Done = true;
				return www;
			}
			Task.Run(() => www.Download(file));
			return www;
		}

		async Task Download(string file)
		{
			try
			{
				using HttpClient client = new HttpClient();
				using HttpResponseMessage response = await client.GetAsync(Url, HttpCompletionOption.ResponseHeadersRead);
				response.EnsureSuccessStatusCode();
				long length = response.Content.Headers.ContentLength ?? 0;
				using Stream stream = await response.Content.ReadAsStreamAsync();
				MemoryStream received = new MemoryStream();
				byte[] buffer = new byte[81920];
				int read;
				while ((read = await stream.ReadAsync(buffer)) > 0)
				{
					received.Write(buffer, 0, read);
					if (length > 0) Progress = received.Length / (float)length;
				}
				Directory.CreateDirectory(Caching.Folder);
				File.WriteAllBytes(file, received.ToArray());
				Bytes = received.ToArray();
				Progress = 1;
			}
			catch (Exception e)
			{
				Error = e.Message;
			}
			Done = true;
		}

		public void Dispose() { Bytes = null; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Progress rises over a few frames; then the scene's objects give way to the named scene.</summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.RequestScene(sceneName, op);
			return op;
		}
	}
}
