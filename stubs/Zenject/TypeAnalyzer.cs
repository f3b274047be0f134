// Stand-in for Zenject's reflection over injectable types: the constructor to call and the
// [Inject] fields, properties and methods (any access, inherited too), cached per type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ModestTree;

namespace Zenject
{
	/// <summary>
	/// Gathers, once per type and then from a static cache, what injection needs: the constructor
	/// and its parameters, the [Inject] fields and settable properties walked from the farthest
	/// base class down, and the [Inject] methods, where an overridden method is kept once through
	/// its base definition. Each member becomes an InjectableInfo whose optional flag, id and
	/// source come from its attribute, and a parameter with a default value counts as optional too.
	/// </summary>
	internal class ZenjectTypeInfo
	{
		const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, ZenjectTypeInfo> _cache = new Dictionary<Type, ZenjectTypeInfo>();

		public ConstructorInfo Constructor;
		public List<InjectableInfo> ConstructorParams = new List<InjectableInfo>();
		public List<InjectableInfo> Members = new List<InjectableInfo>();
		public List<PostInjectableInfo> Methods = new List<PostInjectableInfo>();

		public static ZenjectTypeInfo Get(Type type)
		{
			ZenjectTypeInfo info;
			if (!_cache.TryGetValue(type, out info))
			{
				info = Build(type);
				_cache[type] = info;
			}
			return info;
		}

		static ZenjectTypeInfo Build(Type type)
		{
			ZenjectTypeInfo info = new ZenjectTypeInfo();
			info.Constructor = ChooseConstructor(type);
			if (info.Constructor != null)
			{
				info.ConstructorParams = info.Constructor.GetParameters().Select(p => ForParameter(p)).ToList();
			}

			// Base classes first, so inherited members are injected before the derived ones.
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				chain.Insert(0, t);
			}

			HashSet<MethodInfo> seenMethods = new HashSet<MethodInfo>();
			foreach (Type t in chain)
			{
				foreach (FieldInfo field in t.GetFields(DeclaredInstance))
				{
					InjectAttributeBase attr = field.GetCustomAttribute<InjectAttributeBase>(true);
					if (attr == null)
					{
						continue;
					}
					FieldInfo f = field;
					info.Members.Add(Make(attr, field.Name, field.FieldType, null, (o, v) => f.SetValue(o, v)));
				}
				foreach (PropertyInfo property in t.GetProperties(DeclaredInstance))
				{
					InjectAttributeBase attr = property.GetCustomAttribute<InjectAttributeBase>(true);
					if (attr == null || property.GetSetMethod(true) == null)
					{
						continue;
					}
					PropertyInfo p = property;
					info.Members.Add(Make(attr, property.Name, property.PropertyType, null, (o, v) => p.SetValue(o, v)));
				}
			}
			foreach (Type t in chain)
			{
				foreach (MethodInfo method in t.GetMethods(DeclaredInstance))
				{
					if (method.GetCustomAttribute<InjectAttributeBase>(true) == null)
					{
						continue;
					}
					// An overridden [Inject] method runs once (virtual dispatch reaches the override).
					if (!seenMethods.Add(method.GetBaseDefinition()))
					{
						continue;
					}
					List<InjectableInfo> parameters = method.GetParameters().Select(p => ForParameter(p)).ToList();
					info.Methods.Add(new PostInjectableInfo(method, parameters));
				}
			}
			return info;
		}

		// One constructor of any access; with several, the [Inject] one, else the one with fewest parameters.
		static ConstructorInfo ChooseConstructor(Type type)
		{
			if (type.IsAbstract || type.IsInterface)
			{
				return null;
			}
			ConstructorInfo[] all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (all.Length <= 1)
			{
				return all.FirstOrDefault();
			}
			ConstructorInfo marked = all.FirstOrDefault(c => c.GetCustomAttribute<InjectAttribute>() != null);
			return marked ?? all.OrderBy(c => c.GetParameters().Length).First();
		}

		static InjectableInfo ForParameter(ParameterInfo parameter)
		{
			InjectAttributeBase attr = parameter.GetCustomAttribute<InjectAttributeBase>(true);
			InjectableInfo info = Make(attr, parameter.Name, parameter.ParameterType,
				parameter.HasDefaultValue ? parameter.DefaultValue : parameter.ParameterType.GetDefaultValue(), null);
			if (parameter.HasDefaultValue)
			{
				info.Optional = true;
			}
			return info;
		}

		static InjectableInfo Make(InjectAttributeBase attr, string name, Type memberType, object defaultValue, Action<object, object> setter)
		{
			return new InjectableInfo
			{
				Optional = attr != null && attr.Optional,
				Identifier = attr == null ? null : attr.Id,
				SourceType = attr == null ? InjectSources.Any : attr.Source,
				MemberName = name,
				MemberType = memberType,
				DefaultValue = defaultValue ?? memberType.GetDefaultValue(),
				Setter = setter,
			};
		}
	}
}
