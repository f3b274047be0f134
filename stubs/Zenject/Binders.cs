// Stand-in for Zenject 5's fluent binder chain (Bind<T>().To<...>().From...().As...().When...()).
// Every call records into one binding and returns the binder, so the calls chain in any order.
using System;
using System.Linq;
using ModestTree;
using UnityEngine;

namespace Zenject
{
	/// <summary>
	/// Every binder writes into the one ZenBinding held in Info and returns itself. A later call of
	/// the same kind overwrites the earlier value, so a second When replaces the first condition.
	/// FromSubContainerResolve gives a SubContainerBinder whose ByMethod writes into the same
	/// binding and hands back the original binder.
	/// </summary>
	public abstract class BinderBase<TSelf>
		where TSelf : BinderBase<TSelf>
	{
		internal readonly ZenBinding Info;

		internal BinderBase(ZenBinding binding)
		{
			Info = binding;
		}

		TSelf Self
		{
			get { return (TSelf)this; }
		}

		public TSelf WithId(object identifier)
		{
			Info.Id = identifier;
			return Self;
		}

		public TSelf To<TConcrete>()
		{
			return To(typeof(TConcrete));
		}

		public TSelf To(Type concreteType)
		{
			Info.Concrete = concreteType;
			return Self;
		}

		public TSelf FromResolve()
		{
			Info.From = FromKind.Resolve;
			return Self;
		}

		public TSelf FromComponentInNewPrefabResource(string resourcePath)
		{
			Info.From = FromKind.ComponentInNewPrefabResource;
			Info.ResourcePath = resourcePath;
			return Self;
		}

		public TSelf UnderTransform(Transform parent)
		{
			Info.Parent = context => parent;
			return Self;
		}

		public TSelf UnderTransform(Func<InjectContext, Transform> parentGetter)
		{
			Info.Parent = parentGetter;
			return Self;
		}

		public TSelf WithGameObjectName(string gameObjectName)
		{
			Info.GameObjectName = gameObjectName;
			return Self;
		}

		public TSelf AsSingle()
		{
			Info.Scope = ScopeKind.Single;
			return Self;
		}

		public TSelf AsCached()
		{
			Info.Scope = ScopeKind.Cached;
			return Self;
		}

		public TSelf AsTransient()
		{
			Info.Scope = ScopeKind.Transient;
			return Self;
		}

		public TSelf When(Func<InjectContext, bool> condition)
		{
			Info.Condition = condition;
			return Self;
		}

		public TSelf WhenInjectedInto<T>()
		{
			return WhenInjectedInto(typeof(T));
		}

		public TSelf WhenInjectedInto(params Type[] targets)
		{
			return When(context => context.ObjectType != null && targets.Any(t => context.ObjectType.DerivesFromOrEqual(t)));
		}

		public TSelf NonLazy()
		{
			Info.NonLazy = true;
			return Self;
		}

		// Each container made below this one (scene contexts, sub-containers) gets its own copy.
		public TSelf CopyIntoAllSubContainers()
		{
			Info.CopyIntoAll = true;
			return Self;
		}
	}

	public class ConcreteIdBinderGeneric<TContract> : BinderBase<ConcreteIdBinderGeneric<TContract>>
	{
		internal ConcreteIdBinderGeneric(ZenBinding binding)
			: base(binding)
		{
		}

		/// <summary>
		/// ToSelf records nothing in this stub, unlike Zenject, where it sets the contract type
		/// itself as the concrete type.
		/// </summary>
		public ConcreteIdBinderGeneric<TContract> ToSelf()
		{
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromInstance(TContract instance)
		{
			Info.SetInstance(instance);
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromMethod(Func<InjectContext, TContract> method)
		{
			Info.From = FromKind.Method;
			Info.Method = context => method(context);
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromResource(string resourcePath)
		{
			Info.From = FromKind.Resource;
			Info.ResourcePath = resourcePath;
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromComponentInHierarchy()
		{
			Info.From = FromKind.ComponentInHierarchy;
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromNewComponentOn(GameObject gameObject)
		{
			Info.From = FromKind.NewComponentOn;
			Info.Target = gameObject;
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromNewComponentOnNewGameObject()
		{
			Info.From = FromKind.NewComponentOnNewGameObject;
			return this;
		}

		public ConcreteIdBinderGeneric<TContract> FromNewComponentSibling()
		{
			Info.From = FromKind.NewComponentSibling;
			return this;
		}

		public SubContainerBinder<TContract> FromSubContainerResolve()
		{
			return new SubContainerBinder<TContract>(this);
		}
	}

	public class SubContainerBinder<TContract>
	{
		readonly ConcreteIdBinderGeneric<TContract> _binder;

		internal SubContainerBinder(ConcreteIdBinderGeneric<TContract> binder)
		{
			_binder = binder;
		}

		// The method installs a fresh child container; the contract is then resolved from it.
		public ConcreteIdBinderGeneric<TContract> ByMethod(Action<DiContainer> installerMethod)
		{
			_binder.Info.From = FromKind.SubContainerByMethod;
			_binder.Info.SubContainerInstaller = installerMethod;
			return _binder;
		}
	}

	public class FactoryBinder<TValue> : BinderBase<FactoryBinder<TValue>>
	{
		internal FactoryBinder(ZenBinding binding)
			: base(binding)
		{
		}

		// Values come from an instance of TCustomFactory (made by the container) instead of being constructed.
		public FactoryBinder<TValue> FromFactory<TCustomFactory>()
			where TCustomFactory : IFactory
		{
			Info.From = FromKind.CustomFactory;
			Info.CustomFactoryType = typeof(TCustomFactory);
			return this;
		}
	}

	public class MemoryPoolBinder<TValue> : BinderBase<MemoryPoolBinder<TValue>>
	{
		internal MemoryPoolBinder(ZenBinding binding)
			: base(binding)
		{
		}

		public MemoryPoolBinder<TValue> WithInitialSize(int size)
		{
			Info.InitialSize = size;
			return this;
		}

		// Creates size items up front and throws when more are spawned.
		public MemoryPoolBinder<TValue> WithFixedSize(int size)
		{
			Info.InitialSize = size;
			Info.ExpandMethod = PoolExpandMethods.Disabled;
			return this;
		}

		public MemoryPoolBinder<TValue> ExpandByDoubling()
		{
			Info.ExpandMethod = PoolExpandMethods.Doubling;
			return this;
		}

		public MemoryPoolBinder<TValue> ExpandByOneAtATime()
		{
			Info.ExpandMethod = PoolExpandMethods.OneAtATime;
			return this;
		}
	}
}
