/*
 * Models an equipment master record. Company_Code and Equipment_Code form an ordered composite key
 * and carry UniqueIdentifierAttribute. Most descriptive fields are required strings with declared
 * maximum lengths, while the dates and the cost are value types.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class EC_EQUIPMENT_MASTER_MC
    {
       [Key]
       [Column(Order = 0)]
       [UniqueIdentifierAttribute]
       [StringLength(3)] public string Company_Code { get; set; }

       [Key]
       [Column(Order = 1)]
       [UniqueIdentifierAttribute]
       [StringLength(10)] public string Equipment_Code { get; set; }

       [Required]
       [StringLength(4)] public string Equipment_Type { get; set;}
       
       [Required]
       [StringLength(30)] public string Description { get; set;}
       
       /// <summary>
       /// Year allows only two characters, so a four-digit year does not fit; only a two-character
       /// value passes the StringLength check.
       /// </summary>
       [Required]
       [StringLength(2)] public string Year { get; set;}
       
       [Required]
       [StringLength(20)] public string Equipment_Make { get; set;}
       
       [Required]
       [StringLength(20)] public string Equipment_Model { get; set;}
       
       [Required]
       [StringLength(15)] public string License_Number { get; set;}
       
       /// <summary>
       /// Owned_Flag and New_Code are each limited to a single character.
       /// </summary>
       [Required]
       [StringLength(1)] public string Owned_Flag { get; set; } 

       [Required]
       [StringLength(1)] public string New_Code {get;set;}
       
       [Required]
       [StringLength(10)] public string Last_Job{get;set;}
       
       /// <summary>
       /// Purchase_Date and Entry_Date are nullable, so a record may omit them, whereas
       /// Purchase_Cost is a non-nullable decimal that reads as 0 when unset.
       /// </summary>
       public DateTime? Purchase_Date{get;set;}

       public DateTime?  Entry_Date{ get;set;}

       public decimal Purchase_Cost { get;set;}
       
       [Required]
       [StringLength(50)] public string Serial_Number{get;set;}
       
       [Required]
       [StringLength(2)] public string State_Licensed{get;set;}
       
       [Required]
       [StringLength(8)] public string Location{get;set;}
       
       /// <summary>
       /// Division_Code, Cost_Center and Equipment_Status carry no attributes, so they have no
       /// declared length and are not required.
       /// </summary>
       public string Division_Code{get;set;}
       
       public string Cost_Center{get;set;}

       public string Equipment_Status { get; set; }
    }
}
