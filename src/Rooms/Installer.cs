/*
 * Binds room signals, the room view found in the scene, the room manager and each room. Each room
 * can then be resolved by its concrete type, or as Room with its RoomId as the id.
 */
using ValviNia.Rooms.Signals;
using Zenject;
using ValviNia.UI.Windows;
using UnityEngine;

namespace ValviNia.Rooms
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			ValviNia.Rooms.Signals.Installer.Install(Container);
			Container.Bind<RoomView>().FromComponentInHierarchy().AsSingle();

			Container.BindInterfacesAndSelfTo<RoomManager>().AsSingle().NonLazy();

			// The loading indicator is found by its tag when first resolved, and that transform is
			// shared.
			Container.Bind<Transform>().WithId("LoadingIndicator").ToSelf().FromMethod(
					context => GameObject.FindGameObjectWithTag("LoadingIndicator").transform).AsSingle();

			BindRoom<MenuRoom>(RoomId.Menu);
			BindRoom<GameRoom>(RoomId.Game);
			BindRoom<WheelRoom>(RoomId.Wheel);
			BindRoom<CatRoom>(RoomId.Cat);
		}

		private void BindRoom<T>(RoomId roomId) where T : Room
		{
			Container.BindInterfacesAndSelfTo<T>().AsSingle();
			// Both bindings use AsSingle for the same concrete type, so each room type has one
			// shared instance.
			Container.Bind<Room>().WithId(roomId).To<T>().AsSingle();
		}
	}
}
