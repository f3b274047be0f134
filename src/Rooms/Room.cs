using System;
using ValviNia.Rooms.Signals;
using UnityEngine.SceneManagement;

namespace ValviNia.Rooms
{
	/// <summary>
	/// A room owns one scene, loaded additively on entering and unloaded on leaving.
	/// </summary>
	public abstract class Room
	{
		protected readonly RoomExitRequest ExitRequest;

		protected Room(RoomExitRequest exitRequest)
		{
			ExitRequest = exitRequest;
		}

		public abstract RoomId Id { get; }

		protected abstract string SceneName { get; }

		public abstract void Exit();

		/// <summary>
		/// The callback runs once the room's scene is loaded.
		/// </summary>
		public void Enter(Action loaded)
		{
			UnityEngine.Events.UnityAction<Scene, LoadSceneMode> onLoaded = null;
			onLoaded = (scene, mode) =>
			{
				if (scene.name != SceneName)
				{
					return;
				}
				SceneManager.sceneLoaded -= onLoaded;
				loaded();
			};
			SceneManager.sceneLoaded += onLoaded;
			SceneManager.LoadScene(SceneName, LoadSceneMode.Additive);
		}

		public void Leave()
		{
			SceneManager.UnloadSceneAsync(SceneName);
		}
	}
}
