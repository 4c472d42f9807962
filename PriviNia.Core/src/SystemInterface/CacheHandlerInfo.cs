using System;

namespace PriviNia.Core.SystemInterface
{
    /// <summary>
    /// A data reader registered with a cache writer: its type, its object config and, when known at
    /// registration, the data object it fills.
    /// </summary>
    public class CacheHandlerInfo
    {
        public CacheHandlerInfo(Type handlerType, CacheWriterObjectConfig config, SystemInterfaceDataObjectPointer dataObjectPointer = null)
        {
            HandlerType = handlerType;
            Config = config;
            DataObjectPointer = dataObjectPointer;
        }

        public Type HandlerType { get; }

        public CacheWriterObjectConfig Config { get; }

        public SystemInterfaceDataObjectPointer DataObjectPointer { get; }
    }
}
