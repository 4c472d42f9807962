/*
 * Read-only description of one event found by EventProcessor.GetEvents: its resolved name, its
 * executor and its optional configuration type. The constructor is internal, so only this assembly
 * creates these objects.
 */
using System;

namespace PriviNia.Core.Plugins.EventProcessor
{
    public class EventInfo
    {
        public string Name { get; private set; }
        public EventExecutor EventExecutor { get; private set; }
        public Type ConfigurationType { get; private set; }
        internal EventInfo(string name, EventExecutor eventExecutor, Type configurationType)
        {
            Name = name;
            EventExecutor = eventExecutor;
            ConfigurationType = configurationType;
        }
    }
}
