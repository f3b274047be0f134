// Stand-in for Zenject 5's contexts and kernel: ProjectContext (one per run, from the "ProjectContext"
// prefab asset) and SceneContext (one per scene). Order: install, inject the context's MonoBehaviours,
// create the NonLazy bindings, then IInitializable (Start), ITickable (every Update), IDisposable (OnDestroy).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
	// Runs a container's IInitializable / ITickable / IDisposable (its own bindings only) by execution order.
	internal class ZenKernel
	{
		readonly DiContainer _container;
		List<IInitializable> _initializables;
		List<ITickable> _tickables;
		List<IDisposable> _disposables;
		bool _initialized;
		bool _disposed;

		public ZenKernel(DiContainer container)
		{
			_container = container;
		}

		public bool Initialized
		{
			get { return _initialized; }
		}

		public void ResolveRoots()
		{
			_initializables = Collect<IInitializable>(true);
			_tickables = Collect<ITickable>(false);
			_disposables = Collect<IDisposable>(false);
			_container.ResolveNonLazy();
		}

		List<T> Collect<T>(bool forInitialize)
		{
			InjectContext context = new InjectContext(_container, typeof(List<T>), null)
			{
				SourceType = InjectSources.Local,
				Optional = true,
			};
			List<T> items = (List<T>)_container.Resolve(context);
			return items.Where(x => x != null).OrderBy(x => _container.ExecutionOrderOf(x, forInitialize)).ToList();
		}

		public void Initialize()
		{
			if (_initialized || _initializables == null)
			{
				return;
			}
			_initialized = true;
			foreach (IInitializable initializable in _initializables)
			{
				initializable.Initialize();
			}
		}

		public void Tick()
		{
			if (!_initialized || _disposed)
			{
				return;
			}
			foreach (ITickable tickable in _tickables.ToList())
			{
				tickable.Tick();
			}
		}

		public void Dispose()
		{
			if (_disposed || _disposables == null)
			{
				return;
			}
			_disposed = true;
			foreach (IDisposable disposable in _disposables)
			{
				try
				{
					disposable.Dispose();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}

	public abstract class Context : MonoBehaviour
	{
		internal ZenKernel Kernel;

		// The MonoInstallers to run; when not set, those on the context's own GameObject.
		public IEnumerable<MonoInstaller> Installers { get; set; }

		// Plain installers, run before the MonoInstallers.
		public IEnumerable<InstallerBase> NormalInstallers { get; set; }

		public DiContainer Container { get; internal set; }

		public abstract IEnumerable<GameObject> GetRootGameObjects();

		// beforeRoots runs once the context's objects are injected, before the NonLazy bindings are made.
		internal void InstallAndInject(Action beforeRoots = null)
		{
			Container.Context = this;
			// Collected before installing, so objects the installers create are not injected twice.
			List<MonoBehaviour> injectables = GetRootGameObjects()
				.SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true))
				.Where(b => !(b is Context) && !(b is MonoInstaller))
				.ToList();
			Container.QueueForInject(injectables.Cast<object>());

			foreach (InstallerBase installer in NormalInstallers ?? Enumerable.Empty<InstallerBase>())
			{
				Container.Inject(installer);
				installer.InstallBindings();
			}
			foreach (MonoInstaller installer in Installers ?? GetComponents<MonoInstaller>())
			{
				Container.Inject(installer);
				installer.InstallBindings();
			}

			Container.FlushInjectQueue();
			if (beforeRoots != null)
			{
				beforeRoots();
			}
			Kernel = new ZenKernel(Container);
			Kernel.ResolveRoots();
		}
	}

	public class ProjectContext : Context
	{
		static ProjectContext _instance;

		// Built on first use from the "ProjectContext" prefab asset (or an empty object if there is none).
		public static ProjectContext Instance
		{
			get
			{
				if (_instance == null)
				{
					Create();
				}
				return _instance;
			}
		}

		static void Create()
		{
			GameObject prefab = Resources.Load("ProjectContext") as GameObject;
			GameObject gameObject;
			if (prefab == null)
			{
				gameObject = new GameObject("ProjectContext");
				gameObject.SetActive(false);
			}
			else
			{
				bool wasActive = prefab.activeSelf;
				prefab.SetActive(false);
				try
				{
					gameObject = (GameObject)Object.Instantiate(prefab);
				}
				finally
				{
					prefab.SetActive(wasActive);
				}
			}
			Object.DontDestroyOnLoad(gameObject);

			ProjectContext context = gameObject.GetComponent<ProjectContext>();
			if (context == null)
			{
				context = gameObject.AddComponent<ProjectContext>();
			}
			_instance = context;
			context.Container = new DiContainer();
			context.Container.DefaultParent = gameObject.transform;
			context.Container.AddBinding(typeof(Context), typeof(ProjectContext)).SetInstance(context);
			// Awake of the project objects runs after injection and before the NonLazy bindings, which
			// may look those objects up (tagged views).
			context.InstallAndInject(() => gameObject.SetActive(true));
		}

		public override IEnumerable<GameObject> GetRootGameObjects()
		{
			return new[] { gameObject };
		}

		void Start()
		{
			if (Kernel != null)
			{
				Kernel.Initialize();
			}
		}

		void Update()
		{
			if (Kernel != null)
			{
				Kernel.Tick();
			}
		}

		void OnDestroy()
		{
			if (Kernel != null)
			{
				Kernel.Dispose();
			}
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}

	[DefaultExecutionOrder(-9999)]
	public class SceneContext : Context
	{
		static readonly List<SceneContext> _loaded = new List<SceneContext>();

		// Names other scenes' contexts can ask for as their parent.
		public IEnumerable<string> ContractNames { get; set; }

		// When set, the parent is the loaded SceneContext whose ContractNames has one of these names.
		public IEnumerable<string> ParentContractNames { get; set; }

		public override IEnumerable<GameObject> GetRootGameObjects()
		{
			return gameObject.scene.GetRootGameObjects();
		}

		void Awake()
		{
			_loaded.Add(this);
			Container = new DiContainer(FindParentContainer());
			Container.AddBinding(typeof(Context), typeof(SceneContext)).SetInstance(this);
			InstallAndInject();
		}

		DiContainer FindParentContainer()
		{
			List<string> wanted = (ParentContractNames ?? Enumerable.Empty<string>()).ToList();
			if (wanted.Count == 0)
			{
				return ProjectContext.Instance.Container;
			}
			SceneContext parent = _loaded.FirstOrDefault(c => c != this && c != null && c.Container != null &&
				(c.ContractNames ?? Enumerable.Empty<string>()).Any(wanted.Contains));
			if (parent == null)
			{
				throw new ZenjectException("SceneContext of scene '" + gameObject.scene.name + "' found no loaded scene with contract names " +
					string.Join(", ", wanted));
			}
			return parent.Container;
		}

		// Before the scene's first Update; the project's IInitializables run first.
		void Start()
		{
			ProjectContext project = ProjectContext.Instance;
			if (project.Kernel != null)
			{
				project.Kernel.Initialize();
			}
			if (Kernel != null)
			{
				Kernel.Initialize();
			}
		}

		void Update()
		{
			if (Kernel != null)
			{
				Kernel.Tick();
			}
		}

		void OnDestroy()
		{
			_loaded.Remove(this);
			if (Kernel != null)
			{
				Kernel.Dispose();
			}
		}
	}
}
