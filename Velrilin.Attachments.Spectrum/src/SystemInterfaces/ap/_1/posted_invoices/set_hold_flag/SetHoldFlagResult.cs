/*
 * Holds the outcome of a hold-flag post, split into successful and failed invoices keyed by
 * InvoiceKey fields. FlattenErrors merges every entry's ActionError texts into one response.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;

using PriviNia.Core.SystemInterface;

using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.posted_invoices.set_hold_flag
{
    public class SetHoldFlagResult
    {
        public List<EntrySuccess>? Successes { get; set; }
        public List<EntryError>? Errors { get; set; }

        public ActionErrorResponseV1? FlattenErrors()
        {
            var errorList = (Errors ?? new List<EntryError>()).Where(item => item.ActionError != null).SelectMany(item => item.ActionError!.Errors).ToList();
            // The code comes from the first error entry only. With no errors it is null and the
            // error list is empty.
            var knownErrorCode = Errors?.FirstOrDefault()?.ActionError?.Code;
            return new ActionErrorResponseV1() { Code = knownErrorCode, Errors = errorList };
        }
    }

    public class EntryError : InvoiceKey
    {
        public ActionErrorResponseV1? ActionError { get; set; }
    }

    public class EntrySuccess : InvoiceKey
    {
    }
}
