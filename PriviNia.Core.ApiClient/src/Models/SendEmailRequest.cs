using System.Collections.Generic;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// An email the API sends from a template, filled with the template parameters.
    /// </summary>
    public class SendEmailRequest
    {
        public IEnumerable<string> EmailAddresses { get; set; }

        public string TemplateId { get; set; }

        public object TemplateParameters { get; set; }

        public string Subject { get; set; }
    }
}
