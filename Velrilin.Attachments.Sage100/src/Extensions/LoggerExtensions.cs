/*
 * Logs one error entry with a heading, then the full request XML and the full response XML, each
 * block separated by blank lines.
 */
using GnetLogger;
using System;
using System.Xml.Linq;

#nullable disable
namespace Velrilin.Attachments.Sage100.Extensions
{
    public static class LoggerExtensions
    {
        public static void ErrorResponse(this ILogger logger, XElement request, XElement response)
        {
            var nl = Environment.NewLine;
            logger.Error($"Got a response error while using Sage100 MBXML SDK.{nl}{nl}" +
                         $"Request:{nl}{request}{nl}{nl}" +
                         $"Response:{nl}{response}");
        }
    }
}
