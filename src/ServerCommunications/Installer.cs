using ValviNia.Model;
using ValviNia.ServerCommunications.Messages;
using Zenject;

namespace ValviNia.ServerCommunications
{
	public class Installer : Installer<Installer>
	{
		public override void InstallBindings()
		{
			// NonLazy, so Remote's statics are set and its Tick runs before the first request.
			Container.BindInterfacesAndSelfTo<Remote>().AsSingle().NonLazy();
			BindMessage<AuthMessage, AuthMessage.Params>("auth");
			BindMessage<GetLeaderboardsMessage, GetLeaderboardsMessage.Params>("get_leaderboards");
			BindMessage<GetPacksMessage, GetPacksMessage.Params>("get_packs");
			BindMessage<LoadProgressMessage, LoadProgressMessage.Params>("load_progress");
			BindMessage<SaveProgressMessage, SaveProgressMessage.Params>("save_progress");
			BindMessage<SetLeaderboardsMessage, SetLeaderboardsMessage.Params>("set_leaderboards");
		}

		/// <summary>
		/// Each message gets its own method id and a new Params every time it is made.
		/// </summary>
		private void BindMessage<TMessage, TParams>(string method)
			where TMessage : Message
			where TParams : IJsonConvertible
		{
			Container.BindInstance(method).WithId("Method").WhenInjectedInto<TMessage>();
			Container.Bind<IJsonConvertible>().To<TParams>().AsTransient().WhenInjectedInto<TMessage>();
		}
	}
}
