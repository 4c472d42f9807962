/*
 * Budget header entity with record number, edit lock, last editor, edit date and notes; it has no
 * links to other entities.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class Budget : Sage100ContractorBase
    {

        public int Recnum { get; set; }
        public int LockEdit { get; set; }
        public string Username { get; set; }
        public DateTime? EditDate { get; set; }
        public string Notes { get; set; }
      
    }
}
