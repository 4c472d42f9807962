/*
 * Two flat-file enums. Numbering starts at 1, so a default value of 0 matches no named member.
 */
using CsvHelper.Configuration;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace PriviNia.Partners.Sage300Cre.Models.FlatFile {
    public enum TransactionType {
        ApCost = 1,
        JcCost = 2,
        PrCost = 3,
        EqCost = 4,
        IvCost = 5
    }


    public enum CommitmentType {
        Subcontract = 1,
        PurchaseOrder = 2
    }
}
