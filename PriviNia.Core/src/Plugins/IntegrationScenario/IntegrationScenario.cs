/*
 * Typed base for integration scenarios. The object-typed ValidateAsync and ProcessAsync from
 * IIntegrationScenario check that the config is a TConfig and pass it on to the abstract typed
 * hooks, while DisableAsync forwards directly. ConfigType exposes TConfig so that callers can
 * build a config of the right type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace PriviNia.Core.Plugins.IntegrationScenario
{
    public abstract class IntegrationScenario<TConfig> : IIntegrationScenario
        where TConfig : class
    {
        public abstract Task<IEnumerable<ValidationResult>> OnValidateAsync(TConfig config);

        public abstract Task OnProcessAsync(TConfig config);

        public abstract Task OnDisableAsync();

        public Type ConfigType => typeof(TConfig);

        public Task<IEnumerable<ValidationResult>> ValidateAsync(object config)
        {
            // The pattern test also fails for null, so a null config throws ArgumentException here
            // instead of reaching OnValidateAsync; ProcessAsync checks the same way.
            if (!(config is TConfig castedConfig))
            {
                throw new ArgumentException($"Config must be of type {typeof(TConfig).Name}.", nameof(config));
            }
            return OnValidateAsync(castedConfig);
        }

        public Task ProcessAsync(object config)
        {
            if (!(config is TConfig castedConfig))
            {
                throw new ArgumentException($"Config must be of type {typeof(TConfig).Name}.", nameof(config));
            }
            return OnProcessAsync(castedConfig);
        }

        public Task DisableAsync()
        {
            return OnDisableAsync();
        }
    }
}
