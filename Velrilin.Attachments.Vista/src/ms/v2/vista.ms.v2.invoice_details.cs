namespace Velrilin.Attachments.Vista.ms.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// Only form and table names are given here, with no endpoints.
        /// </summary>
        public static class invoice_details
        {
            // ex: "MSTB";
            public const string TableName = "MSID";

            /// <summary>
            /// The Viewpoint window name
            /// </summary>
            public const string FormName = "MSInvEditLines";
        }
    }

}
