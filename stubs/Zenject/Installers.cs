// Stand-in for Zenject 5's installer base classes: Installer<TDerived> (with static Install) and
// MonoInstaller / MonoInstaller<TDerived>. The container is injected before InstallBindings runs.
using System;
using UnityEngine;

namespace Zenject
{
	public abstract class InstallerBase
	{
		[Inject]
		DiContainer _container = null;

		protected DiContainer Container
		{
			get { return _container; }
		}

		public abstract void InstallBindings();
	}

	public abstract class Installer<TDerived> : InstallerBase
		where TDerived : Installer<TDerived>
	{
		public static void Install(DiContainer container)
		{
			container.Instantiate<TDerived>().InstallBindings();
		}
	}

	public class MonoInstaller : MonoBehaviour
	{
		[Inject]
		DiContainer _container = null;

		protected DiContainer Container
		{
			get { return _container; }
		}

		public virtual void InstallBindings()
		{
			throw new NotImplementedException();
		}
	}

	public class MonoInstaller<TDerived> : MonoInstaller
		where TDerived : MonoInstaller<TDerived>
	{
	}
}
