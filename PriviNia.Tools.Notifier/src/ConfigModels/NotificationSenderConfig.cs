/*
 * Holds the notifier's settings: the recipient addresses, a body template that must carry the
 * ${Message} token, an optional sender address and mail-service credentials. IsValid checks the
 * addresses and the template before a run.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Tools.Notifier.ConfigModels
{
    public class NotificationSenderConfig : ConfigBase
    {
        [Title("Email Addresses")]
        [Description("Enter email addresses to which notifications should be sent")]
        public List<string> EmailAddresses { get; set; }

        [Title("Email Template")]
        [Description("Enter text that you would like displayed on notification emails. the token '${Message}' (sans quotes) " +
            "will be replaced with the notification content")]
        public string EmailTemplate { get; set; }

        [Title("From email address (defaults to notifications@mailer.example)")]
        public string FromEmailAddress { get; set; }

        [Title("SendGrid Username")]
        public string SendGridUsername { get; set; }

        [Title("SendGrid Password")]
        public string SendGridPassword { get; set; }

        /// <summary>
        /// Returns an empty string when the settings pass, so callers test the result with
        /// string.IsNullOrEmpty. Otherwise it joins one space-padded sentence per problem. A list
        /// holding only blank entries counts as no addresses, and the token check runs only when
        /// the template is not blank.
        /// </summary>
        public string IsValid()
        {
            var errorMessage = "";

            if(EmailAddresses == null || EmailAddresses.All(string.IsNullOrWhiteSpace))
            {
                errorMessage += " No email addresses specified. ";
            }

            if(string.IsNullOrWhiteSpace(EmailTemplate))
            {
                errorMessage += " Missing Email Template. ";
            }
            else if (!EmailTemplate.Contains("${Message}"))
            {
                errorMessage += " Email Template does not contain '${Message}' token. ";
            }

            return errorMessage;
        }
    }
}
