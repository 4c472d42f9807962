/*
 * Pay sequence reader settings, inheriting the cache writer object configuration unchanged.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences
{
    public class DataReaderConfig : CacheWriterObjectConfig
    {
    }
}
