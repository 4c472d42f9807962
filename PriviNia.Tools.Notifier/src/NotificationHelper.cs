/*
 * Builds and sends email through the SendGrid client. SendMessage sends one message to a list of
 * recipients with an HTML or plain body and a dated default subject. SendSingleMessage sends to
 * one recipient either a literal body or a SendGrid template with its data. Both take the sender
 * from the config or a fixed default, and both use AddAttachmentsToMessage to base64-encode stream
 * contents. The static RollUpNotifications turns a batch of notifications into one body by filling
 * the config's template.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Tools.Notifier.ConfigModels;
using SendGrid;
using SendGrid.Helpers.Mail;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using System.IO;
using SendGrid.Helpers.Mail.Model;

namespace PriviNia.Tools.Notifier
{
    public class NotificationHelper
    {

        /// <summary>
        /// Passed as the API key to every SendGridClient this class creates.
        /// </summary>
        private const string Key = "YOUR_SENDGRID_API_KEY";

        /// <summary>
        /// Used as the sender when the config is null or its FromEmailAddress is blank.
        /// </summary>
        private static readonly EmailAddress DefaultFromAddress =
            new EmailAddress("no_reply@mailer.example");
        /// <summary>
        /// May be null, in which case both send methods fall back to DefaultFromAddress.
        /// RollUpNotifications reads its own config parameter instead.
        /// </summary>
        public NotificationSenderConfig Config { get; }

        public NotificationHelper(NotificationSenderConfig config)
        {
            Config = config;
        }

        /// <summary>
        /// Sends a message to one or more email address
        /// </summary>
        /// <param name="emailAddresses"></param>
        /// <param name="message"></param>
        /// <param name="subject"></param>
        /// <param name="attachments"></param>
        /// <returns></returns>
        public async Task SendMessage(List<string> emailAddresses, string message, bool useHTML = true, string subject = null, Tuple<Stream, string>[] attachments = null)
        {
            // Only a null or empty list is rejected, so blank entries still become recipients.
            if(emailAddresses == null || !emailAddresses.Any())
            {
                throw new ArgumentException("No email Addresses specified to which message should be sent", nameof(emailAddresses));
            }

            if(string.IsNullOrWhiteSpace(message))
            {
                throw new ArgumentException("No message provided", nameof(message));
            }

            var fromAddress = string.IsNullOrWhiteSpace(Config?.FromEmailAddress) 
                ? DefaultFromAddress
                : new EmailAddress(Config.FromEmailAddress); //Default is not a constant: https://stackoverflow.com/questions/13364153/compelled-to-initialize-readonly-static-field-in-a-nonstatic-constructor-why

            var apiKey = Key;
            var client = new SendGridClient(apiKey);

            // With no subject given, the subject is a fixed prefix plus today's date in the
            // current culture's short format.
            var msg = new SendGridMessage()
            {
                From = fromAddress,
                Subject =  $"{subject ?? "Velrilin update for " + DateTime.Today.ToShortDateString()}"
            };

            msg.AddTos(emailAddresses.Select(x => new EmailAddress(x)).ToList());

            if (useHTML)
            {
                msg.HtmlContent = message;
            }
            else
            {
                msg.PlainTextContent = message;
            }

            // For a null array, attachments?.Any() yields null, and ?? false skips the attachment
            // step.
            if (attachments?.Any() ?? false)
            {
                AddAttachmentsToMessage(msg, attachments);
            }

            var response = await client.SendEmailAsync(msg);
            // Any status outside 200–299 becomes an exception, so a caller such as the runner
            // continues only after the service accepts the message.
            if ((int)response.StatusCode < 200 || (int)response.StatusCode >= 300)
            {
                throw new InvalidOperationException($"Email send failed with status {response.StatusCode}");
            }
        }

        /// <summary>
        /// The new Notifications passed to this method should all relate to only one incident.
        /// </summary>
        /// <param name="notifications"></param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException"></exception>
        public static string RollUpNotifications(List<Notification> notifications, NotificationSenderConfig config)
        {
            // A null or empty batch is rejected, so the template is never filled from no
            // notifications at all.
            if(notifications == null || !notifications.Any())
            {
                throw new ArgumentException("Error Missing");
            }

            var messageSB = new StringBuilder();

            // Each non-blank message is wrapped in paragraph tags on its own line, and blank
            // messages are left out. For example, messages "A" and "" produce the single line
            // <p/><p/>A<p/><p/>.
            foreach(var n in notifications)
            {
                if (!String.IsNullOrWhiteSpace(n.Message))
                {
                    messageSB.AppendLine("<p/><p/>" + n.Message + "<p/><p/>"); 
                }

                // Every notification gets a sent date here, blank ones included, but only on the
                // in-memory object; saving is left to the caller.
                n.DateSent = DateTime.Now;
            }
            // The joined body is put in place of the Message token in the configured template.
            return StringParser.ReplaceTokens(config.EmailTemplate, "Message", messageSB.ToString());
        }

        public async Task SendSingleMessage(
            string emailAddress,
            string subject, 
            string message, 
            bool useHTML = true, 
            Tuple<Stream, string>[] attachments = null,
            string templateId = null,
            object customTemplateData = null
            )
        {
            if (emailAddress == null)
            {
                throw new ArgumentException("No email Addresses specified to which message should be sent", nameof(emailAddress));
            }

            // A template id makes the body optional, since the template supplies the content.
            if (string.IsNullOrWhiteSpace(message) && templateId == null)
            {
                throw new ArgumentException("No message body or template provided", nameof(message));
            }

            var fromAddress = string.IsNullOrWhiteSpace(Config?.FromEmailAddress)
                ? DefaultFromAddress
                : new EmailAddress(Config.FromEmailAddress); //Default is not a constant: https://stackoverflow.com/questions/13364153/compelled-to-initialize-readonly-static-field-in-a-nonstatic-constructor-why

            var apiKey = Key;
            var client = new SendGridClient(apiKey);

            var msg = new SendGridMessage();

            msg.AddTo(new EmailAddress(emailAddress));
            msg.From = fromAddress;

            // Body and subject are set only for a literal message. With a template, both are left
            // unset and customTemplateData supplies the values the template uses.
            if (templateId == null)
            {
                if (useHTML)
                {
                    msg.HtmlContent = message;
                }
                else
                {
                    msg.PlainTextContent = message;
                }
                msg.Subject = subject;
            }
            else
            {
                msg.TemplateId = templateId;
                msg.SetTemplateData(customTemplateData);
            }

            if (attachments?.Any() ?? false)
            {
                AddAttachmentsToMessage(msg, attachments);
            }

            try
            {
                await client.SendEmailAsync(msg);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void AddAttachmentsToMessage(SendGridMessage msg, Tuple<Stream, string>[] attachments)
        {
            foreach(var attc in attachments)
            {
                // The buffer is sized from the stream's Length, so each stream must report a
                // length. Its bytes are base64-encoded and attached under the file name in Item2.
                var bytes = new byte[attc.Item1.Length];
                attc.Item1.Read(bytes, 0, (int)attc.Item1.Length);
                var fileText = Convert.ToBase64String(bytes);
                msg.AddAttachment(attc.Item2, fileText);
            }
        }
    }
}
