/*
 * Contract for submitting MBXML request elements, one or many, returning request and response XML,
 * plus a Canadian-version check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml
{
    public interface IMbxmlClient : IDisposable
    {
        (XElement requestXML, XElement responseXML) SubmitRequest(XElement partialRequest);
        (XElement, XElement, IEnumerable<XElement>) SubmitMany(IEnumerable<XElement> partialRequest);
        bool IsCanadianVersion();
    }
}
