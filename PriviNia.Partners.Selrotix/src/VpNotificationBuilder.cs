/*
 * Builds HTML notification records for one organization and service, gated by a notification
 * config that lists wanted categories and carries an active flag. Two methods turn lists of failed
 * project manager or equipment dealer mappings directly into a notification. Insert outcomes are
 * first gathered through AppendInsertResult and AppendTracking into four lists tagged with a bill
 * type, and CompileInsertNotification later renders the wanted categories into one message, so
 * those append calls must come before compiling. Every notification returned is started by
 * CreateNotification, which fills in ids, send timing and creation time.
 */
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.Selrotix
{
    public class VpNotificationBuilder
    {
        /// <summary>
        /// Copied onto every notification as Organization_Id.
        /// </summary>
        private int organizationId;
        private int serviceId;
        private ILogger log;
        /// <summary>
        /// Never null after construction, because a missing config is replaced by an inactive
        /// default, so later methods read it without null checks.
        /// </summary>
        public NotificationConfigBase config { get; private set; }

        /// <summary>
        /// The four lists hold pairs of a bill type and either an imported record id or an error
        /// message; insert lists cover newly inserted records, retry lists cover records that
        /// already had tracking. They only grow, so one builder collects the results of a whole
        /// run.
        /// </summary>
        private List<Tuple<ViewpointBillType, string>> insertFailures;
        private List<Tuple<ViewpointBillType, string>> insertSuccesses;
        private List<Tuple<ViewpointBillType, string>> retrySuccesses;
        private List<Tuple<ViewpointBillType, string>> retryFailures;

        public VpNotificationBuilder(
            int organizationId,
            int serviceId,
            NotificationConfigBase config,
            ILogger log,
            LogContext logContext)
        {
            // If no config is passed in, set one with IsActive set to false and a NotifyMeOf list with no categories, which will prevent notifications from being generated.
            if (config == null)
            {
                log.WarnFormat(logContext, "No Notification Config specified for Service {0}. No notifications will be generated.", serviceId);
                // The array's single slot is null, so every NotifyMeOf.Contains check with a
                // category name is false; together with IsActive false, each Notify and Compile
                // method returns null.
                this.config = new ViewpointDownloadNotificationConfig() { IsActive = false, SendAsap = false, NotifyMeOf = new string[1] };
            }
            else
            {
                this.config = config;
            }

            this.organizationId = organizationId;
            this.serviceId = serviceId;
            this.log = log;
            this.insertSuccesses = new List<Tuple<ViewpointBillType, string>>();
            this.insertFailures = new List<Tuple<ViewpointBillType, string>>();
            this.retrySuccesses = new List<Tuple<ViewpointBillType, string>>();
            this.retryFailures = new List<Tuple<ViewpointBillType, string>>();
        }

        /// <summary>
        /// The category check runs before the active check, so the inactive debug line is logged
        /// only when this category is wanted. The message is a paragraph giving the count followed
        /// by one list item per manager in input order; for example two managers give "The
        /// following 2 Project Managers..." and two li items.
        /// </summary>
        public Notification NotifyFailedProjManMappings(List<ProjectManager> failedProjMans, LogContext logContext)
        {
            log.Debug("Building Failed Project Manager to Employee Mapping Notification", logContext: logContext);

            // If no failed project managers were passed in, return null.
            if (failedProjMans == null || !failedProjMans.Any())
            {
                // An empty input is logged at error level, although the result, null, is the same
                // as for a disabled category.
                log.Error("No failed Project Manager mappings were provided", logContext: logContext);
                return null;
            }

            // If Notification Config specifies this notification is not desired, return null.
            if (!config.NotifyMeOf.Contains(NotificationCat.ProjectManagerMappingFailures.ToString()))
            {
                return null;
            }

            // If Notification Config specifies that notifications are inactive, return null.
            if (!config.IsActive)
            {
                log.Debug("Notification Configuration specifies that notifications are inactive at this time, so no notification will be generated.", logContext: logContext);
                return null;
            }

            var notif = CreateNotification();

            var message = new StringBuilder();
            message.AppendLine($"<p>The following {failedProjMans.Count} Project Managers could not be mapped to Employee records");
            message.AppendLine("<br />Project Managers are mapped to Employees based on a matching email address. </p><ol>");
            foreach (var pMan in failedProjMans)
            {
                message.AppendLine($"<li>Id: {pMan.ProjectManagerCode} | Name: {pMan.Name} | Email: {pMan.Email}</li>");
            }
            message.Append("</ol>");

            notif.Message = message.ToString();

            return notif;
        }

        /// <summary>
        /// Uses the same gating order as the project manager method, checking
        /// EquipmentDealerMappingFailures. Items are sorted by PurchasedFrom, so pieces with the
        /// same dealer sit together in the list.
        /// </summary>
        public Notification NotifyFailedDealerMappings(List<Equipment> failedEquipments, LogContext logContext)
        {
            log.Debug("Building Failed Equipment Dealer to Vendor Mapping Notification", logContext: logContext);

            // if now failed equipments were passed in, return null.
            if (failedEquipments == null || !failedEquipments.Any())
            {
                log.Error("No failed Equipment mappings were provided", logContext: logContext);
                return null;
            }

            // If Notification Config specifies this notification is not desired, return null.
            if (!config.NotifyMeOf.Contains(NotificationCat.EquipmentDealerMappingFailures.ToString()))
            {
                return null;
            }

            // If Notification Config specifies that notifications are inactive, return null.
            if (!config.IsActive)
            {
                log.Debug("Notification Configuration specifies that notifications are inactive at this time, so no notification will be generated.", logContext: logContext);
                return null;
            }

            var notif = CreateNotification();

            var message = new StringBuilder();
            message.AppendLine($"<p>The following {failedEquipments.Count} Equipment pieces had a Dealer that could not be mapped to a Vendor records");
            message.AppendLine("<br />Dealers are mapped to Vendors based on a matching name. Mapping is Only attempted for Equipment pieces with an Ownership Status of 'Owned', and a value in the 'Dealer' field.</p><ol>");
            foreach (var equip in failedEquipments.OrderBy(e => e.PurchasedFrom))
            {
                // EquipmentCode is trimmed for display, while the dealer name is shown as stored,
                // inside single quotes.
                message.AppendLine($"<li> Equipment code: '{equip.EquipmentCode.Trim()}' | Dealer: '{equip.PurchasedFrom}' </li>");
            }
            message.Append("</ol>");

            notif.Message = message.ToString();

            return notif;
        }

        /// <summary>
        /// Records an outcome supplied by the caller: on success numberOrError is expected to be
        /// the record number, on failure the error text, and either way it is shown verbatim as one
        /// list item under that bill type.
        /// </summary>
        public void AppendInsertResult(string numberOrError, ViewpointBillType billType, bool greatSuccess)
        {
            if (greatSuccess)
            {
                insertSuccesses.Add(new Tuple<ViewpointBillType, string>(billType, numberOrError));
            }
            else
            {
                insertFailures.Add(new Tuple<ViewpointBillType, string>(billType, numberOrError));
            }
        }

        /// <summary>
        /// The record type string is converted to a bill type first, so the entry lands in the
        /// matching section of the compiled message.
        /// </summary>
        public void AppendTracking(Tracking tracking)
        {
            if (tracking == null)
            {
                log.Warn("Error Appending Tracking notification: No Tracking passed in");
                return;
            }

            ViewpointBillType billType =
                RecordTypeConverter.GetViewpointBillingType(
                    RecordTypeConverter.ConvertStringToConformedTrackingType(tracking.ConformedRecordType));

            // A positive Id marks tracking that already existed, so this run was a retry of an
            // attachment and its outcome goes to the retry lists; otherwise the record was newly
            // inserted.
            if (tracking.Id > 0)
            {
                if (tracking.SuccessfullyAttached)
                {
                    this.retrySuccesses.Add(
                        new Tuple<ViewpointBillType, string>(billType, tracking.ImportedRecordId));
                }
                else
                {
                    this.retryFailures.Add(
                        new Tuple<ViewpointBillType, string>(
                            billType,
                            $"Error attaching document to existing {tracking.ConformedRecordType} record # {tracking.ImportedRecordId}."));
                }
            }
            else
            {
                // A new record without an attachment counts as a plain insert success; one with an
                // attachment counts only if the attachment succeeded, else it is listed as an
                // insert failure naming the record number.
                if (tracking.HasAttachment)
                {
                    if (tracking.SuccessfullyAttached)
                    {
                        this.insertSuccesses.Add(
                            new Tuple<ViewpointBillType, string>(
                               billType,
                               tracking.ImportedRecordId));
                    }
                    else
                    {
                        this.insertFailures.Add(
                            new Tuple<ViewpointBillType, string>(
                               billType,
                               $"Error attaching document to {tracking.ConformedRecordType} record # {tracking.ImportedRecordId}. Record was successfully inserted into database, but document was not attached to it."));
                    }
                }
                else
                {
                    this.insertSuccesses.Add(
                        new Tuple<ViewpointBillType, string>(
                           billType,
                           tracking.ImportedRecordId));
                }
            }
        }

        /// <summary>
        /// Renders the entries for one bill type as HTML: a count line and ordered list for
        /// successes, then for failures, then, only when includeRetries is true, the same for retry
        /// successes and failures; empty sections are left out. For example, two AP invoice
        /// successes and one failure give "2 AP Invoice records were successfully inserted..." with
        /// two items, then the "1 AP Invoice records were NOT..." section with one item.
        /// </summary>
        public string BuildInsertResultString(ViewpointBillType billType, string friendlyRecordType, bool includeRetries = false)
        {
            StringBuilder message = new StringBuilder();
            // The leading and trailing blank lines are always written, so the result is never
            // empty; with no entries it is only whitespace, which CompileInsertNotification
            // detects with IsNullOrWhiteSpace.
            message.AppendLine();
            message.AppendLine();

            if (insertSuccesses.Count(s => s.Item1 == billType) > 0)
            {
                message.AppendLine($"{insertSuccesses.Count(s => s.Item1 == billType)} {friendlyRecordType} records were successfully inserted into the database.");
                message.AppendLine("<p />");
                message.AppendLine();
                message.AppendLine("<ol>");
                foreach (var success in insertSuccesses.Where(f => f.Item1 == billType))
                {
                    // Append rather than AppendLine, so all list items of a section run together
                    // on one line.
                    message.Append("<li>" + success.Item2 + "</li>");
                }
                message.AppendLine("</ol>");
            }

            if (insertFailures.Count(f => f.Item1 == billType) > 0)
            {
                message.AppendLine("<p />");
                message.AppendLine($"{insertFailures.Count(f => f.Item1 == billType)} {friendlyRecordType} records were NOT successfully inserted into the database. The system will attempt to insert them again the next time it runs. Details for each (if available) are below:");
                message.AppendLine();
                message.AppendLine("<ol>");
                foreach (var failure in insertFailures.Where(f => f.Item1 == billType))
                {
                    message.Append("<li>" + failure.Item2 + "</li>");
                }
                message.AppendLine("</ol>");
            }

            if (includeRetries)
            {
                message.AppendLine();
                if (retrySuccesses.Count(s => s.Item1 == billType) > 0)
                {
                    message.AppendLine($"{retrySuccesses.Count(s => s.Item1 == billType)} existing {friendlyRecordType} records were missing attachment(s), which have now been added. Below is a list records that now have attached documents:");
                    message.AppendLine("<p />");
                    message.AppendLine("<ol>");
                    foreach (var success in retrySuccesses.Where(s => s.Item1 == billType))
                    {
                        message.Append("<li>" + success.Item2 + "</li>");
                    }
                    message.AppendLine("</ol>");
                }

                if (retryFailures.Count(f => f.Item1 == billType) > 0)
                {
                    message.AppendLine();
                    message.AppendLine($"{retryFailures.Count(f => f.Item1 == billType)} existing {friendlyRecordType} records were missing attachment(s), but the system was still unable to attach them. This could mean the the records in question were Posted or Deleted. Details for each (if available) are below:");
                    message.AppendLine();
                    message.AppendLine("<ol>");
                    foreach (var failure in retryFailures.Where(f => f.Item1 == billType))
                    {
                        message.Append("<li>" + failure.Item2 + "</li>");
                    }
                    message.AppendLine("</ol>");
                } 
            }

            message.AppendLine();
            message.AppendLine();

            return message.ToString();

        }

        /// <summary>
        /// Unlike the mapping methods, the active check comes first, and the category check passes
        /// if any of the four insert categories is listed. Retry entries never appear here, because
        /// BuildInsertResultString is called with its default includeRetries of false.
        /// </summary>
        public Notification CompileInsertNotification(LogContext logContext)
        {
            log.Debug("Compiling Insert Notification.", logContext: logContext);

            // If Notification Config specifies that notifications are inactive, return null.
            if (!config.IsActive)
            {
                log.Debug("Notification Configuration specifies that notifications are inactive at this time, so no notification will be generated.", logContext: logContext);
                return null;
            }

            if (!config.NotifyMeOf.Contains(NotificationCat.ApInserts.ToString()) &&
                !config.NotifyMeOf.Contains(NotificationCat.ArInserts.ToString()) &&
                !config.NotifyMeOf.Contains(NotificationCat.MatJobCostInserts.ToString()) &&
                !config.NotifyMeOf.Contains(NotificationCat.EquipJobCostInserts.ToString()))
            {
                log.Debug("Notification Configuration specifies nothing to notify of. No notification will be generated.", logContext: logContext);
                return null;
            }

            var notif = CreateNotification();

            StringBuilder message = new StringBuilder();

            if (config.NotifyMeOf.Contains(NotificationCat.ApInserts.ToString()))
            {
                message.Append(BuildInsertResultString(ViewpointBillType.APUI, "AP Invoice"));
            }

            if (config.NotifyMeOf.Contains(NotificationCat.ArInserts.ToString()))
            {
                message.Append(BuildInsertResultString(ViewpointBillType.ARBH, "AR Invoice"));
            }

            if (config.NotifyMeOf.Contains(NotificationCat.MatJobCostInserts.ToString()))
            {
                // Material and equipment job cost both read the JCCB entries, so with both
                // categories enabled the same records appear under each label.
                message.Append(BuildInsertResultString(ViewpointBillType.JCCB, "Material Job Cost"));
            }

            if (config.NotifyMeOf.Contains(NotificationCat.EquipJobCostInserts.ToString()))
            {
                message.Append(BuildInsertResultString(ViewpointBillType.JCCB, "Equipment Job Cost"));
            }

            notif.Message = message.ToString();

            // A section is whitespace-only when nothing was recorded for its bill type, so a run
            // with no activity yields no notification even when categories are enabled.
            if (string.IsNullOrWhiteSpace(notif.Message))
            {
                log.Debug("No insert activity to report on. No notification will be generated", logContext: logContext);
                return null;
            }

            return notif;
        }

        /// <summary>
        /// DateSent starts null and DateCreated uses local time; callers set Message afterwards.
        /// </summary>
        private Notification CreateNotification()
        {
            var notif = new Notification()
            {
                Organization_Id = this.organizationId,
                Service_Id = this.serviceId,
                SendAsap = this.config.SendAsap,
                DateSent = null,
                DateCreated = DateTime.Now
            };

            return notif;
        }
    }
}
