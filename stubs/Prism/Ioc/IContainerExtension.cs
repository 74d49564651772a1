// Stands in for Prism.Core's IContainerExtension.
namespace Prism.Ioc
{
    /// <summary>
    /// The container as both registry and provider; it is registered as itself.
    /// </summary>
    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }
}
