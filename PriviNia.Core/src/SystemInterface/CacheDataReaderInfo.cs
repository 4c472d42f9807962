using System;
using Autofac;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// A data reader registered with a diffy cache writer: how to build it, the data object it
    /// fills, its object config, what it registers in its scope and how its changes are sent.
    /// </summary>
    public class CacheDataReaderInfo
    {
        public CacheDataReaderInfo(Func<ILifetimeScope, object> instanceResolver, DataObjectPath dataObjectPointer,
            CacheWriterObjectConfig config, Action<ContainerBuilder> containerBuilding, bool useDiffyLogic, bool disableDeletes)
        {
            InstanceResolver = instanceResolver;
            DataObjectPointer = dataObjectPointer;
            Config = config;
            ContainerBuilding = containerBuilding;
            UseDiffyLogic = useDiffyLogic;
            DisableDeletes = disableDeletes;
        }

        public Func<ILifetimeScope, object> InstanceResolver { get; }

        public DataObjectPath DataObjectPointer { get; }

        public CacheWriterObjectConfig Config { get; }

        public Action<ContainerBuilder> ContainerBuilding { get; }

        public bool UseDiffyLogic { get; }

        public bool DisableDeletes { get; }
    }
}
