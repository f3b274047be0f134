// Stand-in for Zenject 5's binding/provider machinery: what one binding statement produces, with
// its scope (AsSingle / AsCached / AsTransient), id, condition and "From" source.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
	internal enum BindingKind
	{
		Plain,
		Factory,
		Pool,
	}

	internal enum FromKind
	{
		New,
		Instance,
		Method,
		Resolve,
		Resource,
		ComponentInHierarchy,
		NewComponentOn,
		NewComponentOnNewGameObject,
		NewComponentSibling,
		ComponentInNewPrefabResource,
		SubContainerByMethod,
		CustomFactory,
	}

	internal enum ScopeKind
	{
		Transient,
		Single,
		Cached,
	}

	internal enum PoolExpandMethods
	{
		OneAtATime,
		Doubling,
		Disabled,
	}

	internal class ZenBinding
	{
		internal class Slot
		{
			public object Value;
			public bool Has;
			public bool Creating;
		}

		public DiContainer Container;
		public List<Type> Contracts;
		// The type created (the item type for factories and pools).
		public Type Concrete;
		public object Id;
		public Func<InjectContext, bool> Condition;
		public ScopeKind Scope = ScopeKind.Transient;
		public bool NonLazy;
		public bool CopyIntoAll;

		// Factories and pools: the contract is the factory/pool class, Concrete is what it creates.
		public BindingKind Kind = BindingKind.Plain;
		public Type HolderType;
		public int InitialSize;
		public PoolExpandMethods ExpandMethod = PoolExpandMethods.OneAtATime;

		public FromKind From = FromKind.New;
		public object Instance;
		public Func<InjectContext, object> Method;
		public string ResourcePath;
		public GameObject Target;
		public string GameObjectName;
		public Func<InjectContext, Transform> Parent;
		public Action<DiContainer> SubContainerInstaller;
		public Type CustomFactoryType;

		Slot _slot = new Slot();
		DiContainer _subContainer;
		object _customFactory;

		public ZenBinding(DiContainer container, List<Type> contracts)
		{
			Container = container;
			Contracts = contracts;
			Concrete = contracts.Count == 1 ? contracts[0] : null;
		}

		public void SetInstance(object instance)
		{
			From = FromKind.Instance;
			Instance = instance;
		}

		// The copy that CopyIntoAllSubContainers puts in a child container (its own instances).
		public ZenBinding CopyTo(DiContainer container)
		{
			ZenBinding copy = (ZenBinding)MemberwiseClone();
			copy.Container = container;
			copy.Contracts = Contracts.ToList();
			copy._slot = new Slot();
			copy._subContainer = null;
			copy._customFactory = null;
			return copy;
		}

		public object GetInstance(InjectContext context)
		{
			if (Kind == BindingKind.Plain)
			{
				return GetScoped(onCreated => CreateValue(context, null, onCreated));
			}
			return GetScoped(CreateHolder);
		}

		object GetScoped(Func<Action<object>, object> create)
		{
			if (Scope == ScopeKind.Transient)
			{
				return create(null);
			}
			// AsSingle of a plain new object is one instance per concrete type in the container.
			Slot slot = Scope == ScopeKind.Single && Kind == BindingKind.Plain && From == FromKind.New
				? Container.SingletonSlot(Concrete)
				: _slot;
			if (slot.Has)
			{
				return slot.Value;
			}
			if (slot.Creating)
			{
				throw new ZenjectException("Circular dependency detected for type '" + Concrete + "'");
			}
			slot.Creating = true;
			try
			{
				object value = create(o =>
				{
					slot.Value = o;
					slot.Has = true;
				});
				slot.Value = value;
				slot.Has = true;
				return value;
			}
			catch
			{
				slot.Value = null;
				slot.Has = false;
				throw;
			}
			finally
			{
				slot.Creating = false;
			}
		}

		// Makes the factory or pool object and hands it the way to create its values.
		object CreateHolder(Action<object> onCreated)
		{
			object holder = Container.InstantiateInternal(HolderType, null, onCreated);
			if (Kind == BindingKind.Factory)
			{
				((FactoryBase)holder).Creator = args => CreateValue(new InjectContext(Container, Concrete, null), args, null);
			}
			else
			{
				((IMemoryPoolSetup)holder).Setup(InitialSize, ExpandMethod,
					() => CreateValue(new InjectContext(Container, Concrete, null), null, null));
			}
			return holder;
		}

		object CreateValue(InjectContext context, List<TypeValuePair> args, Action<object> onCreated)
		{
			DiContainer container = Container;
			switch (From)
			{
				case FromKind.Instance:
					return Instance;
				case FromKind.Method:
					return Method(context);
				case FromKind.Resolve:
				{
					InjectContext inner = context.CloneFor(container, Concrete, null);
					inner.SourceType = InjectSources.Any;
					inner.Optional = false;
					return container.Resolve(inner);
				}
				case FromKind.Resource:
					return LoadResource();
				case FromKind.ComponentInHierarchy:
					return FindInHierarchy(context);
				case FromKind.NewComponentOn:
					return container.InstantiateComponentInternal(Concrete, Target, args, onCreated);
				case FromKind.NewComponentOnNewGameObject:
					return container.InstantiateOnNewGameObject(Concrete, GameObjectName ?? Concrete.Name, args, onCreated);
				case FromKind.NewComponentSibling:
				{
					Component owner = context.ObjectInstance as Component;
					if (owner == null)
					{
						throw new ZenjectException("FromNewComponentSibling for '" + Concrete + "' needs a Component to inject into");
					}
					// A component of that type already on the object is used instead of a new one.
					Component existing = owner.GetComponent(Concrete);
					return existing != null ? existing : container.InstantiateComponentInternal(Concrete, owner.gameObject, args, onCreated);
				}
				case FromKind.ComponentInNewPrefabResource:
					return container.InstantiatePrefabInternal(DiContainer.LoadPrefab(ResourcePath),
						Parent == null ? null : Parent(context), Concrete, args, onCreated);
				case FromKind.SubContainerByMethod:
				{
					DiContainer sub = Scope == ScopeKind.Transient ? NewSubContainer() : (_subContainer ?? (_subContainer = NewSubContainer()));
					return sub.Resolve(new InjectContext(sub, Concrete, null) { SourceType = InjectSources.Local });
				}
				case FromKind.CustomFactory:
					return CreateWithCustomFactory(args);
				default:
					return container.InstantiateInternal(Concrete, args, onCreated);
			}
		}

		DiContainer NewSubContainer()
		{
			DiContainer sub = Container.CreateSubContainer();
			SubContainerInstaller(sub);
			sub.ResolveNonLazy();
			return sub;
		}

		object LoadResource()
		{
			Object asset = Resources.Load(ResourcePath);
			if (asset != null && Concrete.IsInstanceOfType(asset))
			{
				return asset;
			}
			if (asset is GameObject && typeof(Component).IsAssignableFrom(Concrete))
			{
				return ((GameObject)asset).GetComponentsInChildren<Component>(true).FirstOrDefault(c => Concrete.IsInstanceOfType(c));
			}
			throw new ZenjectException("Could not find resource '" + ResourcePath + "' of type '" + Concrete + "'");
		}

		// Looks through the hierarchy of the context the lookup started from (its scene, or the ProjectContext object).
		object FindInHierarchy(InjectContext context)
		{
			for (DiContainer c = context.Container ?? Container; c != null; c = c.ParentContainers.FirstOrDefault())
			{
				if (c.Context == null)
				{
					continue;
				}
				foreach (GameObject root in c.Context.GetRootGameObjects())
				{
					Component found = root.GetComponentsInChildren<Component>(true).FirstOrDefault(x => Concrete.IsInstanceOfType(x));
					if (found != null)
					{
						return found;
					}
				}
				break;
			}
			if (context.Optional)
			{
				return null;
			}
			throw new ZenjectException("Could not find component '" + Concrete + "' in the hierarchy");
		}

		object CreateWithCustomFactory(List<TypeValuePair> args)
		{
			if (_customFactory == null)
			{
				_customFactory = Container.InstantiateInternal(CustomFactoryType, null, null);
			}
			int count = args == null ? 0 : args.Count;
			MethodInfo create = _customFactory.GetType().GetMethods()
				.First(m => m.Name == "Create" && m.GetParameters().Length == count);
			object[] values = args == null ? new object[0] : args.Select(a => a.Value).ToArray();
			if (args != null)
			{
				args.Clear();
			}
			return create.Invoke(_customFactory, BindingFlags.DoNotWrapExceptions, null, values, null);
		}
	}
}
