/*
 * Fixed form sequence numbers for transfer batch entry fields, for use with the int overloads of
 * IForm.GetProperty and SetProperty. The values are not contiguous: 30, 35, 36, 40, 80.
 */
namespace Velrilin.Attachments.Vista._in.v2.transfer_bat_entries
{
    using Velrilin.Attachments.JsonUtilities;
    using Velrilin.Attachments.Vista.FormToolingV2;

    public static class TransferBatchEntriesSequences
    {
        public const int UNITS_SEQ = 30;
        public const int UNIT_COST_SEQ = 35;
        public const int ECM_SEQ = 36;
        public const int TOTAL_COST_SEQ = 40;
        public const int COST_OVERRIDE_SEQ = 80;
    }
}
