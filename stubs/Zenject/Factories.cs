// Stand-in for Zenject 5's factories: Factory<...> (0-3 parameters), bound with BindFactory, and the
// IFactory interfaces. Create arguments are matched to the created type's members by runtime type.
using System;
using System.Collections.Generic;

namespace Zenject
{
	// Marker implemented by every factory.
	public interface IFactory
	{
	}

	public interface IFactory<TValue> : IFactory
	{
		TValue Create();
	}

	public interface IFactory<TParam1, TValue> : IFactory
	{
		TValue Create(TParam1 param);
	}

	public interface IFactory<TParam1, TParam2, TValue> : IFactory
	{
		TValue Create(TParam1 param1, TParam2 param2);
	}

	public interface IFactory<TParam1, TParam2, TParam3, TValue> : IFactory
	{
		TValue Create(TParam1 param1, TParam2 param2, TParam3 param3);
	}

	public abstract class FactoryBase : IFactory
	{
		// Set by the BindFactory binding when the container makes the factory.
		internal Func<List<TypeValuePair>, object> Creator;

		internal object CreateInternal(params TypeValuePair[] args)
		{
			if (Creator == null)
			{
				throw new ZenjectException("Factory '" + GetType() + "' was not created by a BindFactory binding");
			}
			return Creator(new List<TypeValuePair>(args));
		}

		internal static TypeValuePair Arg<T>(T value)
		{
			return new TypeValuePair(value == null ? typeof(T) : value.GetType(), value);
		}
	}

	public class Factory<TValue> : FactoryBase, IFactory<TValue>
	{
		public virtual TValue Create()
		{
			return (TValue)CreateInternal();
		}
	}

	public class Factory<TParam1, TValue> : FactoryBase, IFactory<TParam1, TValue>
	{
		public virtual TValue Create(TParam1 param)
		{
			return (TValue)CreateInternal(Arg(param));
		}
	}

	public class Factory<TParam1, TParam2, TValue> : FactoryBase, IFactory<TParam1, TParam2, TValue>
	{
		public virtual TValue Create(TParam1 param1, TParam2 param2)
		{
			return (TValue)CreateInternal(Arg(param1), Arg(param2));
		}
	}

	public class Factory<TParam1, TParam2, TParam3, TValue> : FactoryBase, IFactory<TParam1, TParam2, TParam3, TValue>
	{
		public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3)
		{
			return (TValue)CreateInternal(Arg(param1), Arg(param2), Arg(param3));
		}
	}
}
