/*
 * Looks up a setting by reflection over the runtime type's public properties, so a subclass
 * exposes settings just by declaring them.
 */
using Connector.Core;
using System;

namespace Connector
{
    /// <inheritdoc />
    public class Configuration : IConfiguration
    {
        /// <inheritdoc />
        /// <exception cref="ArgumentException"></exception>
        public object GetSetting(string key)
        {
            // Matching is case-sensitive, and an unknown name throws instead of returning null.
            var prop = GetType().GetProperty(key);

            if (prop == null)
            {
                throw new ArgumentException($"Property {key} not found on this config object.", nameof(prop));
            }

            return prop.GetValue(this);
        }
    }
}
