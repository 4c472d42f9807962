/*
 * Base settings shared by notification configs: an on switch, immediate versus rolled-up delivery,
 * the chosen notification types and optional recipient overrides. Each field carries a Title and a
 * Description from the service config schema attributes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Core.ConfigModels
{
    public abstract class NotificationConfigBase
    {
        [Title("Is Active")]
        [Description("If true, this service will generate and send the notification types specified here")]
        public bool IsActive { get; set; }

        [Title("Send ASAP")]
        [Description("If true, this notification will not be sent immediately upon generation, rather than being rolled up and sent daily")]
        public bool SendAsap { get; set; }

        /// <summary>
        /// Virtual, so derived notification configs may override it.
        /// </summary>
        [Title("Notify Me Of:")]
        [Description("Select the types of notification you would like to recieve")]
        public virtual string[] NotifyMeOf { get; set; }

        [Title("Email Address override")]
        [Description("(optional) Notifications can be sent to the Email Addresses here rather than those specified for the overall Organization")]
        public List<string> EmailAddresses { get; set; }
    }
}
