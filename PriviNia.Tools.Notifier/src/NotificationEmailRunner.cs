/*
 * Runs as a service job that loads an organization's notifications that have no sent date and
 * merges them into one templated email for the configured recipients. It then stamps each one as
 * sent. The notifications are loaded and saved through the same context and are rolled up and sent
 * through NotificationHelper in between. Sent dates therefore reach the database only after
 * SendMessage returns without throwing.
 */
using System;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Tools.Notifier.ConfigModels;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Data.Entity;
using System.Linq;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;

namespace PriviNia.Tools.Notifier
{
    [ServiceRunner("Notification Synchronizer", typeof(NotificationSenderConfig))]
    public class NotificationEmailRunner : ServiceRunner<NotificationSenderConfig>
    {
        /// <summary>
        /// The configuration and job id come in through MEF imports and are handed to the base
        /// class, which exposes them as Config, JobId and OrganizationId.
        /// </summary>
        [ImportingConstructor]
        public NotificationEmailRunner([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration,
            [Import("jobId")] Guid jobId) : base(serviceConfiguration, jobId)
        { }

        public override async Task RunAsync()
        {
            var log = new VelrilinLogger(typeof(NotificationEmailRunner), OrganizationId);
            var db = new AccountDbContext();
            var logContext = new LogContext() { jobid = JobId.ToString(), OrganizationId = OrganizationId };

            // IsValid returns an empty string for acceptable settings, and any other text is
            // written to the log as an error here.
            if (!string.IsNullOrEmpty(Config.IsValid()))
            {
                log.ErrorFormat(logContext, "Notification Sender Config is invalid: " + Config.IsValid());
            }

            log.Debug("Retrieving unsent notifications", null, logContext);

            // The filter on organization keeps each job to its own rows. ToList loads the rows
            // once, so the same tracked entities are changed and saved below.
            var notifications = db.Notification.Where(n => n.DateSent == null && n.Organization_Id == OrganizationId).ToList();

            if (notifications.Any())
            {

                log.InfoFormat(logContext, "Found {0} unsent notifications. Combining and sending as a single email.", notifications.Count);

                var notificationHelper = new NotificationHelper(Config);

                try
                {
                    // RollUpNotifications also sets DateSent on each entity in memory. If the send
                    // throws, the rethrow skips SaveChanges, so those dates are never written.
                    await notificationHelper.SendMessage(Config.EmailAddresses, NotificationHelper.RollUpNotifications(notifications, Config));
                }
                catch (Exception ex)
                {
                    log.Error("Error sending Email Notifications: " + ex.Message, ex, logContext);
                    throw;
                }

                log.Debug("Notifications sent successfully. Marking all Notifications as sent and saving back to db", null, logContext);

                // One timestamp is taken for the whole batch and overwrites the one set during the
                // roll-up.
                var now = DateTime.Now;

                foreach (var nt in notifications)
                {
                    nt.DateSent = now;
                }

                // Writes the new DateSent values for every loaded notification in one save.
                db.SaveChanges();
            }
            else
            {
                log.InfoFormat(logContext, "No un-sent notifications found for organization {0}", OrganizationId);
            }
        }
    }

}
