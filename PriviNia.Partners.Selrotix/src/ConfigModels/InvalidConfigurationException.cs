/*
 * Message-only exception type; the constructor passes its text straight to Exception.
 */
using System;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class InvalidConfigurationException : Exception
    {
        public InvalidConfigurationException(string message) : base(message)
        {

        }
    }
}
