/*
 * Maps one line of the dlypyr daily payroll table: the pay date and line number, the employee and
 * what the time was charged to, pay terms, and equipment usage split into operated, standby and
 * idle hours with matching rental amounts. Most numeric fields are nullable, so a line may leave
 * job, equipment or pay figures empty, while LineNumber and PayType read as 0 when unset.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Sage100Contractor.Database.DatabaseModels
{
    [Table("[dlypyr]")]
    public class DailyPayroll
    {
        [Column("[_idnum]")]
        public Guid IdNum { get; set; }
        /// <summary>
        /// PayDate is kept as a string, so the class neither parses nor validates it as a date.
        /// </summary>
        [Column("[paydte]")]
        public string PayDate { get; set; }
        [Column("[linnum]")]
        public int LineNumber { get; set; }
        [Column("[empnum]")]
        public int? EmployeeNumber { get; set; }
        [Column("[dscrpt]")]
        public string Description { get; set; }
        [Column("[wrkord]")]
        public string WorkOrder { get; set; }
        /// <summary>
        /// JobNumber is a long here, while ChangeOrder types its job as an int.
        /// </summary>
        [Column("[jobnum]")]
        public long? JobNumber { get; set; }
        [Column("[eqpnum]")]
        public int? EquipmentNumber { get; set; }
        [Column("[loctax]")]
        public int? LocaleTax { get; set; }
        [Column("[crtfid]")]
        public string Certified { get; set; }
        [Column("[phsnum]")]
        public int? PhaseNumber { get; set; }
        [Column("[cstcde]")]
        public string CostCode { get; set; }
        [Column("[paytyp]")]
        public int PayType { get; set; }
        [Column("[paygrp]")]
        public int? PayGroup { get; set; }
        /// <summary>
        /// Rate and hours, and piece rate and pieces, are stored side by side; no pay amount is
        /// computed from them in this class.
        /// </summary>
        [Column("[payrte]")]
        public decimal? PayRate { get; set; }
        [Column("[payhrs]")]
        public decimal? PayHours { get; set; }
        [Column("[pcerte]")]
        public decimal? PieceRate { get; set; }
        [Column("[pieces]")]
        public decimal? Pieces { get; set; }
        [Column("[cmpcde]")]
        public int? CompCode { get; set; }
        [Column("[dptmnt]")]
        public int? Department { get; set; }
        [Column("[opreqp]")]
        public int? OperatedEquipment { get; set; }
        [Column("[eqpunt]")]
        public int? CostUnit { get; set; }
        [Column("[oprhrs]")]
        public decimal? OperatedHours { get; set; }
        [Column("[stdhrs]")]
        public decimal? StandbyHours { get; set; }
        [Column("[idlhrs]")]
        public decimal? IdleHours { get; set; }
        [Column("[bllunt]")]
        public int? RentalUnit { get; set; }
        [Column("[oprbll]")]
        public decimal? OperatedRental { get; set; }
        [Column("[stdbll]")]
        public decimal? StandbyRental { get; set; }
        [Column("[idlbll]")]
        public decimal? IdleRental { get; set; }
        [Column("[usrdf1]")]
        public string UserDefined { get; set; }
        [Column("[ntetxt]")]
        public string Notes { get; set; }
        [Column("[absnce]")]
        public int? Absence { get; set; }
        [Column("[lineid]")]
        public string LineId { get; set; }
    }
}
