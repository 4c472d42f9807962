// Stand-in for AutoMapper.Attributes' MapsFromAttribute (package AutoMapper.Attributes, which no
// registry here serves): names the source type that the marked type is mapped from.
using System;

namespace AutoMapper.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class MapsFromAttribute : Attribute
    {
        public MapsFromAttribute(Type sourceType)
        {
            SourceType = sourceType;
        }

        public Type SourceType { get; }
    }
}
