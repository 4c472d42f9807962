namespace Velrilin.Attachments.Vista.sl.v2
{
    public static partial class Constants
    {
        /// <summary>
        /// Constants for SL Company Parameters cache configuration
        /// </summary>
        public static class company_paramters
        {
            /// <summary>
            /// The class name is spelled "paramters" while the path says "parameters". References
            /// must use the class spelling.
            /// </summary>
            public const string ObjectCacheEndpoint = "vista/sl/2/company_parameters";
            public const string CacheChanges = "sl/2/data/company_parameters";
        }
    }

}
