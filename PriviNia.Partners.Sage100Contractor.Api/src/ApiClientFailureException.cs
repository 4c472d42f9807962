/*
 * Wraps a failed post or put call, keeping the cause as inner exception.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api
{
    public class ApiClientFailureException : Exception
    {
        public ApiClientFailureException(string message, Exception innerException) : base( message, innerException)
        {

        }
    }
}
