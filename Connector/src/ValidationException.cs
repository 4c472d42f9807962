/*
 * Exception carrying the validation errors that caused it, with a fixed message pointing to
 * ValidationErrors.
 */
using Connector.Core;
using System;
using System.Collections.Generic;

namespace Connector
{

    public class ValidationException : Exception
    {

        public ValidationException(IEnumerable<IValidationError> validationErrors)
            : base("The object is invalid. Retrieve the ValidationErrors property for more information.")
        {
            // A lazy sequence is stored as given, so it re-runs its checks on each enumeration.
            ValidationErrors = validationErrors;
        }
        public IEnumerable<IValidationError> ValidationErrors { get; }
    }
}
