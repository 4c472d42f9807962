/*
 * Holds one control record, identified by Company_Code and Record_ID, which both carry
 * UniqueIdentifier. Alongside a description it has four groups of ten numbered slots: flags,
 * dates, sequence numbers and GL accounts. The slots are separate properties, not collections, so
 * code that reaches slot n names that property directly, and adding a slot means adding a property
 * to each group.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class PA_CONTROL_FILE_MC
    {
        [UniqueIdentifier]
        public string Company_Code { get; set; }

        [UniqueIdentifier]
        public string Record_ID { get; set; }

        public string Description { get; set; }

        public string Control_Flag_List1 { get; set; }

        public string Control_Flag_List2 { get; set; }

        public string Control_Flag_List3 { get; set; }

        public string Control_Flag_List4 { get; set; }

        public string Control_Flag_List5 { get; set; }

        public string Control_Flag_List6 { get; set; }

        public string Control_Flag_List7 { get; set; }

        public string Control_Flag_List8 { get; set; }

        public string Control_Flag_List9 { get; set; }

        public string Control_Flag_List10 { get; set; }

        /// <summary>
        /// The date slots are nullable, so an unused slot stays null instead of holding a default
        /// date.
        /// </summary>
        public DateTime? Date_List1 { get; set; }

        public DateTime? Date_List2 { get; set; }

        public DateTime? Date_List3 { get; set; }

        public DateTime? Date_List4 { get; set; }

        public DateTime? Date_List5 { get; set; }

        public DateTime? Date_List6 { get; set; }

        public DateTime? Date_List7 { get; set; }

        public DateTime? Date_List8 { get; set; }

        public DateTime? Date_List9 { get; set; }

        public DateTime? Date_List10 { get; set; }

        /// <summary>
        /// The sequence slots are non-nullable decimals, so an unused slot reads as zero and cannot
        /// be told apart from a stored zero.
        /// </summary>
        public Decimal Sequence_List1 { get; set; }

        public Decimal Sequence_List2 { get; set; }

        public Decimal Sequence_List3 { get; set; }

        public Decimal Sequence_List4 { get; set; }

        public Decimal Sequence_List5 { get; set; }

        public Decimal Sequence_List6 { get; set; }

        public Decimal Sequence_List7 { get; set; }

        public Decimal Sequence_List8 { get; set; }

        public Decimal Sequence_List9 { get; set; }

        public Decimal Sequence_List10 { get; set; }

        public string GL_Account_List1 { get; set; }

        public string GL_Account_List2 { get; set; }

        public string GL_Account_List3 { get; set; }

        public string GL_Account_List4 { get; set; }

        public string GL_Account_List5 { get; set; }

        public string GL_Account_List6 { get; set; }

        public string GL_Account_List7 { get; set; }

        public string GL_Account_List8 { get; set; }

        public string GL_Account_List9 { get; set; }

        public string GL_Account_List10 { get; set; }

        /// <summary>
        /// Misc_Alpha and Extra_GL_Account sit outside the numbered groups. Like every string in
        /// this class, they have no length limit and no Required check.
        /// </summary>
        public string Misc_Alpha { get; set; }

        public string Extra_GL_Account { get; set; }

    }
}
