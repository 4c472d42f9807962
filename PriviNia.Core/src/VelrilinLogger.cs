using System;
using GnetLogger;
using GnetLogger.Models;

namespace PriviNia.Core
{
    /// <summary>
    /// The logger of a job's own code: a GnetLogger logger whose lines name the organization the
    /// job works for, unless a call passes its own log context.
    /// </summary>
    public class VelrilinLogger : Logger
    {
        public VelrilinLogger(Type type, int organizationId)
            : base(type, new LogContext { OrganizationId = organizationId })
        { }
    }
}
