/*
 * Groups the ap vendors cache endpoint and changes path, the master and additional-address form
 * names, and action paths for vendor records, their addresses, and an open-invoice query.
 */
namespace Velrilin.Attachments.Vista.ap.v2
{
    public static partial class Constants
    {
        public static class vendors
        {
            public const string ObjectCacheEndpoint = "vista/ap/2/vendors";
            public const string CacheChanges = "ap/2/data/vendors";
            public const string MasterFormName = "APVendMaster";
            public const string AdditionalAddressesFormName = "APAddtlAddr";

            public static class Action
            {
                public const string add = "vista/ap/2/vendors/add";
                /// <summary>
                /// Address actions have their own add, change and remove paths, separate from the
                /// add and change paths for the vendor itself.
                /// </summary>
                public const string add_address = "vista/ap/2/vendors/add_address";
                public const string change = "vista/ap/2/vendors/change";
                public const string change_address = "vista/ap/2/vendors/change_address";
                public const string remove_address = "vista/ap/2/vendors/remove_address";
                public const string qry_open_invoices = "vista/ap/2/vendors/qry_open_invoices";

            }
        }
    }
}
