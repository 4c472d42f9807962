/*
 * Adds no members; it gives the pay period reader its own config type.
 */
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ApiClient.Models;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period
{
    public class DataReaderConfig: CacheWriterObjectConfig
    {
    }
}
