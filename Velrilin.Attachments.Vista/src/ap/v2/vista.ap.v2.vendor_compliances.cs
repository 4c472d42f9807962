/*
 * Declares the ap vendor_compliances cache endpoint, changes path, master form name, and the add,
 * change and remove action paths.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class vendor_compliances
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/vendor_compliances";
            public const string CacheChanges = "ap/2/data/vendor_compliances";
            public const string MasterFormName = "APVendComp";

            public static class Action
            {

                public const string add = "vista/ap/2/vendor_compliances/add";

                /// <summary>
                /// The update verb here is change, where inv_batch_entries uses replace, so callers
                /// must use this constant's spelling.
                /// </summary>
                public const string change = "vista/ap/2/vendor_compliances/change";

                public const string remove = "vista/ap/2/vendor_compliances/remove";



            }
        }
    }
}
