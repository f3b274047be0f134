using ValviNia.Configurations;
using Zenject;

namespace ValviNia.Tutorials
{
	/// <summary>
	/// The steps outlive the rooms (the first two run in the menu, the next two in the game), so
	/// this goes into the Main scene's container, where the view is. Nothing is bound when the
	/// build has the tutorial off.
	/// </summary>
	public partial class Installer
	{
		[Inject] private Config _config;

		public override void InstallBindings()
		{
			if (!_config.TutorEnabled)
				return;

			Container.Bind<TutorialStepView>().FromComponentInHierarchy().AsSingle();
			BindStep<FirstStep>();
			BindStep<SecondStep>();
			BindStep<ThirdStep>();
			BindStep<FourthStep>();
			BindStep<FifthStep>();
			Container.BindInterfacesAndSelfTo<Tutorial>().AsSingle();
		}

		private void BindStep<T>() where T : TutorialStep
		{
			Container.BindInterfacesAndSelfTo<T>().AsSingle();
			Container.Bind<TutorialStep>().To<T>().AsSingle();
		}
	}
}
