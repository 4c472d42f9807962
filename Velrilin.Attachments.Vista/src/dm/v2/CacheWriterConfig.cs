/*
 * Schema for the CacheWriter service: one Enable switch per cached object under ApiConfig, plus
 * two filter strings for attachments, with the Title and Description attributes labelling each
 * setting.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.dm.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// All three sections are created up front, so an unset config gives Enable false and null
        /// filters instead of null sections.
        /// </summary>
        public CacheWriterConfig()
        {
            ApiConfig = new Api()
            {
                attachment_options = new attachment_options(),
                attachment_types = new attachment_types(),
                attachments = new attachments(),
            };
        }

        [Title("vista/dm/2")]
        public Api ApiConfig { get; set; }
        
        public class attachment_options{[Description("HQAO -> vista/dm/2/attachment_options")]
             public bool Enable { get; set; }
         }
        
        public class attachment_types{[Description("DMAttachmentTypesShared -> vista/dm/2/attachment_types")]
             public bool Enable { get; set; }
         }
        
        /// <summary>
        /// Feeds the attachments DataReaderConfig: Enable becomes UploadObject, while AddDate and
        /// TableName are forwarded unchanged.
        /// </summary>
        public class attachments{[Description("HQAT -> vista/dm/2/attachments")]
             public bool Enable { get; set; }
             /// <summary>
             /// Kept as a string, not a date, and nothing here checks its format; CacheWriter
             /// replaces a null value with an empty string.
             /// </summary>
             [Description("Enter the date value to use in filtering historical data. Ex “YYYY-MM-DD”. All records with an AddDate greater than or equal to the value provided will be maintained in the Velrilin Network Cache. If this setting is left blank then all records will be included.")]
             public string AddDate { get; set; }

             /// <summary>
             /// Also a plain string, and nothing in this class splits the comma separated list.
             /// </summary>
             [Description("Enter the table value(s) to use in filtering historical data. Ex “POHB,POHD,HQBC”. All records with a TableName contained within the list provided will be maintained in the Velrilin Network Cache. If this setting is left blank then all records will be included.")]
             public string TableName { get; set; }
         }
        
                public class Api
                {
                    [Title("Attachment Options")]
                    public attachment_options attachment_options { get; set; }
                    [Title("Attachment Types")]
                    public attachment_types attachment_types { get; set; }
                    [Title("Attachments")]
                    public attachments attachments { get; set; }
                }
    }
}
