/*
 * An exception that carries only a message, with the non-critical upload meaning held in its type.
 */
using System;

namespace PriviNia.Processors.ServiceRunners.Upload
{
    public class NonCriticalUploadProcessorException : Exception
    {
        public NonCriticalUploadProcessorException(string errorMessage) 
            : base(errorMessage)
        {
        }
    }
}
