/*
 * Inserts a subcontract header and its lines in one transaction and returns an
 * InsertMasterResponse rather than throwing. The steps follow the purchase-order script: an
 * explicit recnum under IDENTITY_INSERT, a re-read of the header by its Guid, line inserts linked
 * by _idref and recnum, a commit, then one response entry per line. Unlike that script, it numbers
 * the lines itself from 1 and defaults only the UserDefined strings to empty.
 */
using System;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using System.Data;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using System.Linq;
using System.Xml.Linq;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    public class SubcontractTransactionScript
    {
        public static InsertMasterResponse InsertSubcontract(IDbConnection conn, Subcontract newSubcontract)
        {
            var result = new InsertMasterResponse();

            try
            {
                using (var transaction = conn.BeginTransaction())
                {
                    var gateway = new DatabaseGateway(conn, transaction);
                    var databaseService = new DatabaseService(gateway);

                    newSubcontract.Id = Guid.NewGuid();
                    // Keeps a caller-supplied RecordNum; otherwise it uses max(recnum) of subcon
                    // plus one, read inside the transaction, so a max of 56 gives 57.
                    newSubcontract.RecordNum = (newSubcontract.RecordNum != null) 
                        ? newSubcontract.RecordNum 
                        : conn.Query<int>("select max(recnum) from [dbo].[subcon]", null, transaction).Single() + 1;

                    // Must precede the insert because recnum is written explicitly into subcon's
                    // identity column. It must be turned OFF afterwards, since SQL Server permits
                    // it on only one table per session.
                    conn.Query($"SET IDENTITY_INSERT subcon ON", null, transaction, true);

                    // Only these two header strings are changed from null to string.Empty. Other
                    // strings such as Description and Notes go to the insert as they are.
                    newSubcontract.UserDefined1 = (newSubcontract.UserDefined1 == null) ? string.Empty : newSubcontract.UserDefined1;
                    newSubcontract.UserDefined2 = (newSubcontract.UserDefined2 == null) ? string.Empty : newSubcontract.UserDefined2;

                    // Each anonymous property name is a subcon column, mapped by hand from a
                    // Subcontract property, so a new property is not written until it is added
                    // here.
                    gateway.Insert<Subcontract>(new
                    {
                        subtbl = newSubcontract.SubcontractLines,
                        recnum = newSubcontract.RecordNum,
                        _idnum = newSubcontract.Id,
                        subcon = newSubcontract.SubcontractNumber,
                        costdiv = newSubcontract.CostDivision,
                        vndnum = newSubcontract.VendorNumber,
                        jobnum = newSubcontract.JobNumber,
                        phsnum = newSubcontract.PhaseNumber,
                        dscrpt = newSubcontract.Description,
                        taxdst = newSubcontract.TaxDistrict,
                        usrdf1 = newSubcontract.UserDefined1,
                        usrdf2 = newSubcontract.UserDefined2,
                        status = newSubcontract.Status,
                        ctytyp = newSubcontract.ContractType,
                        retntn = newSubcontract.Retention,
                        bidbnd = newSubcontract.BidBond,
                        perfbj = newSubcontract.PerformanceBond,
                        apvdte = newSubcontract.ApprovalDate,
                        contdt = newSubcontract.ContractDate,
                        srtdte = newSubcontract.ScheduledStartDate,
                        finsdt = newSubcontract.ScheduledFinishDate,
                        acstdt = newSubcontract.ActualStartDate,
                        compdt = newSubcontract.CompleteDate,
                        afindt = newSubcontract.ActualFinishDate,
                        hotlst = newSubcontract.Hotlist,
                        hldpay = newSubcontract.HoldPayment,
                        lckedt = newSubcontract.LockedEdit,
                        entdte = newSubcontract.EnteredDate,
                        usrnme = newSubcontract.UserName,
                        origbl = newSubcontract.OriginalSubcontractTotal,
                        chgorg = newSubcontract.ChangesTotal,
                        totnew = newSubcontract.NewSubcontractTotal,
                        taxttl = newSubcontract.TaxTotal,
                        invttl = newSubcontract.InvoicedTotal,
                        remttl = newSubcontract.RemainingTotal,
                        ntetxt = newSubcontract.Notes,
                        gstamt = newSubcontract.GstAmount,
                        pstamt = newSubcontract.PstAmount,
                        hstamt = newSubcontract.HstAmount
                    });

                    conn.Query($"SET IDENTITY_INSERT subcon OFF", null, transaction, true);

                    // The lines are kept aside because the local is replaced by the stored row
                    // read back by Guid, then reattached. A missing row makes the reattachment
                    // throw, and the method then returns a failure.
                    var subcontractLines = newSubcontract.SubcontractLines;
                    newSubcontract = gateway.GetByIdnumOrDefault<Subcontract>(newSubcontract.Id.Value);
                    newSubcontract.SubcontractLines = subcontractLines;

                    // The counter overwrites LineNumber on the caller's own line objects, so lines
                    // are stored as 1, 2, 3 in list order. A null list throws in the foreach and
                    // nothing is committed, while an empty list stores only the header.
                    var linnum = 0;
                    foreach (var line in newSubcontract.SubcontractLines)
                    {
                        line.Id = Guid.NewGuid();
                        line.SubcontractId = newSubcontract.Id;
                        // All lines share the header's recnum and are told apart by linnum.
                        line.RecordNum = newSubcontract.RecordNum;
                        line.LineNumber = ++linnum;
                        line.UserDefined1 = (line.UserDefined1 == null) ? string.Empty : line.UserDefined1;

                        gateway.Insert<SubcontractLineItem>(new
                        {
                            _idnum = line.Id,
                            _idref = line.SubcontractId,
                            recnum = line.RecordNum,
                            linnum = line.LineNumber,
                            lindsc = line.Description,
                            cstcde = line.CostCode,
                            csttyp = line.CostType,
                            origsb = line.OriginalSubcontractAmount,
                            chgamt = line.Changes,
                            newsub = line.NewSubcontractAmount,
                            gstsbj = line.GstSubject,
                            pstsbj = line.PstSubject,
                            hstsbj = line.HstSubject,
                            billed = line.BilledAmount,
                            remamt = line.RemainingAmount,
                            usrdf1 = line.UserDefined1,
                            ntetxt = line.Notes,
                            linref = line.LineRef
                        });
                    }


                    // Committed only after the header and all lines are inserted, so the ids built
                    // below describe committed rows.
                    transaction.Commit();
                    result.NewId = newSubcontract.RecordNum.GetValueOrDefault();

                    foreach (var line in newSubcontract.SubcontractLines)
                    {
                        result.LineResponses.Add(new InsertLineResponse { LineId = line.LineNumber, NewId = string.Format("{0}-{1}", result.NewId, line.LineNumber) });
                    }


                    return result;
                }
            }
            catch (Exception ex)
            {
                // By now the using block has disposed any transaction that was begun, without a
                // commit. The full ToString() text of the exception is wrapped in an <Exception>
                // element.
                result.Success = false;
                result.Exception = new XElement("Exception", ex.ToString());
                return result;
            }
        }
    }
}
