/*
 * Handles a queued add-attachment action for a commitment change order. It parses and checks the
 * action input, has the base class pick a file path and decode the bytes, and writes the file.
 * Unless configuration turns it off, it then reads the matching change order row and rewrites only
 * its Commitment_Co_File_Links column with the new path added. The file is written before the row
 * is looked up, so a missing row or an update that touches no rows still leaves the file on disk.
 * Every failure, thrown or detected, is returned as a failed outcome carrying a message instead of
 * an exception.
 */
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ConfigModels;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Core.InterfaceSystem;
using System;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using System.Threading;
using Velrilin.Attachments.Sage300.DataApi;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitment_change_orders.add_attachment
{
    public class CommitmentCoAddAttachmentHandler : AddAttachmentHandlerBase
    {
        /// <summary>
        /// Supplies the CommitmentCo.SkipDatabaseUpdate switch that decides whether the row is
        /// updated after the file is written.
        /// </summary>
        private readonly JcActionProcessorConfig _jcActionProcessorConfig;
        private readonly ISageData<CommitmentChangeOrder> _sageData;

        /// <summary>
        /// The same table is used for the lookup and the update, so both are keyed the same way.
        /// </summary>
        private const string TABLE_NAME = "JCM_MASTER__COMMITMENT_CO";

        public CommitmentCoAddAttachmentHandler(
            Sage300SystemConfig systemConfig
            , ILogger logger
            , IOrganizationContext organizationContext
            , IFileApiDataAccess fileApiDataAccess
            , IFileWrapper fileWrapper
            , JcActionProcessorConfig jcActionProcessorConfig
            , ISageData<CommitmentChangeOrder> sageData)
            : base(systemConfig, logger, organizationContext, fileApiDataAccess, fileWrapper)
        {
            _jcActionProcessorConfig = jcActionProcessorConfig;
            _sageData = sageData;
        }


        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            try
            {
                // Malformed JSON makes JObject.Parse throw, and the outer catch turns that into a
                // failed outcome.
                CommitmentCoAddAttachmentInput input = JObject.Parse(actionInstance.InputJson).ToObject<CommitmentCoAddAttachmentInput>();

                if (!IsValidInput(input))
                {
                    var error = $"AddAttachmentAction failed because the ActionInput was invalid. ActionInput: {actionInstance.InputJson}";
                    return FailedResultOperation(error);
                }

                (string filePath, bool foundCollision, byte[] fileBytes) = await GetFilePathAndBytes(input);
                WriteFile(filePath, fileBytes);

                //Update the commitment change order
                if (!_jcActionProcessorConfig.ApiConfig.CommitmentCo.SkipDatabaseUpdate)
                {
                    // Single quotes are doubled before the values go into the SQL text, so a
                    // Commitment of O'Neil becomes 'O''Neil'.
                    var readParams = new SageDataReadParameters
                    {
                        TableName = TABLE_NAME,
                        WhereClause = $"Commitment = '{input.Commitment.Replace("'", "''")}' AND Commitment_Co = '{input.CommitmentCo.Replace("'", "''")}'"
                    };

                    // Only the first matching row is used; it supplies the current links value
                    // that the new path is merged into.
                    var commitmentCo = _sageData.Read(readParams).FirstOrDefault();

                    if (commitmentCo == null)
                    {
                        var errorMesage = $"Commitment or Commitment_CO not found [{input.Commitment},{input.CommitmentCo}]";
                        return FailedResultOperation(errorMesage);
                    }

                    // The column filter limits the update to Commitment_Co_File_Links; Commitment
                    // and Commitment_CO in Input identify the row.
                    SageDataUpdateParameters<CommitmentChangeOrder> updateParams = new SageDataUpdateParameters<CommitmentChangeOrder>()
                    {
                        TableName = TABLE_NAME,
                        ColumnFilterExpression = c => c.DefaultName == "Commitment_Co_File_Links",
                        Input = new CommitmentChangeOrder
                        {
                            Commitment = input.Commitment,
                            Commitment_CO = input.CommitmentCo,
                            Commitment_Co_File_Links = BuildCommitmentFileLinks(commitmentCo.Commitment_Co_File_Links, filePath)
                        }
                    };

                    int updateCount = _sageData.Update(updateParams);
                    // A zero count means no row took the change, and this is reported as a failure
                    // even though the file was already written.
                    if (updateCount == 0)
                    {
                        var error = $"Failed to update Commitment_CO record [{input.Commitment}, {input.CommitmentCo}]";
                        return FailedResultOperation(error);
                    }
                }

                var output = new CommitmentCoAddAttachmentSuccessOutput()
                {
                    Commitment = input.Commitment,
                    CommitmentCo = input.CommitmentCo,
                    FoundCollision = foundCollision,
                    SavedToFilePath = filePath
                };

                // Logs the serialized output, including the final path and the collision flag,
                // only on the success path.
                Logger.Info("Commitment item attached! Item: " + JsonConvert.SerializeObject(output));

                return QueuedActionHandlerOutcome.Successful(output);
            }
            catch (Exception ex)
            {
                // Only the exception message goes into the failed outcome.
                return FailedResultOperation(ex.Message);
            }
        }

        private static bool IsValidInput(CommitmentCoAddAttachmentInput input)
        {
            // Input is invalid when it is null or when Commitment, CommitmentCo or
            // PersistToFilePath is null, empty or whitespace.
            return input != null && !(
                string.IsNullOrWhiteSpace(input.Commitment) ||
                string.IsNullOrWhiteSpace(input.CommitmentCo) ||
                string.IsNullOrWhiteSpace(input.PersistToFilePath) ||
                string.IsNullOrWhiteSpace(input.PersistToFilePath)
            );
        }
    }

    #region Classes

    /// <summary>
    /// Represents an Add Attachment action for a Commitment CO.
    /// </summary>
    public class CommitmentCoAddAttachmentInput : AddAttachmentInput
    {
        /// <summary>
        /// The Commitment number to add the attachment to
        /// </summary>
        [JsonProperty]
        public string Commitment { get; set; }

        /// <summary>
        /// The Commitment CO number to add the attachment to
        /// </summary>
        [JsonProperty("Commitment_CO")]
        public string CommitmentCo { get; set; }
    }

    /// <summary>
    /// Handling an Add Attachment action for a Commitment CO was successful.
    /// </summary>
    public class CommitmentCoAddAttachmentSuccessOutput
    {
        /// <summary>
        /// The Commitment was provided to add the attachment to.
        /// </summary>
        [JsonProperty]
        public string Commitment { get; set; }

        /// <summary>
        /// The CommitmentCo was provided to add the attachment to.
        /// </summary>
        [JsonProperty("Commitment_CO")]
        public string CommitmentCo { get; set; }

        /// <summary>
        /// The file path the FileDataBase64 content string was saved to.
        /// </summary>
        [JsonProperty]
        public string SavedToFilePath { get; set; }

        /// <summary>
        /// If the file path already existed and we needed to generate a (N){ext} name for it,
        /// this will be marked as true
        /// </summary>
        [JsonProperty]
        public bool FoundCollision { get; set; }
    }

    #endregion Classes
}
