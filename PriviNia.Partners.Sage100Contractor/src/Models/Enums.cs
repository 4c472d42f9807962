/*
 * Defines code sets for Sage 100 Contractor purchase orders, subcontracts, change orders, jobs,
 * employees, tax limits and accounts. Most sets number from 1, while ChangeOrderTypes uses
 * multiples of ten and AccountType starts at None = 0.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    public enum PurchaseOrderStatus
    {
        Open = 1,
        Review = 2,
        Dispute = 3,
        Closed = 4,
        Void = 5,
        Master = 6
    }

    public enum SubcontractStatus
    {
        Bid = 1,
        Refused = 2,
        Contract = 3,
        Current = 4,
        Conmplete = 5,
        Closed = 6
    }

    /// <summary>
    /// Unlike the other status sets, code 1 here means Approved and code 2 means Open.
    /// </summary>
    public enum ChangeOrderStatus { 
    Approved = 1,
    Open = 2,
    Review= 3,
    Disputed =4,
    Void = 5,
    Rejected = 6
    }

    public enum JobStatus
    {
        Bid = 1,
        Refused = 2,
        Contract = 3,
        Current = 4,
        Complete = 5,
        Closed = 6
    }

    /// <summary>
    /// Codes 40, 50 and 60 have no member, so casting one of them gives a value whose ToString is
    /// just the number.
    /// </summary>
    public enum ChangeOrderTypes
    {
        FieldEngineering = 10,
        ArchitectInitiated = 20,
        FieldRequest = 30,
        SubBackcharge = 70,
        CrossCharge = 80,
        InternalRequest = 90
    }

    public enum EmployeeStatus
    {
        Current = 1,
        OnLeave = 2,
        Quit = 3,
        LaidOff = 4,
        Terminated = 5,
        OnProbation = 6,
        Deceased = 7
    }

    public enum TaxLimitType
    {
        Invoice =1,
        Job = 2,
        ServiceContract =3,
        ServiceLocation =4,
        Client =5
    }

    public enum AccountType
    {
        None = 0,
        SubAccounts = 1,
        Departments =2
    }
}
