// Stands in for Prism.Forms' IPlatformInitializer.
using Prism.Ioc;

namespace Prism
{
    /// <summary>
    /// Registers the platform's own services; the application calls it before its own registrations.
    /// </summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
