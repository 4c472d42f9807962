/*
 * Entity for a message tied to an organization and a service, with optional creation and send
 * times and a flag for immediate sending.
 */
using System;

namespace PriviNia.Core.ApiSystemModels
{
    public class Notification
    {
        public int Id { get; set; }
        public int Organization_Id { get; set; }
        public int Service_Id { get; set; }
        public NotificationType NotificationType { get; set; }
        public string Message { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateSent { get; set; }
        public bool SendAsap { get; set; }
        /// <summary>
        /// Returns every validation message joined into one string, and an empty string means
        /// valid. For example, Organization_Id 0 with a blank Message gives " Invalid Organization
        /// Id Notification has no message".
        /// </summary>
        public string IsValid()
        {
            string errors = "";
            if (Organization_Id < 1)
            {
                errors += " Invalid Organization Id ";
            }
            if (Service_Id < 1)
            {
                errors += " Invalid Service Id ";
            }
            if (string.IsNullOrWhiteSpace(Message))
            {
                errors += "Notification has no message";
            }

            return errors;
        }
    }
}
