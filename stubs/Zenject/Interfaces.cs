// Stand-in for Zenject 5's small public types: lifecycle interfaces, IInstantiator, InjectContext,
// InjectableInfo and TypeValuePair (the last two are also what src/Zenject's own files build on).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
	public interface IInitializable
	{
		void Initialize();
	}

	public interface ITickable
	{
		void Tick();
	}

	// What creates objects and injects them; DiContainer implements it.
	public interface IInstantiator
	{
		T Instantiate<T>();
		T Instantiate<T>(IEnumerable<object> extraArgs);
		object Instantiate(Type concreteType);
		object Instantiate(Type concreteType, IEnumerable<object> extraArgs);

		T InstantiateComponent<T>(GameObject gameObject) where T : Component;
		Component InstantiateComponent(Type componentType, GameObject gameObject);

		GameObject InstantiatePrefab(Object prefab);
		GameObject InstantiatePrefab(Object prefab, Transform parentTransform);
		GameObject InstantiatePrefabResource(string resourcePath);
		GameObject InstantiatePrefabResource(string resourcePath, Transform parentTransform);

		T InstantiatePrefabForComponent<T>(Object prefab);
		T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform);
		T InstantiatePrefabForComponent<T>(Object prefab, IEnumerable<object> extraArgs);
	}

	// Describes one dependency being resolved: what is asked for and for whom.
	public class InjectContext
	{
		public InjectContext()
		{
		}

		public InjectContext(DiContainer container, Type memberType, object identifier)
		{
			Container = container;
			MemberType = memberType;
			Identifier = identifier;
		}

		// The container the lookup started from.
		public DiContainer Container { get; set; }
		public Type MemberType { get; set; }
		public object Identifier { get; set; }
		public bool Optional { get; set; }
		public InjectSources SourceType { get; set; }
		public string MemberName { get; set; }
		// The type being injected into and, once it exists (fields, properties, methods), the object itself.
		public Type ObjectType { get; set; }
		public object ObjectInstance { get; set; }
		// Used when an optional dependency is missing.
		public object FallBackValue { get; set; }

		internal InjectContext CloneFor(DiContainer container, Type memberType, object identifier)
		{
			InjectContext copy = (InjectContext)MemberwiseClone();
			copy.Container = container;
			copy.MemberType = memberType;
			copy.Identifier = identifier;
			return copy;
		}
	}

	// One injectable member (field, property or method/constructor parameter).
	public class InjectableInfo
	{
		public bool Optional;
		public object Identifier;
		public InjectSources SourceType;
		public string MemberName;
		public Type MemberType;
		public object DefaultValue;
		// Sets the value on an object (fields and properties only).
		public Action<object, object> Setter;
	}

	// An extra argument handed to Instantiate / a factory; matched to a member by Type.
	public class TypeValuePair
	{
		public readonly Type Type;
		public readonly object Value;

		public TypeValuePair(Type type, object value)
		{
			Type = type;
			Value = value;
		}
	}
}
