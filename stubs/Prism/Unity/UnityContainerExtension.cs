// Stands in for Prism.Unity.Forms' UnityContainerExtension.
using System;
using Prism.Ioc;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    /// <summary>
    /// The container on Unity, which also builds Lazy&lt;T&gt; and unregistered concrete classes.
    /// </summary>
    internal class UnityContainerExtension : IContainerExtension
    {
        public IUnityContainer Instance { get; } = new UnityContainer();

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            Instance.RegisterInstance(type, instance);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            Instance.RegisterSingleton(from, to);
            return this;
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            return Register(from, to, null);
        }

        /// <summary>
        /// Pages are built with their parameterless constructor: Unity would otherwise take the
        /// longest one, and give NavigationPage a blank root page.
        /// </summary>
        public IContainerRegistry Register(Type from, Type to, string name)
        {
            if (typeof(Page).IsAssignableFrom(to) && to.GetConstructor(Type.EmptyTypes) != null)
                Instance.RegisterType(from, to, name, new InjectionConstructor());
            else
                Instance.RegisterType(from, to, name);

            return this;
        }

        public object Resolve(Type type)
        {
            return Instance.Resolve(type);
        }

        public object Resolve(Type type, string name)
        {
            return Instance.Resolve(type, name);
        }

        /// <summary>
        /// Resolves with the given instances used for parameters of those types.
        /// </summary>
        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            var overrides = Array.ConvertAll(parameters, p => (ResolverOverride)new DependencyOverride(p.Type, p.Instance));
            return Instance.Resolve(type, overrides);
        }
    }
}
