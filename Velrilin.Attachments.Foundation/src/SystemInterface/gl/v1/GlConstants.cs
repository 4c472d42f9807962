/*
 * Collects the service names and object paths shared by the gl/1 cache writer and its
 * configuration.
 */
namespace Velrilin.Attachments.Foundation.SystemInterface.gl.v1
{
    public class GlConstants
    {
        public const string APP_V1 = "foundation/gl/1/";

        public const string ACTION_PROCESSOR_SERVICE_NAME = "foundation/gl/1 Action Processor";

        public const string CACHE_WRITER_SERVICE_NAME = "foundation/gl/1 Cache Writer";

        public const string AccountDataObjectDescription = "accounts -> foundation/gl/1/accounts";
        /// <summary>
        /// Unlike the members above, this is static rather than const, so it cannot be used as an
        /// attribute argument. Its value repeats APP_V1 followed by accounts as a separate literal.
        /// </summary>
        public static string AccountDataObject = "foundation/gl/1/accounts";
    }
}
