/*
 * Builds HTML-bodied Notification objects for one organization and service, gated by a
 * notification config. Mapping-failure notifications are built in a single call from a list of
 * failed records. Insert results instead build up over many AppendInsertResult and AppendTracking
 * calls in four lists keyed by bill type. CompileInsertNotification then renders those lists
 * through BuildInsertResultString. Every builder returns null when the config is inactive, its
 * category is not selected or there is nothing to report. CreateNotification stamps the shared
 * organization, service and send settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors;
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint
{
    /// <summary>
    /// No method clears the four result lists, so an instance reports everything appended since it
    /// was constructed.
    /// </summary>
    public class VpNotificationBuilder
    {
        /// <summary>
        /// Never null after construction, because a missing config is replaced with an inactive
        /// default.
        /// </summary>
        public NotificationConfigBase config { get; private set; }
        private int organizationId;
        private int serviceId;

        private ILogger log;

        /// <summary>
        /// Each entry pairs a bill type with text that is either a record number or an error
        /// message; the lists are later filtered by bill type.
        /// </summary>
        private List<Tuple<ViewpointBillType, string>> insertFailures;
        private List<Tuple<ViewpointBillType, string>> insertSuccesses;
        private List<Tuple<ViewpointBillType, string>> retrySuccesses;
        private List<Tuple<ViewpointBillType, string>> retryFailures;
        
        
        public VpNotificationBuilder(int organizationId, int serviceId, NotificationConfigBase config, ILogger log, LogContext logContext)
        {
            // The substitute config is inactive and its NotifyMeOf array holds a single null
            // entry. Contains checks against it therefore find no category instead of failing on a
            // null array, and no notification is produced.
            if (config == null)
            {
                log.WarnFormat(logContext,"No Notification Config specified for Service {0}. No notifications will be generated.",serviceId);
                this.config = new ViewpointDownloadNotificationConfig()
                {
                    IsActive = false,
                    SendAsap = false,
                    NotifyMeOf = new string[1]
                };
            }
            else
                this.config = config;

            this.organizationId = organizationId;
            this.serviceId = serviceId;
            this.log = log;

            insertSuccesses = new List<Tuple<ViewpointBillType, string>>();
            insertFailures = new List<Tuple<ViewpointBillType, string>>();
            retrySuccesses = new List<Tuple<ViewpointBillType, string>>();
            retryFailures = new List<Tuple<ViewpointBillType, string>>();
        }

        public Notification NotifyFailedProjManMappings(List<ProjectManager> failedProjMans, LogContext logContext)
        {
            log.Debug("Building Failed Project Manager to Employee Mapping Notification", logContext: logContext);


            // A null or empty list is logged as an error and returns null before the config is
            // even consulted.
            if (failedProjMans == null || !failedProjMans.Any())
            {
                log.Error("No failed Project Manager mappings were provided", logContext: logContext);
                return null;
            }

            // The category check runs before the IsActive check, so an unselected category returns
            // null without writing a log entry.
            if (!config.NotifyMeOf.Contains(NotificationCat.ProjectManagerMappingFailures.ToString()))
                return null;

            if (!config.IsActive)
            {
                log.Debug("Notification Configuration specifies that notifications are inactive at this time, so no notification will be generated.", logContext: logContext);
                return null;
            }

            var notification = CreateNotification();

            var sb = new StringBuilder();
            // The body is HTML: a paragraph with the count, followed by one ordered-list item per
            // project manager.
            sb.AppendLine($"<p>The following {failedProjMans.Count} Project Managers could not be mapped to Employee records");
            sb.AppendLine("<br />Project Managers are mapped to Employees based on a matching email address. </p><ol>");

            foreach (var projMan in failedProjMans)
            {
                sb.AppendLine($"<li>Id: {projMan.ProjectManagerCode} | Name: {projMan.Name} | Email: {projMan.Email}</li>");
            }

            sb.Append("</ol>");

            notification.Message = sb.ToString();

            return notification;
        }

        public Notification NotifyFailedDealerMappings(List<Equipment> failedEquipments, LogContext logContext)
        {
            log.Debug("Building Failed Equipment Dealer to Vendor Mapping Notification", logContext: logContext);


            if (failedEquipments == null || !failedEquipments.Any())
            {
                log.Error("No failed Equipment mappings were provided", logContext: logContext);
                return null;
            }

            if (!config.NotifyMeOf.Contains(NotificationCat.EquipmentDealerMappingFailures.ToString()))
                return null;

            if (!config.IsActive)
            {
                log.Debug("Notification Configuration specifies that notifications are inactive at this time, so no notification will be generated.", logContext: logContext);
                return null;
            }

            var notification = CreateNotification();

            var sb = new StringBuilder();
            sb.AppendLine($"<p>The following {failedEquipments.Count} Equipment pieces had a Dealer that could not be mapped to a Vendor records");
            sb.AppendLine("<br />Dealers are mapped to Vendors based on a matching name. Mapping is Only attempted for Equipment pieces with an Ownership Status of 'Owned', and a value in the 'Dealer' field.</p><ol>");

            // Sorting by PurchasedFrom groups the list items by dealer.
            foreach (var equipment in failedEquipments.OrderBy(e=>e.PurchasedFrom))
            {
                sb.AppendLine($"<li> Equipment code: '{equipment.EquipmentCode.Trim()}' | Dealer: '{equipment.PurchasedFrom}' </li>");
            }

            sb.Append("</ol>");

            notification.Message = sb.ToString();

            return notification;
        }
        
        /// <summary>
        /// The flag selects the list. On success the text is stored as a record number; on failure
        /// it is stored as an error message.
        /// </summary>
        public void AppendInsertResult(string numberOrError, ViewpointBillType billType, bool greatSuccess)
        {
            if (greatSuccess)
            {
                insertSuccesses.Add(new Tuple<ViewpointBillType, string>(billType, numberOrError));
                return;
            }

            insertFailures.Add(new Tuple<ViewpointBillType, string>(billType, numberOrError));
        }

        /// <summary>
        /// Routes a tracking record into one of the four lists. The route depends on its Id,
        /// whether it has an attachment and whether attaching succeeded.
        /// </summary>
        public void AppendTracking(Core.ConformedDbModels.Tracking tracking, LogContext logContext)
        {
            if (tracking == null)
            {
                log.Warn("Error Appending Tracking notification: No Tracking passed in",logContext: logContext);
                return;
            }

            // The bill type is derived from the ConformedRecordType string in two steps: first to
            // a conformed tracking type, then to a Viewpoint bill type.
            var billType =
                RecordTypeConverter.GetViewpointBillingType(
                    RecordTypeConverter.ConvertStringToConformedTrackingType(tracking.ConformedRecordType));

            // A positive Id sends the result to the retry lists. An Id of 0 or below falls through
            // to the insert lists.
            if (tracking.Id > 0)
            {
                if (tracking.SuccessfullyAttached)
                    retrySuccesses.Add(new Tuple<ViewpointBillType, string>(billType, tracking.ImportedRecordId));
                else
                    retryFailures.Add(new Tuple<ViewpointBillType, string>(billType,
                        $"Error attaching document to existing {tracking.ConformedRecordType} record # {tracking.ImportedRecordId}."));
                return;
            }

            // Without an attachment the record always counts as an insert success. With one,
            // SuccessfullyAttached decides the outcome, and a failure message states that the row
            // was inserted but the document was not attached.
            if (tracking.HasAttachment)
            {
                if (tracking.SuccessfullyAttached)
                    insertSuccesses.Add(new Tuple<ViewpointBillType, string>(billType, tracking.ImportedRecordId));
                else
                    insertFailures.Add(new Tuple<ViewpointBillType, string>(billType, $"Error attaching document to {tracking.ConformedRecordType} record # {tracking.ImportedRecordId}. Record was successfully inserted into database, but document was not attached to it."));
            }
            else
                insertSuccesses.Add(new Tuple<ViewpointBillType, string>(billType, tracking.ImportedRecordId));
        }

        /// <summary>
        /// Renders the entries of one bill type as HTML sections. Each section appears only when
        /// its filtered list has entries, and the retry sections also need includeRetries. With
        /// nothing to report, the result holds only the leading and trailing line breaks.
        /// </summary>
        public string BuildInsertResultString(ViewpointBillType billType, string friendlyRecordType, bool includeRetries = false)
        {

            var sb = new StringBuilder();

            sb.AppendLine();
            sb.AppendLine();
            if (insertSuccesses.Count(s => s.Item1 == billType) > 0)
            {
                sb.AppendLine(
                    $"{insertSuccesses.Count(s => s.Item1 == billType)} {friendlyRecordType} records were successfully inserted into the database.");
                sb.AppendLine("<p />");
                sb.AppendLine();
                sb.AppendLine($"<ol>");
                foreach (var success in insertSuccesses.Where(f => f.Item1 == billType))
                {
                    // Append, not AppendLine, keeps all list items of a section on one line.
                    sb.Append("<li>" + success.Item2 + "</li>");
                }

                sb.AppendLine("</ol>");
            }

            if (insertFailures.Count(f => f.Item1 == billType) > 0)
            {
                sb.AppendLine("<p />");
                sb.AppendLine(
                    $"{insertFailures.Count(f => f.Item1 == billType)} {friendlyRecordType} records were NOT successfully inserted into the database. The system will attempt to insert them again the next time it runs. Details for each (if available) are below:");
                sb.AppendLine();
                sb.AppendLine($"<ol>");
                foreach (var fail in insertFailures.Where(f => f.Item1 == billType))
                {
                    sb.Append("<li>" + fail.Item2 + "</li>");
                }

                sb.AppendLine("</ol>");
            }

            // CompileInsertNotification never passes true here, so the retry lists are not
            // rendered in its notification.
            if (includeRetries)
            {
                sb.AppendLine();
                if (retrySuccesses.Count(s => s.Item1 == billType) > 0)
                {
                    sb.AppendLine(
                        $"{retrySuccesses.Count(s => s.Item1 == billType)} existing {friendlyRecordType} records were missing attachment(s), which have now been added. Below is a list records that now have attached documents:");
                    sb.AppendLine("<p />");
                    sb.AppendLine($"<ol>");
                    foreach (var success in retrySuccesses.Where(s => s.Item1 == billType))
                    {
                        sb.Append("<li>" + success.Item2 + "</li>");
                    }

                    sb.AppendLine("</ol>");
                }

                if (retryFailures.Count(f => f.Item1 == billType) > 0)
                {
                    sb.AppendLine();
                    sb.AppendLine(
                        $"{retryFailures.Count(f => f.Item1 == billType)} existing {friendlyRecordType} records were missing attachment(s), but the system was still unable to attach them. This could mean the the records in question were Posted or Deleted. Details for each (if available) are below:");
                    sb.AppendLine();
                    sb.AppendLine($"<ol>");
                    foreach (var fail in retryFailures.Where(f => f.Item1 == billType))
                    {
                        sb.Append("<li>" + fail.Item2 + "</li>");
                    }

                    sb.AppendLine("</ol>");
                }
            }


            sb.AppendLine();
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Use this when you are wanting to check that at least one category is being notified of, but are not interested in carrying out the logic of knowing which ones results did not
        /// fall into the category categories. Use when you hope you are not going to have to spend extra time in the process trying to build the notification. If that's the case, just build the
        /// notification, paying attention to what your Options are for includeRetries if there are retries used in this particular process.
        /// </summary>
        public Notification CompileInsertNotification(LogContext logContext)
        {

            log.Debug("Compiling Insert Notification.",logContext: logContext);
            if (!config.IsActive)
            {
                log.Debug("Notification Configuration specifies that notifications are inactive at this time, so no notification will be generated.", logContext: logContext);
                return null;
            }

            // Returns null when none of the four insert categories is selected, before any
            // notification is created.
            if (!config.NotifyMeOf.Contains(NotificationCat.ApInserts.ToString()) &&
                !config.NotifyMeOf.Contains(NotificationCat.ArInserts.ToString()) &&
                !config.NotifyMeOf.Contains(NotificationCat.MatJobCostInserts.ToString()) &&
                !config.NotifyMeOf.Contains(NotificationCat.EquipJobCostInserts.ToString()))
            {
                log.Debug("Notification Configuration specifies nothing to notify of. No notification will be generated.", logContext: logContext);
                return null;
            }

            var notification = CreateNotification();
            var sb = new StringBuilder();

            if(config.NotifyMeOf.Contains(NotificationCat.ApInserts.ToString()))
                sb.Append(BuildInsertResultString(ViewpointBillType.APUI, "AP Invoice"));

            if (config.NotifyMeOf.Contains(NotificationCat.ArInserts.ToString()))
                sb.Append(BuildInsertResultString(ViewpointBillType.ARBH, "AR Invoice"));

            // Material and equipment job cost both filter on JCCB. When both categories are
            // selected, the same JCCB entries appear twice, once under each label.
            if (config.NotifyMeOf.Contains(NotificationCat.MatJobCostInserts.ToString()))
                sb.Append(BuildInsertResultString(ViewpointBillType.JCCB, "Material Job Cost"));

            if (config.NotifyMeOf.Contains(NotificationCat.EquipJobCostInserts.ToString()))
                sb.Append(BuildInsertResultString(ViewpointBillType.JCCB, "Equipment Job Cost"));

            notification.Message = sb.ToString();

            // Sections with no entries add only line breaks. For example, with nothing appended,
            // selecting ApInserts alone yields four newlines, which counts as whitespace, so null
            // is returned.
            if (string.IsNullOrWhiteSpace(notification.Message))
            {
                log.Debug("No insert activity to report on. No notification will be generated", logContext: logContext);
                return null;
            }

            return notification;
        }

        /// <summary>
        /// Message is left unset for the caller to fill in. DateSent stays null and DateCreated
        /// takes the local clock time.
        /// </summary>
        private Notification CreateNotification()
        {
            return new Notification
            {
                Organization_Id = organizationId,
                Service_Id = serviceId,
                SendAsap = config.SendAsap,
                DateSent = null,
                DateCreated = DateTime.Now
            };
        }
    }
}
