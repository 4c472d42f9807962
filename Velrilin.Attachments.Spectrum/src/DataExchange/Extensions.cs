/*
 * Reads the XmlElement arrays that Spectrum SOAP calls return. Succeeded judges the whole array by
 * its first element's error_code. GetErrors maps every element into an ActionErrorResponseV1.
 */
using System.Linq;
using System.Xml;
using Velrilin.Attachments.Spectrum.Api;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.DataExchange
{
    public static class Extensions
    {
        public static bool Succeeded(this XmlElement[] elements)
        {
            var errorCode = elements.First()?.GetElementsByTagName("error_code")[0]?.InnerText;

            // True when the first element is null or its error_code is G, S or W. An element
            // without error_code yields null, so it counts as failed. An empty array makes First()
            // throw.
            if (elements.First() != null && errorCode != ErrorCode.G.ToString() && errorCode != ErrorCode.S.ToString() && errorCode != ErrorCode.W.ToString())
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        public static ActionErrorResponseV1 GetErrors(this XmlElement[] elements)
        {

            var response = new ActionErrorResponseV1()
            {
                Code = "",
            };


            // Every non-null element becomes an error, whatever its code. A missing desc or column
            // tag gives null Text or a Source list holding one null.
            response.Errors.AddRange(elements
            .Select(xmlElement => new { xmlElement, innerXml = xmlElement?.InnerXml })
            .Where(b => b.innerXml != null)
            .Select(b => new ActionError()
            {
                Text = b.xmlElement.GetElementsByTagName("desc")[0]?.InnerText,
                Source = new System.Collections.Generic.List<string>() { b.xmlElement.GetElementsByTagName("column")[0]?.InnerText },
                Details = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "Description", "Spectrum Error Code: " + b.xmlElement.GetElementsByTagName("error_code")[0]?.InnerText }
                },

            }));

            // Code stays empty when no element qualified.
            if (response.Errors.Any())
            {
                response.Code = "Bad Request";
            }

            return response;
        }
    }
}
