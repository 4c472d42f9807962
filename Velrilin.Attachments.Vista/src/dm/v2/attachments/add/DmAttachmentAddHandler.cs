/*
 * Defines the attachment record, the repository result shape and the concrete queued-action
 * handler that builds an attachment from JSON input. The handler starts downloading the file from
 * URLToFileBytes and reads the remaining fields from the input. It awaits the bytes into
 * FileContent and hands the record to the base class's InsertDmAttachment. Any exception thrown
 * along the way is logged and reported as a Failed outcome.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Extensions;

namespace Velrilin.Attachments.Vista.dm.v2.attachments.add
{
    public class DmAttachment
    {
        /// <summary>
        /// Backing field. The getter falls back to a value derived from TableName when this is
        /// blank.
        /// </summary>
        private string moduleName;

        public DmAttachment()
        {
            // Defaults are today's date with time at midnight, IsEmail "N" and DocAttchYN "Y". The
            // handler overwrites both flags from its input.
            EntryDate = DateTime.Today;
            IsEmail = "N";
            DocAttchYN = "Y";
        }

        public string FormName { get; set; }
        public string ModuleName
        {
            get
            {
                // Derived only when no module name has been set and TableName is not blank. The
                // result is TableName passed through Truncate(2), so an explicitly set module name
                // always wins.
                if (string.IsNullOrWhiteSpace(moduleName) && !string.IsNullOrWhiteSpace(TableName))
                {
                    return TableName.Truncate(2);
                }
                return moduleName;
            }
            set => moduleName = value;
        }
        public string TableName { get; set; }
        public string KeyField { get; set; }
        public int HQCo { get; set; }
        public string OrigFileName { get; set; }
        public string IsEmail { get; set; }
        public string DocAttchYN { get; set; }
        public string Description { get; set; }
        public string TempFilePath { get; set; }
        public int? AttachmentTypeID { get; set; }
        public string FilePath { get; set; }
        public byte[] FileContent { get; set; }
        public DateTime EntryDate { get; set; }
    }

    /// <summary>
    /// Status decides whether InsertDmAttachment commits. ErrorMessage is what it reports when
    /// Status is false.
    /// </summary>
    public class AttachmentRepoReturnObject
    {
        public string ErrorMessage { get; set; }
        public bool Status { get; set; }
        public long KeyID { get; set; }
        public long AttachmentID { get; set; }
        public string UniqueAttchID { get; set; }
    }

    public class Handler : DmAttachmentAddHandlerBase
    {
        public Handler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext,
            IHttpClientFactory clientFactory
        ) : base(systemConfig, logger, organizationContext, clientFactory)
        {
        }


        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken
        )
        {
            try
            {
                // Missing required keys make the indexer return null, so the following ToString or
                // Value call throws. The catch below reports that as a Failed outcome.
                var data = JObject.Parse(actionInstance.InputJson);
                var urlToFile = data["URLToFileBytes"].ToString();
                // The download starts before the other fields are read, so it overlaps with
                // building the record and is only awaited for FileContent.
                var retrieveFileBytesTask = GetFileBytesFromUrl(urlToFile);

                // Description and AttachmentTypeID are optional and become null when absent. Every
                // other field must be present in the input.
                var attachment = new DmAttachment
                {
                    Description = data["Description"]?.ToString(),
                    DocAttchYN = data["DocAttchYN"].ToString(),
                    KeyField = data["KeyField"].ToString(),
                    IsEmail = data["IsEmail"].ToString(),
                    HQCo = data["HQCo"].Value<int>(),
                    FormName = data["FormName"].ToString(),
                    OrigFileName = data["OrigFileName"].ToString(),
                    TableName = data["TableName"].ToString(),
                    AttachmentTypeID = data.Value<int?>("AttachmentTypeID"),
                    FileContent = await retrieveFileBytesTask
                };

                // InsertDmAttachment has its own catch, so database and validation failures come
                // back as outcomes rather than exceptions.
                return await InsertDmAttachment(attachment);
            }
            catch (Exception e)
            {
                Logger.Warn(e.Message, e);
                // Failures here report the message under an Error property.
                return QueuedActionHandlerOutcome.Failed(new
                {
                    Error = e.Message
                });
            }
        }
    }
}
