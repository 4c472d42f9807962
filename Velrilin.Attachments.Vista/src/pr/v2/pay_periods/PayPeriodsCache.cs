/*
 * Describes one pay period as Json.NET serializes it: the period's own columns plus three lists,
 * PaySequences, Holidays and Frequencies, each holding a nested class for its child rows. The
 * nested classes mark PRCo, PRGroup and PREndDate with JsonIgnore, so those keys are neither
 * written nor read for the children, matching the child shape PayPeriodsDataReader produces after
 * stripping the same three properties. Properties with NullValueHandling.Ignore are left out of
 * the JSON when null, while the others are always written. MaxLength attributes take effect only
 * when a data annotations validator checks the object; Json.NET does not enforce them.
 */
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.pr.v2.pay_periods
{
    public class PayPeriodsCache
    {
        [Newtonsoft.Json.JsonProperty("PRCo")]
        public int PRCo { get; set; }
        
        [Newtonsoft.Json.JsonProperty("PRGroup")]
        public int PRGroup { get; set; }
        
        /// <summary>
        /// PREndDate, together with PRCo and PRGroup, is the key the reader uses to attach child
        /// rows to a pay period.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("PREndDate")]
        public DateTime PREndDate { get; set; }
        
        [Newtonsoft.Json.JsonProperty("BeginDate")]
        public DateTime BeginDate { get; set; }
        
        /// <summary>
        /// MaxLength(1) marks a single-character value; a longer string still serializes unless the
        /// object is validated.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MultiMth")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        public string MultiMth { get; set; }
        
        [Newtonsoft.Json.JsonProperty("BeginMth")]
        public DateTime BeginMth { get; set; }
        
        /// <summary>
        /// EndMth and CutoffDate are nullable while BeginMth and LimitMth are not; Json.NET fails
        /// when deserializing a null into a non-nullable DateTime, so only the nullable dates
        /// accept a null from the source.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("EndMth", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? EndMth { get; set; }
        
        [Newtonsoft.Json.JsonProperty("CutoffDate", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? CutoffDate { get; set; }
        
        [Newtonsoft.Json.JsonProperty("LimitMth")]
        public DateTime LimitMth { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Hrs")]
        public int Hrs { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Days")]
        public int Days { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Wks")]
        public int Wks { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Status")]
        public int Status { get; set; }
        
        [Newtonsoft.Json.JsonProperty("DateClosed", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? DateClosed { get; set; }
        
        [Newtonsoft.Json.JsonProperty("JCInterface")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        public string JCInterface { get; set; }
        
        [Newtonsoft.Json.JsonProperty("EMInterface")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        public string EMInterface { get; set; }
        
        [Newtonsoft.Json.JsonProperty("GLInterface")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        public string GLInterface { get; set; }
        
        [Newtonsoft.Json.JsonProperty("APInterface")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        public string APInterface { get; set; }
        
        [Newtonsoft.Json.JsonProperty("LeaveProcess")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        public string LeaveProcess { get; set; }
        
        [Newtonsoft.Json.JsonProperty("InUseBy", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [System.ComponentModel.DataAnnotations.MaxLength(128)]
        public string InUseBy { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Notes", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Notes { get; set; }
        
        /// <summary>
        /// UniqueAttchID is a nullable Guid, so a null value is omitted and a present one must
        /// parse as a Guid when deserialized.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("UniqueAttchID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Conv")]
        [System.ComponentModel.DataAnnotations.MaxLength(1)]
        public string Conv { get; set; }
        
        /// <summary>
        /// KeyID is a long here and in each nested class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("KeyID")]
        public long KeyID { get; set; }
        
        /// <summary>
        /// MaxRegHrsInWeek1 and MaxRegHrsInWeek2 are non-nullable ints, so they are always written
        /// and stay 0 when absent on deserialization.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MaxRegHrsInWeek1")]
        public int MaxRegHrsInWeek1 { get; set; }
        
        [Newtonsoft.Json.JsonProperty("MaxRegHrsInWeek2")]
        public int MaxRegHrsInWeek2 { get; set; }
        
        [Newtonsoft.Json.JsonProperty("NumberOfPayments")]
        public int NumberOfPayments { get; set; }
        
        /// <summary>
        /// PaySequences, Holidays and Frequencies carry no NullValueHandling, so a null list is
        /// written as a JSON null rather than left out.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("PaySequences")]
        public List<PaySequencesPoco> PaySequences { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Holidays")]
        public List<HolidaysPoco> Holidays { get; set; }
        
        [Newtonsoft.Json.JsonProperty("Frequencies")]
        public List<FrequenciesPoco> Frequencies { get; set; }


        /// <summary>
        /// One pay sequence of the parent period; the reader's query orders these by PaySeq within
        /// each period.
        /// </summary>
        public class PaySequencesPoco
        {
            /// <summary>
            /// Being ignored, these three keys keep their default values after deserialization, for
            /// example PRCo 0, even when the JSON contains them.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore()]
            public int PRCo { get; set; }
            
            [Newtonsoft.Json.JsonIgnore()]
            public int PRGroup { get; set; }
            
            [Newtonsoft.Json.JsonIgnore()]
            public DateTime PREndDate { get; set; }
            
            [Newtonsoft.Json.JsonProperty("PaySeq")]
            public int PaySeq { get; set; }
            
            [Newtonsoft.Json.JsonProperty("Description", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            [System.ComponentModel.DataAnnotations.MaxLength(30)]
            public string Description { get; set; }
            
            [Newtonsoft.Json.JsonProperty("Bonus")]
            [System.ComponentModel.DataAnnotations.MaxLength(1)]
            public string Bonus { get; set; }
            
            [Newtonsoft.Json.JsonProperty("OverrideDirDep")]
            [System.ComponentModel.DataAnnotations.MaxLength(1)]
            public string OverrideDirDep { get; set; }
            
            [Newtonsoft.Json.JsonProperty("UniqueAttchID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }
            
            [Newtonsoft.Json.JsonProperty("KeyID")]
            public long KeyID { get; set; }
        }


        /// <summary>
        /// One holiday of the parent period; Holiday is a non-nullable date, and the reader orders
        /// holidays by it within each period.
        /// </summary>
        public class HolidaysPoco
        {
            [Newtonsoft.Json.JsonIgnore()]
            public int PRCo { get; set; }
            
            [Newtonsoft.Json.JsonIgnore()]
            public int PRGroup { get; set; }
            
            [Newtonsoft.Json.JsonIgnore()]
            public DateTime PREndDate { get; set; }
            
            [Newtonsoft.Json.JsonProperty("Holiday")]
            public DateTime Holiday { get; set; }
            
            [Newtonsoft.Json.JsonProperty("ApplyToCraft")]
            [System.ComponentModel.DataAnnotations.MaxLength(1)]
            public string ApplyToCraft { get; set; }
            
            [Newtonsoft.Json.JsonProperty("UniqueAttchID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }
            
            [Newtonsoft.Json.JsonProperty("KeyID")]
            public long KeyID { get; set; }
        }


        /// <summary>
        /// One frequency entry of the parent period; Frequency holds up to 10 characters.
        /// </summary>
        public class FrequenciesPoco
        {
            [Newtonsoft.Json.JsonIgnore()]
            public int PRCo { get; set; }
            
            [Newtonsoft.Json.JsonIgnore()]
            public int PRGroup { get; set; }
            
            /// <summary>
            /// As in the other nested classes, PREndDate is ignored here, so a child read back from
            /// JSON carries no key that links it to its period.
            /// </summary>
            [Newtonsoft.Json.JsonIgnore()]
            public DateTime PREndDate { get; set; }
            
            [Newtonsoft.Json.JsonProperty("Frequency")]
            [System.ComponentModel.DataAnnotations.MaxLength(10)]
            public string Frequency { get; set; }
            
            [Newtonsoft.Json.JsonProperty("UniqueAttchID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }
            
            [Newtonsoft.Json.JsonProperty("KeyID")]
            public long KeyID { get; set; }
        }

    }
}
