/*
 * Base class whose constructors fill the subclass's MEF imports from every .dll and .exe in the
 * application's base folder, before any subclass constructor body runs.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using GnetLogger;

namespace PriviNia.Core.Plugins
{
    /// <summary>
    /// Fills a bootstrapper's MEF imports from the plugin assemblies in the application's folder.
    /// </summary>
    public abstract class PluginBootstrapper
    {
        protected ILogger Logger { get; }

        protected PluginBootstrapper() : this(new Logger(typeof(PluginBootstrapper)))
        {
        }

        protected PluginBootstrapper(ILogger logger)
        {
            Logger = logger;
            // Composition happens inside the base constructor, so the subclass constructor body
            // runs afterwards and can overwrite imported members.
            Compose();
        }

        private void Compose()
        {
            var catalog = new AggregateCatalog();
            foreach (var pattern in new[] { "*.dll", "*.exe" })
            {
                catalog.Catalogs.Add(new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, pattern));
            }

            // ComposeParts throws when a required import cannot be satisfied from these catalogs.
            new CompositionContainer(catalog).ComposeParts(this);
        }
    }
}
