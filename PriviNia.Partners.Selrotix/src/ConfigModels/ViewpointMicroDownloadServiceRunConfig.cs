/*
 * Declares an Action made of a code, a kind and SQL text, and a run config shaped like
 * DataDirectServiceRunConfig. Inside this namespace, Action shadows System.Action.
 */
using System;
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.ConfigModels
{


    public class Action
    {
        public String Code { get; set; }
        public ActionKind Kind { get; set; }
        public string SqlText { get; set; }
    }


    public class ViewpointMicroDownloadServiceRunConfig
    {

        public Dictionary<string, Int32[]> References { get; set; }


        public Int32 FxRequestId { get; set; }
    }
}
