/*
 * Gives the Autofac lifetime scope, plus an older root-container accessor that is marked obsolete.
 */
using Autofac;

namespace PriviNia.Core.Plugins
{
    public interface IContainerResolver
    {
        [System.Obsolete("Use GetLifetimeScope instead.")]
        IContainer GetContainer();
        ILifetimeScope GetLifetimeScope();
    }
}
