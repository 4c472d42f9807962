/*
 * Exception type that carries only a message, for configuration errors.
 */
using System;

namespace PriviNia.Partners.Viewpoint.ConfigModels
{
    public class InvalidConfigurationException : Exception
    {
        public InvalidConfigurationException(string message) : base(message)
        {
        }
    }
}
