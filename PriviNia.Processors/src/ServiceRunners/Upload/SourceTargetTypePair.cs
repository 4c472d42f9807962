/*
 * An immutable pair of a source type and a target type, both fixed at construction and stored
 * exactly as given, nulls included.
 */
using System;

namespace PriviNia.Processors.ServiceRunners.Upload
{
    public class SourceTargetTypePair
    {
        public SourceTargetTypePair(Type sourceType, Type targetType)
        {
            SourceType = sourceType;
            TargetType = targetType;
        }

        public Type SourceType { get; }
        public Type TargetType { get; }
    }
}
