/*
 * Exports the class to MEF as an IEventProcessor. As a metadata attribute, it also exposes the
 * partner name given to the constructor as IEventProcessorMetadata.PartnerName.
 */
using System;
using System.ComponentModel.Composition;

namespace PriviNia.Core.Plugins.EventProcessor
{
    [AttributeUsage(AttributeTargets.Class)]
    [MetadataAttribute]
    public class EventProcessorAttribute : ExportAttribute, IEventProcessorMetadata
    {
        private readonly string _partnerName;

        public string PartnerName => _partnerName;

        public EventProcessorAttribute(string partnerName) : base(typeof(IEventProcessor))
        {
            _partnerName = partnerName;
        }
    }
}
