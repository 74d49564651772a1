// Stands in for Prism.Core's IContainerRegistry.
using System;

namespace Prism.Ioc
{
    /// <summary>
    /// Registration side of the container. Open generic types may be registered as well.
    /// </summary>
    public interface IContainerRegistry
    {
        IContainerRegistry RegisterInstance(Type type, object instance);

        IContainerRegistry RegisterSingleton(Type from, Type to);

        IContainerRegistry Register(Type from, Type to);

        IContainerRegistry Register(Type from, Type to, string name);
    }
}
