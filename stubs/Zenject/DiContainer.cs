// Stand-in for Zenject 5's DiContainer: bindings, lookup through parent containers, constructor /
// member injection, and the IInstantiator methods (which inject what they create).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ModestTree;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
	public class DiContainer : IInstantiator
	{
		// Objects waiting for injection by their context (scene MonoBehaviours); injected early if resolved first.
		static readonly Dictionary<object, DiContainer> _pendingInject = new Dictionary<object, DiContainer>(ReferenceEqualityComparer.Instance);
		[ThreadStatic] static int _depth;

		readonly DiContainer _parent;
		readonly Dictionary<Type, List<ZenBinding>> _bindings = new Dictionary<Type, List<ZenBinding>>();
		readonly List<ZenBinding> _ordered = new List<ZenBinding>();
		readonly Dictionary<Type, ZenBinding.Slot> _singletons = new Dictionary<Type, ZenBinding.Slot>();
		readonly List<ExecutionOrder> _executionOrders = new List<ExecutionOrder>();
		readonly List<object> _injectQueue = new List<object>();

		// Where new GameObjects go (the ProjectContext's transform for the project container).
		internal Transform DefaultParent;
		// The context owning this container (for FromComponentInHierarchy).
		internal Context Context;

		public DiContainer()
			: this(null)
		{
		}

		public DiContainer(DiContainer parentContainer)
		{
			_parent = parentContainer;
			if (_parent != null)
			{
				foreach (ZenBinding binding in _parent._ordered)
				{
					if (binding.CopyIntoAll && binding.Contracts.Count > 0)
					{
						Register(binding.CopyTo(this));
					}
				}
			}
			AddBinding(typeof(DiContainer)).SetInstance(this);
			AddBinding(typeof(IInstantiator)).SetInstance(this);
		}

		public DiContainer[] ParentContainers
		{
			get { return _parent == null ? new DiContainer[0] : new[] { _parent }; }
		}

		public DiContainer CreateSubContainer()
		{
			DiContainer sub = new DiContainer(this);
			sub.DefaultParent = DefaultParent;
			return sub;
		}

#region ZenBinding
		internal ZenBinding AddBinding(params Type[] contracts)
		{
			return Register(new ZenBinding(this, contracts.Distinct().ToList()));
		}

		ZenBinding Register(ZenBinding binding)
		{
			foreach (Type contract in binding.Contracts)
			{
				List<ZenBinding> list;
				if (!_bindings.TryGetValue(contract, out list))
				{
					list = new List<ZenBinding>();
					_bindings[contract] = list;
				}
				list.Add(binding);
			}
			_ordered.Add(binding);
			return binding;
		}

		internal ZenBinding.Slot SingletonSlot(Type concreteType)
		{
			ZenBinding.Slot slot;
			if (!_singletons.TryGetValue(concreteType, out slot))
			{
				slot = new ZenBinding.Slot();
				_singletons[concreteType] = slot;
			}
			return slot;
		}

		public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
		{
			return new ConcreteIdBinderGeneric<TContract>(AddBinding(typeof(TContract)));
		}

		public ConcreteIdBinderGeneric<TContract> Rebind<TContract>()
		{
			Unbind<TContract>();
			return Bind<TContract>();
		}

		// Removes this container's id-less bindings of the contract.
		public void Unbind<TContract>()
		{
			List<ZenBinding> list;
			if (!_bindings.TryGetValue(typeof(TContract), out list))
			{
				return;
			}
			foreach (ZenBinding binding in list.Where(b => b.Id == null).ToList())
			{
				list.Remove(binding);
				binding.Contracts.Remove(typeof(TContract));
			}
		}

		public ConcreteIdBinderGeneric<object> BindInterfacesTo<T>()
		{
			return BindInterfacesTo(typeof(T));
		}

		public ConcreteIdBinderGeneric<object> BindInterfacesTo(Type type)
		{
			ZenBinding binding = AddBinding(type.GetInterfaces());
			binding.Concrete = type;
			return new ConcreteIdBinderGeneric<object>(binding);
		}

		public ConcreteIdBinderGeneric<object> BindInterfacesAndSelfTo<T>()
		{
			return BindInterfacesAndSelfTo(typeof(T));
		}

		public ConcreteIdBinderGeneric<object> BindInterfacesAndSelfTo(Type type)
		{
			ZenBinding binding = AddBinding(type.GetInterfaces().Concat(new[] { type }).ToArray());
			binding.Concrete = type;
			return new ConcreteIdBinderGeneric<object>(binding);
		}

		public ConcreteIdBinderGeneric<TContract> BindInstance<TContract>(TContract instance)
		{
			return Bind<TContract>().FromInstance(instance);
		}

		public FactoryBinder<TValue> BindFactory<TValue, TFactory>()
			where TFactory : Factory<TValue>
		{
			return new FactoryBinder<TValue>(AddHolder(typeof(TFactory), typeof(TValue), BindingKind.Factory));
		}

		public FactoryBinder<TValue> BindFactory<TParam1, TValue, TFactory>()
			where TFactory : Factory<TParam1, TValue>
		{
			return new FactoryBinder<TValue>(AddHolder(typeof(TFactory), typeof(TValue), BindingKind.Factory));
		}

		public FactoryBinder<TValue> BindFactory<TParam1, TParam2, TValue, TFactory>()
			where TFactory : Factory<TParam1, TParam2, TValue>
		{
			return new FactoryBinder<TValue>(AddHolder(typeof(TFactory), typeof(TValue), BindingKind.Factory));
		}

		public FactoryBinder<TValue> BindFactory<TParam1, TParam2, TParam3, TValue, TFactory>()
			where TFactory : Factory<TParam1, TParam2, TParam3, TValue>
		{
			return new FactoryBinder<TValue>(AddHolder(typeof(TFactory), typeof(TValue), BindingKind.Factory));
		}

		public MemoryPoolBinder<TValue> BindMemoryPool<TValue, TPool>()
			where TPool : MemoryPoolBase<TValue>
		{
			return new MemoryPoolBinder<TValue>(AddHolder(typeof(TPool), typeof(TValue), BindingKind.Pool));
		}

		ZenBinding AddHolder(Type holderType, Type valueType, BindingKind kind)
		{
			ZenBinding binding = AddBinding(holderType);
			binding.Kind = kind;
			binding.HolderType = holderType;
			binding.Concrete = valueType;
			binding.Scope = ScopeKind.Cached;
			return binding;
		}

		// A signal is one cached instance per container.
		public ConcreteIdBinderGeneric<TSignal> DeclareSignal<TSignal>()
			where TSignal : SignalBase
		{
			return Bind<TSignal>().AsCached();
		}

		// Orders IInitializable, ITickable and IDisposable of type T (lower first; unlisted types are 0).
		public void BindExecutionOrder<T>(int order)
		{
			_executionOrders.Add(new ExecutionOrder(typeof(T), order, false));
		}

		public void BindInitializableExecutionOrder<T>(int order)
		{
			_executionOrders.Add(new ExecutionOrder(typeof(T), order, true));
		}

		// The order for an object: the nearest container that names its type (or a base type) decides.
		internal int ExecutionOrderOf(object instance, bool forInitialize)
		{
			for (DiContainer container = this; container != null; container = container._parent)
			{
				foreach (ExecutionOrder entry in container._executionOrders)
				{
					if ((forInitialize || !entry.InitializableOnly) && instance.GetType().DerivesFromOrEqual(entry.Type))
					{
						return entry.Order;
					}
				}
			}
			return 0;
		}
#endregion

#region Resolving
		public T Resolve<T>()
		{
			return (T)Resolve(new InjectContext(this, typeof(T), null));
		}

		public object Resolve(Type contractType)
		{
			return Resolve(new InjectContext(this, contractType, null));
		}

		public T ResolveId<T>(object identifier)
		{
			return (T)Resolve(new InjectContext(this, typeof(T), identifier));
		}

		public object ResolveId(Type contractType, object identifier)
		{
			return Resolve(new InjectContext(this, contractType, identifier));
		}

		public object Resolve(InjectContext context)
		{
			// This stub treats more than 300 nested resolves on one thread as a circular
			// dependency, so a deep but acyclic object graph also throws here, and the count is
			// reset to zero before the throw. Zenject instead detects a cycle when the same lookup
			// is already in progress.
			if (++_depth > 300)
			{
				_depth = 0;
				throw new ZenjectException("Circular dependency while resolving type '" + context.MemberType + "'");
			}
			try
			{
				// The nearest container with a match wins.
				foreach (DiContainer container in Search(context.SourceType))
				{
					List<ZenBinding> matches = container.Matches(context);
					if (matches.Count == 0)
					{
						continue;
					}
					ZenBinding chosen = matches.Count == 1 ? matches[0] : PickConditional(matches, context);
					return Produce(chosen, context);
				}

				// List<T> with no binding of its own gets every match of T.
				Type element = ListElementType(context.MemberType);
				if (element != null)
				{
					IList list = (IList)Activator.CreateInstance(context.MemberType);
					foreach (object item in ResolveAllInternal(context.CloneFor(context.Container, element, context.Identifier)))
					{
						list.Add(item);
					}
					if (list.Count == 0 && !context.Optional)
					{
						throw new ZenjectException("Could not find required dependency with type '" + element + "'" + Describe(context));
					}
					return list;
				}

				if (context.Optional)
				{
					return context.FallBackValue ?? context.MemberType.GetDefaultValue();
				}
				throw new ZenjectException("Unable to resolve type '" + context.MemberType + "'" +
					(context.Identifier != null ? " with ID '" + context.Identifier + "'" : "") + Describe(context));
			}
			finally
			{
				_depth = Math.Max(0, _depth - 1);
			}
		}

		static string Describe(InjectContext context)
		{
			return context.ObjectType == null ? "" : " while building object with type '" + context.ObjectType + "'";
		}

		IEnumerable<object> ResolveAllInternal(InjectContext context)
		{
			List<object> result = new List<object>();
			foreach (DiContainer container in Search(context.SourceType))
			{
				foreach (ZenBinding binding in container.Matches(context))
				{
					result.Add(Produce(binding, context));
				}
			}
			return result;
		}

		// Several matches in one container: a single conditional one overrides the rest.
		static ZenBinding PickConditional(List<ZenBinding> matches, InjectContext context)
		{
			List<ZenBinding> conditional = matches.Where(b => b.Condition != null).ToList();
			if (conditional.Count == 1)
			{
				return conditional[0];
			}
			throw new ZenjectException("Found multiple matches when only one was expected for type '" + context.MemberType + "'" + Describe(context));
		}

		static object Produce(ZenBinding binding, InjectContext context)
		{
			object instance = binding.GetInstance(context);
			InjectIfPending(instance);
			return instance;
		}

		static void InjectIfPending(object instance)
		{
			DiContainer owner;
			if (instance != null && _pendingInject.TryGetValue(instance, out owner))
			{
				owner.Inject(instance);
			}
		}

		IEnumerable<DiContainer> Search(InjectSources source)
		{
			switch (source)
			{
				case InjectSources.Local:
					yield return this;
					break;
				case InjectSources.Parent:
					if (_parent != null)
					{
						yield return _parent;
					}
					break;
				case InjectSources.AnyParent:
					for (DiContainer c = _parent; c != null; c = c._parent)
					{
						yield return c;
					}
					break;
				default:
					for (DiContainer c = this; c != null; c = c._parent)
					{
						yield return c;
					}
					break;
			}
		}

		List<ZenBinding> Matches(InjectContext context)
		{
			List<ZenBinding> list;
			if (!_bindings.TryGetValue(context.MemberType, out list))
			{
				return new List<ZenBinding>();
			}
			return list.ToList().Where(b => Equals(b.Id, context.Identifier) && (b.Condition == null || b.Condition(context))).ToList();
		}

		static Type ListElementType(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		}

		// Creates every NonLazy binding of this container, in binding order.
		internal void ResolveNonLazy()
		{
			foreach (ZenBinding binding in _ordered.ToList())
			{
				if (binding.NonLazy && binding.Contracts.Count > 0)
				{
					Produce(binding, new InjectContext(this, binding.Contracts[0], binding.Id));
				}
			}
		}
#endregion

#region Injection
		public void Inject(object injectable)
		{
			InjectMembers(injectable, null);
		}

		// Objects the owning context injects later (scene MonoBehaviours), unless something resolves them first.
		internal void QueueForInject(IEnumerable<object> instances)
		{
			foreach (object instance in instances)
			{
				_pendingInject[instance] = this;
				_injectQueue.Add(instance);
			}
		}

		internal void FlushInjectQueue()
		{
			List<object> queue = _injectQueue.ToList();
			_injectQueue.Clear();
			foreach (object instance in queue)
			{
				DiContainer owner;
				if (_pendingInject.TryGetValue(instance, out owner) && owner == this)
				{
					Inject(instance);
				}
			}
		}

		void InjectMembers(object instance, List<TypeValuePair> args)
		{
			_pendingInject.Remove(instance);
			Type type = instance.GetType();
			ZenjectTypeInfo info = ZenjectTypeInfo.Get(type);
			foreach (InjectableInfo member in info.Members)
			{
				member.Setter(instance, ResolveMember(member, type, instance, args));
			}
			foreach (PostInjectableInfo method in info.Methods)
			{
				object[] values = method.InjectableInfo.Select(p => ResolveMember(p, type, instance, args)).ToArray();
				method.MethodInfo.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, values, null);
			}
		}

		// An extra argument whose type fits is used first; otherwise the container resolves the member.
		object ResolveMember(InjectableInfo member, Type objectType, object instance, List<TypeValuePair> args)
		{
			if (args != null)
			{
				for (int i = 0; i < args.Count; i++)
				{
					if (args[i].Type.DerivesFromOrEqual(member.MemberType))
					{
						object value = args[i].Value;
						args.RemoveAt(i);
						return value;
					}
				}
			}
			InjectContext context = new InjectContext(this, member.MemberType, member.Identifier)
			{
				Optional = member.Optional,
				SourceType = member.SourceType,
				MemberName = member.MemberName,
				ObjectType = objectType,
				ObjectInstance = instance,
				FallBackValue = member.DefaultValue,
			};
			return Resolve(context);
		}

		static void CheckArgsUsed(List<TypeValuePair> args, Type type)
		{
			if (args != null && args.Count > 0)
			{
				throw new ZenjectException("Passed unnecessary parameters when injecting into type '" + type + "': " +
					string.Join(", ", args.Select(a => a.Type.Name)));
			}
		}

		static List<TypeValuePair> ToArgs(IEnumerable<object> extraArgs)
		{
			return extraArgs == null ? null : extraArgs.Select(a => new TypeValuePair(a == null ? typeof(object) : a.GetType(), a)).ToList();
		}

		// onCreated sees the object before its members are injected (so singletons can be cached early).
		internal object InstantiateInternal(Type type, List<TypeValuePair> args, Action<object> onCreated)
		{
			if (type.IsAbstract || type.IsInterface)
			{
				throw new ZenjectException("Cannot instantiate abstract type '" + type + "'");
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				throw new ZenjectException("Type '" + type + "' is a Component; it must be created on a GameObject");
			}
			ZenjectTypeInfo info = ZenjectTypeInfo.Get(type);
			object instance;
			if (info.Constructor == null)
			{
				instance = Activator.CreateInstance(type);
			}
			else
			{
				object[] values = info.ConstructorParams.Select(p => ResolveMember(p, type, null, args)).ToArray();
				instance = info.Constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, values, null);
			}
			if (onCreated != null)
			{
				onCreated(instance);
			}
			InjectMembers(instance, args);
			CheckArgsUsed(args, type);
			return instance;
		}

		internal Component InstantiateComponentInternal(Type type, GameObject gameObject, List<TypeValuePair> args, Action<object> onCreated)
		{
			Component component = gameObject.AddComponent(type);
			if (onCreated != null)
			{
				onCreated(component);
			}
			InjectMembers(component, args);
			CheckArgsUsed(args, type);
			return component;
		}

		// The component is injected before its Awake: the new object stays inactive until then.
		internal Component InstantiateOnNewGameObject(Type type, string name, List<TypeValuePair> args, Action<object> onCreated)
		{
			GameObject gameObject = new GameObject(name);
			gameObject.SetActive(false);
			if (DefaultParent != null)
			{
				gameObject.transform.SetParent(DefaultParent, false);
			}
			Component component = InstantiateComponentInternal(type, gameObject, args, onCreated);
			gameObject.SetActive(true);
			return component;
		}

		// Clones the prefab while it is inactive, injects every MonoBehaviour of the clone (extra
		// arguments go to the component asked for), then activates the clone.
		internal object InstantiatePrefabInternal(Object prefab, Transform parent, Type componentType, List<TypeValuePair> args, Action<object> onCreated)
		{
			GameObject source = prefab as GameObject;
			if (source == null && prefab is Component)
			{
				source = ((Component)prefab).gameObject;
			}
			if (source == null)
			{
				throw new ZenjectException("Expected a prefab but got '" + prefab + "'");
			}
			bool wasActive = source.activeSelf;
			GameObject clone;
			if (wasActive)
			{
				source.SetActive(false);
			}
			try
			{
				parent = parent != null ? parent : DefaultParent;
				clone = parent != null ? (GameObject)Object.Instantiate(source, parent, false) : (GameObject)Object.Instantiate(source);
			}
			finally
			{
				if (wasActive)
				{
					source.SetActive(true);
				}
			}

			Component target = null;
			if (componentType != null)
			{
				target = clone.GetComponentsInChildren<Component>(true).FirstOrDefault(c => componentType.IsInstanceOfType(c));
				if (target == null)
				{
					throw new ZenjectException("Could not find component '" + componentType + "' on prefab '" + source.name + "'");
				}
				if (onCreated != null)
				{
					onCreated(target);
				}
			}
			foreach (MonoBehaviour behaviour in clone.GetComponentsInChildren<MonoBehaviour>(true))
			{
				InjectMembers(behaviour, behaviour == target ? args : null);
			}
			if (target != null && !(target is MonoBehaviour))
			{
				InjectMembers(target, args);
			}
			CheckArgsUsed(args, componentType);
			if (wasActive)
			{
				clone.SetActive(true);
			}
			return componentType == null ? (object)clone : target;
		}

		internal static GameObject LoadPrefab(string resourcePath)
		{
			GameObject prefab = Resources.Load(resourcePath) as GameObject;
			if (prefab == null)
			{
				throw new ZenjectException("Could not find prefab at resource path '" + resourcePath + "'");
			}
			return prefab;
		}
