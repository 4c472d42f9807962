/*
 * Marks a class as a MEF export of IObjectProcessor and publishes its partner name as export
 * metadata, so an importer can choose a processor by partner before creating it.
 */
using System;
using System.ComponentModel.Composition;

namespace PriviNia.Core.Plugins.ObjectProcessor
{
    [AttributeUsage(AttributeTargets.Class)]
    [MetadataAttribute]
    public class ObjectProcessorAttribute : ExportAttribute, IObjectProcessorMetadata
    {
        public string PartnerName { get; private set; }

        public ObjectProcessorAttribute(string partnerName) : base(typeof(IObjectProcessor))
        {
            PartnerName = partnerName;
        }
    }
}
