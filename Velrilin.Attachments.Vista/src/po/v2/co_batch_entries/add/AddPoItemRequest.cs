/*
 * Request body for adding a PO item through change order batch entries. The comments 0 to 40 give
 * each field's ordinal position. Every numbered field is a string except itemtype, which is an
 * int. The tax rates and the SM fields that follow carry no position number.
 */
namespace Velrilin.Attachments.Vista.po.v2.co_batch_entries.add
{
    public class AddPoItemRequest
    {
        //0
        public string poco { get; set; }
        //1
        public string po { get; set; }
        //2
        public string poitem { get; set; }
        //3
        public int itemtype { get; set; }
        //4
        public string matlgrp { get; set; }
        //5
        public string material { get; set; }
        //6
        public string vendmatid { get; set; }
        //7
        public string desc { get; set; }
        //8
        public string um { get; set; }
        //9
        public string recyn { get; set; }
        //10
        public string loc { get; set; }
        //11
        public string job { get; set; }
        //12
        public string phasegrp { get; set; }
        //13
        public string phase { get; set; }
        //14
        public string jcctype { get; set; }
        //15
        public string equip { get; set; }
        //16
        public string comptype { get; set; }
        //17
        public string component { get; set; }
        //18
        public string emgroup { get; set; }
        //19
        public string costcode { get; set; }
        //20
        public string emctype { get; set; }
        //21
        public string wo { get; set; }
        //22
        public string woitem { get; set; }
        //23
        public string glco { get; set; }
        //24
        public string glacct { get; set; }
        //25
        public string reqdate { get; set; }
        //26
        public string taxgroup { get; set; }
        //27
        public string taxcode { get; set; }
        //28
        public string taxtype { get; set; }
        //29
        public string origunitcost { get; set; }
        //30
        public string origecm { get; set; }
        //31
        public string notes { get; set; }
        //32
        public string paycategory { get; set; }
        //33
        public string paytype { get; set; }
        //34
        public string inco { get; set; }
        //35
        public string emco { get; set; }
        //36
        public string jcco { get; set; }
        //37
        public string batchid { get; set; }
        //38
        public string batchmth { get; set; }
        //39
        public string supplier { get; set; }
        //40
        public string suppliergroup { get; set; }
        
        /// <summary>
        /// These rates are nullable decimals, unlike the string fields above, so an omitted rate
        /// stays null rather than becoming zero.
        /// </summary>
        public decimal? taxrate { get; set; }
        public decimal? gstrate { get; set; }
        
        /// <summary>
        /// These six fields have no ordinal comment; three use lowercase names and three use mixed
        /// case.
        /// </summary>
        public string smco { get; set; }
        public string smworkorder { get; set; }
        public string smscope { get; set; }
        public string SMPhaseGroup { get; set; }
        public string SMPhase { get; set; }
        public string SMJCCT { get; set; }
    }
}
