/*
 * Adds a helper that reports configuration settings whose value is null, as ValidationError
 * objects.
 */
using Connector.Core;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Connector
{
    public static class Extensions
    {
        /// <inheritdoc />
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public static IEnumerable<IValidationError> HasSettingsOfType<T>(this IConfiguration configuration, params string[] keys)
        {
            // The method is an iterator, so both argument checks run when the result is first
            // enumerated, not when it is called.
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            if (keys.Length == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(keys));
            }

            foreach (var key in keys)
            {
                // Each key with a null value yields one error naming it; with keys "Host" and
                // "Port" and only Port null, one error results.
                if (configuration.GetSetting(key) == null)
                {
                    yield return new ValidationError("Setting does not exist.", new[] { key });
                }
            }
        }
    }
}
