/*
 * Inserts a purchase order header and its lines in one database transaction and reports the
 * outcome in an InsertMasterResponse instead of throwing. The header is written with an explicit
 * recnum under IDENTITY_INSERT and then re-read by its new Guid. Each line is then inserted with
 * that Guid as _idref and the header's recnum. The transaction is committed only after every
 * insert succeeds, and one response entry is then built per line. Any exception yields a failed
 * response with the transaction disposed uncommitted.
 */
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    public class PurchaseOrderTransactionScript
    {
        /// <summary>
        /// conn must already be open, since BeginTransaction is called on it directly. newPO and
        /// its line objects are changed in place, including Id, RecordNum and the empty-string
        /// defaults.
        /// </summary>
        public static InsertMasterResponse InsertPurchaseOrder(IDbConnection conn, PurchaseOrder newPO)
        {
            var result = new InsertMasterResponse();

            try
            {
                using (var transaction = conn.BeginTransaction())
                {
                    var gateway = new DatabaseGateway(conn, transaction);
                    var databaseService = new DatabaseService(gateway);

                    newPO.Id = Guid.NewGuid();
                    // A caller-supplied RecordNum is kept. Otherwise the number is the table's
                    // current max(recnum) plus one, read inside the transaction; for example, a
                    // max of 120 gives 121.
                    newPO.RecordNum = (newPO.RecordNum != null) ? newPO.RecordNum : conn.Query<int>("select max(recnum) from [dbo].[pchord]", null, transaction).Single() + 1;

                    // Lets the insert write an explicit value into pchord's identity column. SQL
                    // Server allows this on only one table per session at a time, so it is
                    // switched OFF right after the insert.
                    conn.Query($"SET IDENTITY_INSERT pchord ON", null, transaction, true);
                    // Null strings become string.Empty, so these fields are written as empty
                    // strings, not NULL. Fields not listed here, such as Description, are passed
                    // as they are.
                    newPO.Address1 = (newPO.Address1 == null) ? string.Empty : newPO.Address1;
                    newPO.Address2 = (newPO.Address2 == null) ? string.Empty : newPO.Address2;
                    newPO.Attention = (newPO.Attention == null) ? string.Empty : newPO.Attention;
                    newPO.City = (newPO.City == null) ? string.Empty : newPO.City;
                    newPO.DeliveredVia = (newPO.DeliveredVia == null) ? string.Empty : newPO.DeliveredVia;
                    newPO.DocumentNumber = (newPO.DocumentNumber == null) ? string.Empty : newPO.DocumentNumber;
                    newPO.Notes = (newPO.Notes == null) ? string.Empty : newPO.Notes;
                    newPO.State = (newPO.State == null) ? string.Empty : newPO.State;
                    newPO.Terms = (newPO.Terms == null) ? string.Empty : newPO.Terms;
                    newPO.UserDefined1 = (newPO.UserDefined1 == null) ? string.Empty : newPO.UserDefined1;
                    newPO.UserDefined2 = (newPO.UserDefined2 == null) ? string.Empty : newPO.UserDefined2;
                    newPO.Zip = (newPO.Zip == null) ? string.Empty : newPO.Zip;
                    // Each anonymous property name is a pchord column, mapped by hand from a newPO
                    // property, so a property added to PurchaseOrder is not written until it is
                    // added here.
                    gateway.Insert<PurchaseOrder>(new
                    {
                        _idnum = newPO.Id,
                        recnum = newPO.RecordNum,
                        pchord = newPO.OrderNumber,
                        pchdte = newPO.OrderDate,
                        vndnum = newPO.VendorNumber,
                        ctcnum = newPO.Attention,
                        ordbyz = newPO.OrderedBy,
                        jobnum = newPO.JobNumber,
                        phsnum = newPO.PhaseNumber,
                        eqpnum = newPO.EquipmentNumber,
                        dscrpt = newPO.Description,
                        docnum = newPO.DocumentNumber,
                        docsrc = newPO.DocumentSource,
                        taxdst = newPO.TaxDistrict,
                        appdte = newPO.ApprovedDate,
                        schdte = newPO.ScheduledDate,
                        revdte = newPO.DeliveredDate,
                        shpvia = newPO.DeliveredVia,
                        terms_ = newPO.Terms,
                        ordtyp = newPO.OrderType,
                        status = newPO.Status,
                        addrs1 = newPO.Address1,
                        addrs2 = newPO.Address2,
                        ctynme = newPO.City,
                        state_ = newPO.State,
                        zipcde = newPO.Zip,
                        usrdf1 = newPO.UserDefined1,
                        usrdf2 = newPO.UserDefined2,
                        rcvamt = newPO.ReceivedAmount,
                        crrent = newPO.CurrentAmount,
                        cancel = newPO.CanceledAmount,
                        ordttl = newPO.SubTotal,
                        slstax = newPO.SalesTax,
                        outttl = newPO.Total,
                        outbal = newPO.BalanceAmount,
                        entdte = newPO.EnteredDate,
                        usrnme = newPO.UserName,
                        hotlst = newPO.HotList,
                        lckedt = newPO.LockedEdit,
                        ntetxt = newPO.Notes,
                        tasnum = newPO.TaskNumber,
                        isdate = newPO.IsDate,
                        isbatc = newPO.IsBatch,
                        gstamt = newPO.GstAmount,
                        pstamt = newPO.PstAmount,
                        hstamt = newPO.HstAmount,
                        expcst = newPO.ExpectedCost
                    });
                    conn.Query($"SET IDENTITY_INSERT pchord OFF", null, transaction, true);

                    // The lines are set aside because newPO is replaced by the row read back from
                    // the database, then reattached for the loop below. If no row comes back, the
                    // reattachment throws and the catch returns a failure.
                    var pol = newPO.PurchaseOrderLines;
                    newPO = gateway.GetByIdnumOrDefault<PurchaseOrder>(newPO.Id.Value);
                    newPO.PurchaseOrderLines = pol;
                    // A null PurchaseOrderLines makes this foreach throw, so the whole order fails
                    // and nothing is committed. An empty list inserts the header alone.
                    foreach (var line in newPO.PurchaseOrderLines)
                    {
                        line.Id = Guid.NewGuid();
                        line.PurchaseOrdertId = newPO.Id;
                        // Every line gets the header's recnum, so lines of one order share it and
                        // differ only by the caller-supplied LineNumber, which is not renumbered
                        // here.
                        line.RecordNum = newPO.RecordNum;
                        line.AlphaPart = (line.AlphaPart == null) ? string.Empty : line.AlphaPart;
                        line.Notes = (line.Notes == null) ? string.Empty : line.Notes;
                        line.UnitDecription = (line.UnitDecription == null) ? string.Empty : line.UnitDecription;
                        line.UserDefined1 = (line.UserDefined1 == null) ? string.Empty : line.UserDefined1;
                        gateway.Insert<PurchaseOrderLineItem>(new
                        {
                            _idnum = line.Id,
                            _idref = line.PurchaseOrdertId,
                            recnum = line.RecordNum,
                            linnum = line.LineNumber,
                            prtnum = line.PartNumber,
                            prtdsc = line.PartDescription,
                            alpnum = line.AlphaPart,
                            untdsc = line.UnitDecription,
                            linqty = line.Quantity,
                            linprc = line.Price,
                            linttl = line.Total,
                            rcvamt = line.ReceivedAmount,
                            crrent = line.CurrentAmount,
                            cancel = line.CanceledAmount,
                            gstsbj = line.GstSubject,
                            pstsbj = line.PstSubject,
                            hstsbj = line.HstSubject,
                            cstcde = line.CostCode,
                            csttyp = line.CostType,
                            invloc = line.InventoryLocation,
                            actnum = line.LedgerAccount,
                            subact = line.LedgerSubAccount,
                            usrdf1 = line.UserDefined1,
                            ntetxt = line.Notes
                        });
                    }

                    // Commit runs only after the header and every line are inserted, and the
                    // response is filled afterwards from those committed values.
                    transaction.Commit();
                    result.NewId = newPO.RecordNum.GetValueOrDefault();

                    foreach (var line in newPO.PurchaseOrderLines)
                    {
                        // Each line id is recnum and LineNumber joined by a dash; for example,
                        // recnum 121 with LineNumber 3 gives "121-3".
                        result.LineResponses.Add(new InsertLineResponse { LineId = line.LineNumber, NewId = string.Format("{0}-{1}", result.NewId, line.LineNumber) });
                    }



                    return result;
                }
            }
            catch (Exception ex)
            {
                // If a transaction was begun, the using block has already disposed it without a
                // commit. The full ToString() text of the exception, stack trace included, is
                // returned inside an <Exception> element.
                result.Success = false;
                result.Exception = new XElement("Exception", ex.ToString());
                return result;
            }
        }
    }
}
