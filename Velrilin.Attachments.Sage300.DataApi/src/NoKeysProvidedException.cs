/*
 * Thrown by SqlGenerator.Update when an update has no key columns to build its WHERE clause.
 */
using System;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public class NoKeysProvidedException : Exception
    {
        public NoKeysProvidedException()
        {
        }
    }
}
