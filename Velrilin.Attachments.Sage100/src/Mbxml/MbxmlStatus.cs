/*
 * Reads the status attributes, request ID and line ID from the reply child that carries a
 * statusCode attribute. IsError treats only the severity text "Error" as a failure.
 */
using Velrilin.Attachments.Sage100.Extensions;
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml
{
    public class MbxmlStatus
    {
        public string StatusCode { get; set; }
        public string StatusMessage { get; set; }
        public string StatusSeverity { get; set; }

        public int RequestId { get; set; }

        public long? LineID { get; set; }

        public MbxmlStatus(XElement response)
        {
            var element = response.FindChildWithAttribute("statusCode");
            StatusCode = element?.Attribute("statusCode").Value;
            StatusMessage = element?.Attribute("statusMessage").Value;
            StatusSeverity = element?.Attribute("statusSeverity").Value;

            // An absent request ID or line ID becomes -1. A value that is present but not numeric
            // throws.
            RequestId = int.Parse(element?.Attribute("requestID")?.Value ?? "-1");
            LineID = long.Parse(element?.Element("ObjectRef")?.Element("LineID")?.Value ?? "-1");
        }

        public bool IsError()
        {
            return StatusSeverity == "Error";
        }
    }
}
