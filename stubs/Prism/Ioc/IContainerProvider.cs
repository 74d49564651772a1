// Stands in for Prism.Core's IContainerProvider.
using System;

namespace Prism.Ioc
{
    /// <summary>
    /// Resolving side of the container.
    /// </summary>
    public interface IContainerProvider
    {
        object Resolve(Type type);

        object Resolve(Type type, string name);
    }
}
