/*
 * Upload processor settings held as nullable flags that default to null, so an unset flag can be
 * told apart from an explicit false. They cover subcontract inclusion/exclusion handling,
 * insurance foreign key processing, moving uploaded attachment files to permanent storage, and
 * marking records deleted from deletion history.
 */
using PriviNia.Core.ConfigModels;
using System;
using System.ComponentModel;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class UploadProcessorConfig : ConfigBase
    {
        [Description("For Obratix Only")]
        public bool? UseCustomSubContractInclusionsAndExclusions { get; set; } = null;

        [Description("For myCOI Only")]
        public bool? ProcessInsuranceForeignKeys { get; set; } = null;

        [Description("If you are uploading attachments of Any Type you will need to enable this so that the attachment file can be moved from its temporary store in the UploadedFiles directory to its permenant storage location for use in other integrations.")]
        public bool? UploadingAttachmentsOfAnyType { get; set; } = null;

        [Description("Process Deletion History. Note: This does not actually delete records it simply sets them as deleted based on related deletion history records from VP.")]
        public bool? ProcessDeletions { get; set; } = null;
    }
}
