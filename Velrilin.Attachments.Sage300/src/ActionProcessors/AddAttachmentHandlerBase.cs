using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GnetLogger;
using Newtonsoft.Json;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.SystemInterface.Sage300.ap.v1.data;
using Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    /// <summary>
    /// Base of the handlers that save a file from the file API to a path on disk and link it to a
    /// Sage record (as AccountsPayableService does for invoices): the file is downloaded, its path
    /// resolved by the input's CollisionResolution, written, and added to the record's file links.
    /// </summary>
    public abstract class AddAttachmentHandlerBase : ActionHandlerBase
    {
        private readonly IFileApiDataAccess _fileApiDataAccess;
        private readonly IFileWrapper _fileWrapper;

        protected AddAttachmentHandlerBase(Sage300SystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext,
            IFileApiDataAccess fileApiDataAccess, IFileWrapper fileWrapper)
            : base(systemConfig, logger, organizationContext)
        {
            _fileApiDataAccess = fileApiDataAccess;
            _fileWrapper = fileWrapper;
        }

        /// <summary>
        /// Downloads the file and returns the path to save it to, whether a file already stood
        /// there, and the file's bytes. Rename picks "name_N.ext"; Fail throws when the path is
        /// taken; Overwrite keeps the path.
        /// </summary>
        protected async Task<(string filePath, bool foundCollision, byte[] fileBytes)> GetFilePathAndBytes(AddAttachmentInput input)
        {
            var fileBytes = await _fileApiDataAccess.GetFileFromUrl(input.FileDownloadLink);

            var filePath = input.PersistToFilePath;
            var foundCollision = _fileWrapper.Exists(filePath);
            switch (input.CollisionResolution)
            {
                case CollisionResolution.Unique:
                    if (foundCollision)
                    {
                        filePath = CreateUniqueFilename(filePath);
                    }
                    break;
                case CollisionResolution.Fail:
                    if (foundCollision)
                    {
                        throw new Exception($"File at {filePath} already exists and CollisionResolution is set to Fail");
                    }
                    break;
            }

            return (filePath, foundCollision, fileBytes);
        }

        protected void WriteFile(string filePath, byte[] fileBytes)
        {
            _fileWrapper.WriteAllBytes(filePath, fileBytes);
        }

        /// <summary>
        /// Adds the path to the "|"-separated file links, once.
        /// </summary>
        protected static string BuildCommitmentFileLinks(string fileLinks, string filePath)
        {
            var filePathList = string.IsNullOrEmpty(fileLinks) ? new List<string>() : fileLinks.Split('|').ToList();
            if (!filePathList.Contains(filePath))
            {
                filePathList.Add(filePath);
            }

            return string.Join("|", filePathList);
        }

        protected QueuedActionHandlerOutcome FailedResultOperation(string message)
        {
            Logger.Error(message);
            return QueuedActionHandlerOutcome.Failed(new AddAttachmentActionFailureResponse { Error = message });
        }

        private string CreateUniqueFilename(string filePath)
        {
            var directoryName = Path.GetDirectoryName(filePath);
            var filename = Path.GetFileNameWithoutExtension(filePath);
            var fileExtension = Path.GetExtension(filePath);
            var count = 0;
            do
            {
                count++;
                filePath = $"{directoryName}\\{filename}_{count}{fileExtension}";
            }
            while (_fileWrapper.Exists(filePath));

            return filePath;
        }
    }
}
