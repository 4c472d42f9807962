/*
 * Parameters for running a job for an organization, with a timeout in minutes that defaults to
 * DefaultMinuteTimeout.
 */
using System;
using PriviNia.Core.ApiClient.Config_Models;

namespace PriviNia.Core.ConnectorService.Common
{
    public class RunServiceParameters
    {
        /// <summary>
        /// This field is mutable and read when each instance is created, so changing it affects
        /// only instances built afterwards.
        /// </summary>
        public static int DefaultMinuteTimeout = 360;

        public string OrganizationName { get; set; }
        public ApiCredentialsConfig Credentials { get; set; }
        public Guid JobId { get; set; }

        public double TimeoutInMinutes { get; set; } = DefaultMinuteTimeout;
    }
}
