/*
 * Records a named job's identifier and starts timing it as soon as an instance is constructed.
 */
using System;
using System.Diagnostics;

namespace PriviNia.Core.ConnectorService.Common.HttpServer.Models {
    public class RunningServiceInfo
    {
        public RunningServiceInfo(string name, Guid jobId)
        {
            Name = name;
            JobId = jobId;
            Stopwatch = Stopwatch.StartNew();
        }

        public Guid JobId { get; }

        public Stopwatch Stopwatch { get; }

        public string Name { get; }

        /// <summary>
        /// Elapsed is read live, so it keeps growing until the exposed Stopwatch is stopped.
        /// </summary>
        public TimeSpan Elapsed => Stopwatch.Elapsed;
    }
}
