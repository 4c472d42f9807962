/*
 * Exposes the inherited nullable UpdateStrategy through a non-nullable property that hides the
 * base member with new.
 */
using System.Collections.Generic;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.RecordProcessor;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class SeltaZaUploadProcessorConfig : RecordProcessorConfig
    {
        [Title("Record Processor Update Strategy")]
        public new PriviNia.Core.RecordProcessor.RecordProcessorUpdateStrategy RecordProcessorUpdateStrategy
        {
            // GetValueOrDefault returns the enum's default value when UpdateStrategy is null, so
            // readers never see null.
            get { return this.UpdateStrategy.GetValueOrDefault(); }
            set { UpdateStrategy = value; }
        }

      
    }
}
