/*
 * A MEF bootstrapper that receives each exported IUniversalPluginRequestHandler together with its
 * metadata and turns them into a dictionary keyed by universal handler name. Handlers are created
 * lazily, only when that dictionary is built. A handler whose creation or insertion fails is
 * logged and left out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using GnetLogger;

namespace PriviNia.Core.Plugins.UniversalRequestHandler
{
    /// <summary>
    /// Bootstrapper for loading plugins in MEF.
    /// </summary>
    public class UniversalRequestHandlerBootstrapper : PluginBootstrapper, IUniversalPluginRequestHandlerProvider
    {
        /// <summary>
        /// Stays null until composition fills it. The getter treats null as no handlers.
        /// </summary>
        [ImportMany(typeof(IUniversalPluginRequestHandler))]
        private IEnumerable<Lazy<IUniversalPluginRequestHandler, IUniversalRequestHandlerMetadata>> UniversalRequestHandlers;

        public UniversalRequestHandlerBootstrapper(ILogger logger) : base(logger)
        {
        }

        public UniversalRequestHandlerBootstrapper()
        {
        }

        /// <summary>
        /// Gets the Universal Request Handlers
        /// </summary>
        /// <returns>Returns a dictionary where the key is the Universal Handler Name and the value is the handler</returns>
        public IDictionary<string, IUniversalPluginRequestHandler> GetUniversalPluginRequestHandlers()
        {
            var handlers = UniversalRequestHandlers;
            var universalRequestHandlers = new Dictionary<string, IUniversalPluginRequestHandler>();
            if (handlers != null)
            {
                foreach (var handler in handlers)
                {
                    var universalName = handler.Metadata.UniversalHandlerName;
                    // Handlers with a blank name are skipped without logging.
                    if (!string.IsNullOrWhiteSpace(universalName))
                    {
                        try
                        {
                            // Reading Value creates the handler. A name seen twice makes Add
                            // throw, so the first handler keeps the name and the later one is
                            // logged as an error.
                            universalRequestHandlers.Add(universalName, handler.Value);
                            Logger.Debug($"Universal Request Handler {universalName} loaded successfully.");
                        }
                        catch (System.Exception e)
                        {
                            Logger.Error($"An error occurred when loading Universal Request Handler {universalName}", e);
                        }
                    }
                }
            }
            // A new dictionary is built on each call, but the Lazy wrappers give back the same
            // handler instances each time.
            return universalRequestHandlers;
        }
    }
}
