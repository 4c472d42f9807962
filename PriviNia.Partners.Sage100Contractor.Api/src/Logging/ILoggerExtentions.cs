/*
 * Adds a Debug helper that frames a message between a header line and a closing line.
 */
namespace PriviNia.Partners.Sage100Contractor.Api.Logging
{
    public static class ILoggerExtentions
    {
        public static void DebugBlock(this ILogger logger, string message, string blockHeader = null)
		{
			string divider = blockHeader == null ? "***********************" : $"***** {blockHeader} *****";
			logger.Debug(divider);
			logger.Debug(message);
			// Closing asterisks match the header's length: 23 for "Xml Request".
			logger.Debug(new string('*', divider.Length));
        }
    }
}
