/*
 * Holds two boolean reader settings, both false unless set.
 */
namespace PriviNia.Core.SystemInterface
{
    public class DataReaderSettings
    {
        public bool UseDiffyCache { get; set; } = false;
        public bool DisableDeletes { get; set; } = false;
    }
}
