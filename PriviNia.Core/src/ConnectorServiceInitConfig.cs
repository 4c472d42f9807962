/*
 * Startup settings for a connector service: a session id, telemetry and trace options, and timer
 * intervals in minutes, which default to five-minute checks and a log4net threshold of OFF.
 */
using System;

namespace PriviNia.Core
{
    public class ConnectorServiceInitConfig
    {
        public Guid SessionId { get; set; }
        public string AppInsightsInstrumentationKey { get; set; } = "00000000-0000-0000-0000-000000000000";
        public bool EnableAppInsights { get; set; }
        public int SignalRTraceLevel { get; set; }
        public int CheckForUpdateFrequencyInMinutes { get; set; } = 5;
        public int CheckInFrequencyInMinutes { get; set; } = 5;
        public string Log4NetTraceThreshold { get; set; } = "OFF";
    }
}
