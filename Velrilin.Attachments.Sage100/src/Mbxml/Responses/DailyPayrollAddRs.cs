/*
 * Extracts the work date text and line ID from daily payroll add replies. It reads either one full
 * reply, or a list of DailyPayrollAddRs elements already picked out of a reply.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Responses
{
    public static class DailyPayrollAddRs
    {
        // returns a record by targeting the WorkDate, LineID elements of the response
        public static (string, int) GetData(XElement element)
        {
            // Unlike GetDataMany, this expects the whole reply root and walks down to ObjectRef
            // itself. A missing WorkDate or LineID throws a null reference exception.
            var ObjectRef = element.Element("MBXMLMsgsRs")?.Element("DailyPayrollAddRs")?.Element("ObjectRef");

            if (ObjectRef == null)
            {
                throw new Exception($"Unexpected DailyPayrollAddRs: {element}");
            }
#pragma warning disable CA1305 // Specify IFormatProvider
            string WorkDate = ObjectRef.Element("WorkDate").Value;
#pragma warning restore CA1305 // Specify IFormatProvider
            int LineID = int.Parse(ObjectRef.Element("LineID").Value);
            return (WorkDate, LineID);
        }

        // returns a record by targeting the WorkDate, LineID elements of the responses
        public static (IEnumerable<string>, IEnumerable<int>) GetDataMany(IEnumerable<XElement> elementList)
        {
            // The two lists grow in step, so index i in each belongs to the same input element. An
            // empty input returns two empty lists.
            List<string> workDates = new List<string>();
            List<int> lineIDs = new List<int>();

            foreach (var response in elementList)
            {
                // Each item must already be a DailyPayrollAddRs element, such as the third value
                // returned by MbxmlClient.SubmitMany. The first item without ObjectRef throws, and
                // everything gathered so far is discarded.
                var ObjectRef = response.Element("ObjectRef");

                if (ObjectRef == null)
                {
                    throw new Exception($"Unexpected DailyPayrollAddRs: {response}");
                }
#pragma warning disable CA1305 // Specify IFormatProvider
                var WorkDate = ObjectRef.Element("WorkDate").Value;
                workDates.Add(WorkDate);
#pragma warning restore CA1305 // Specify IFormatProvider
                var LineID = int.Parse(ObjectRef.Element("LineID").Value);

                lineIDs.Add(LineID);
            }

            return (workDates, lineIDs);
        }
    }
}
