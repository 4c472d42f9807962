/*
 * Pairs a written result object with the error messages collected for it.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100
{
    public class DataWriterResult
    {
        public JObject ResultObject { get; set; }
        public List<string> Errors { get; set; }
    }
}