#endregion

#region IInstantiator
		public T Instantiate<T>()
		{
			return (T)InstantiateInternal(typeof(T), null, null);
		}

		public T Instantiate<T>(IEnumerable<object> extraArgs)
		{
			return (T)InstantiateInternal(typeof(T), ToArgs(extraArgs), null);
		}

		public object Instantiate(Type concreteType)
		{
			return InstantiateInternal(concreteType, null, null);
		}

		public object Instantiate(Type concreteType, IEnumerable<object> extraArgs)
		{
			return InstantiateInternal(concreteType, ToArgs(extraArgs), null);
		}

		public T InstantiateComponent<T>(GameObject gameObject)
			where T : Component
		{
			return (T)InstantiateComponentInternal(typeof(T), gameObject, null, null);
		}

		public Component InstantiateComponent(Type componentType, GameObject gameObject)
		{
			return InstantiateComponentInternal(componentType, gameObject, null, null);
		}

		public GameObject InstantiatePrefab(Object prefab)
		{
			return (GameObject)InstantiatePrefabInternal(prefab, null, null, null, null);
		}

		public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
		{
			return (GameObject)InstantiatePrefabInternal(prefab, parentTransform, null, null, null);
		}

		public GameObject InstantiatePrefabResource(string resourcePath)
		{
			return InstantiatePrefab(LoadPrefab(resourcePath), null);
		}

		public GameObject InstantiatePrefabResource(string resourcePath, Transform parentTransform)
		{
			return InstantiatePrefab(LoadPrefab(resourcePath), parentTransform);
		}

		public T InstantiatePrefabForComponent<T>(Object prefab)
		{
			return (T)InstantiatePrefabInternal(prefab, null, typeof(T), null, null);
		}

		public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform)
		{
			return (T)InstantiatePrefabInternal(prefab, parentTransform, typeof(T), null, null);
		}

		public T InstantiatePrefabForComponent<T>(Object prefab, IEnumerable<object> extraArgs)
		{
			return (T)InstantiatePrefabInternal(prefab, null, typeof(T), ToArgs(extraArgs), null);
		}
#endregion

		internal class ExecutionOrder
		{
			public readonly Type Type;
			public readonly int Order;
			public readonly bool InitializableOnly;

			public ExecutionOrder(Type type, int order, bool initializableOnly)
			{
				Type = type;
				Order = order;
				InitializableOnly = initializableOnly;
			}
		}
	}
}
