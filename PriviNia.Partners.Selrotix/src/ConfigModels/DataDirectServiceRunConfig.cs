/*
 * Holds run parameters: integer arrays keyed by string, plus an integer request id.
 */
using System;
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.ConfigModels
{


    public class DataDirectServiceRunConfig
    {

        public Dictionary<string, Int32[]> References { get; set; }


        public Int32 FxRequestId { get; set; }
    }
}
