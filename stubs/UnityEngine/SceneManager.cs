// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders the host registers with
// Engine.RegisterScene; loads and unloads are applied at the start of the next frame (Engine.Step).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Scenes live as SceneData records owned by Engine. Loads and unloads only queue requests with
	/// Engine, and a Scene value wraps SceneData, so two Scene values are equal when they wrap the
	/// same record. The loaded and unloaded events call each handler separately and log what it
	/// throws.
	/// </summary>
	internal sealed class SceneData
	{
		public string name;
		public int buildIndex;
		public bool isLoaded;
		public readonly List<GameObject> roots = new List<GameObject>();
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal readonly SceneData _data;

		internal Scene(SceneData data)
		{
			_data = data;
		}

		public string name => _data?.name;
		public int buildIndex => _data?.buildIndex ?? -1;
		public bool isLoaded => _data != null && _data.isLoaded;

		public GameObject[] GetRootGameObjects()
		{
			return _data == null ? new GameObject[0] : _data.roots.ToArray();
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a._data == b._data;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a._data != b._data;
		}

		public override bool Equals(object other)
		{
			return other is Scene s && s._data == _data;
		}

		public override int GetHashCode()
		{
			return _data?.GetHashCode() ?? 0;
		}
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;

		public static Scene GetActiveScene()
		{
			return new Scene(Engine._active);
		}

		public static void LoadScene(string sceneName)
		{
			Engine.QueueLoad(sceneName, -1, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Engine.QueueLoad(sceneName, -1, mode);
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.QueueLoad(null, sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			Engine.QueueLoad(null, sceneBuildIndex, mode);
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return UnloadSceneAsync(new Scene(Engine._loaded.LastOrDefault(s => s.name == sceneName)));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (scene._data == null || !scene._data.isLoaded) return null;
			var op = new AsyncOperation();
			Engine.QueueUnload(scene._data, op);
			return op;
		}

		internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
		{
			Raise(sceneLoaded, h => h(scene, mode));
		}

		internal static void RaiseUnloaded(Scene scene)
		{
			Raise(sceneUnloaded, h => h(scene));
		}

		private static void Raise<T>(T handlers, Action<T> call) where T : Delegate
		{
			if (handlers == null) return;
			foreach (T h in handlers.GetInvocationList())
			{
				try
				{
					call(h);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
