/*
 * Inserts a change order header and its two kinds of detail lines in one database transaction,
 * then reports the new record number and an id for each line. InsertChangeOrder fills defaults on
 * the caller's model and reads the current period and fiscal year from lgrset. It then calls
 * CalculateAmounts to derive header totals from the detail lines and inserts the header with an
 * explicit record number. After reloading the header by Id, it inserts prime lines and budget/sub
 * lines, each numbered from 1, and commits. Any exception is turned into an InsertMasterResponse
 * with Success false and the exception text, instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
    public class ChangeOrderTransactionScript
    {
        /// <summary>
        /// Mutates and replaces the caller's model. Both detail lists must be non-null, because
        /// CalculateAmounts and the insert loops enumerate them; a null list throws and comes back
        /// as a failed response. The connection must be usable for BeginTransaction, since no Open
        /// call is made here.
        /// </summary>
        public static InsertMasterResponse InsertChangeOrder(IDbConnection conn, ChangeOrder newChangeOrder)
        {
            // Created outside the try so the catch block can fill in the same object; Success
            // starts as true.
            var changeOrderResponse = new InsertMasterResponse();

            try
            {
                // All reads and inserts below share this transaction. An exception before Commit
                // leaves the using block without committing, so the uncommitted work is rolled
                // back on dispose.
                using (IDbTransaction transaction = conn.BeginTransaction())
                {
                    // The gateway is bound to the same connection and transaction, so its inserts
                    // and its reload by Id see the uncommitted rows.
                    var gateway = new DatabaseGateway(connection: conn, transaction: transaction);
                    var databaseService = new DatabaseService(dbGateway: gateway);

                    newChangeOrder.Id = Guid.NewGuid();
                    // A caller-supplied RecNum is kept; otherwise the next number is the current
                    // maximum plus one, read inside the transaction (max 57 gives 58).
                    newChangeOrder.RecNum = newChangeOrder.RecNum ?? conn.Query<int>(sql: "select max(recnum) from [dbo].[prmchg]", transaction: transaction)
                                                .Single() + 1;
                    // Null text fields become empty strings and null flags become zero so the
                    // header insert sends values rather than NULLs; ChangeNumber falls back to
                    // "1".
                    newChangeOrder.Reason = newChangeOrder.Reason ?? string.Empty;
                    newChangeOrder.Description = newChangeOrder.Description ?? string.Empty;
                    newChangeOrder.Phase = newChangeOrder.Phase ?? 0;
                    newChangeOrder.ChangeNumber = newChangeOrder.ChangeNumber ?? "1";
                    newChangeOrder.UserDefined1 = newChangeOrder.UserDefined1 ?? string.Empty;
                    newChangeOrder.UserDefined2 = newChangeOrder.UserDefined2 ?? string.Empty;
                    newChangeOrder.ClientPoNumber = newChangeOrder.ClientPoNumber ?? String.Empty;
                    newChangeOrder.DelayApproved = newChangeOrder.DelayApproved ?? 0;
                    newChangeOrder.SubmittedTo = newChangeOrder.SubmittedTo ?? String.Empty;
                    newChangeOrder.HotList = newChangeOrder.HotList ?? 0;
                    newChangeOrder.LockEdit = newChangeOrder.LockEdit ?? 0;
                    newChangeOrder.GrossMargin = newChangeOrder.GrossMargin ?? decimal.Zero;
                    // Period and PostingYear are always overwritten from lgrset, whatever the
                    // caller sent. Single throws unless exactly one row comes back, which ends in
                    // the catch block.
                    newChangeOrder.Period = conn.Query<int>(sql: "select [curprd] from lgrset", transaction: transaction).Single();
                    newChangeOrder.PostingYear = conn.Query<DateTime>(sql: "select [fscyrd] from lgrset", transaction: transaction).Single().Year;
                    // Runs after the header defaults and before the insert so the derived totals
                    // go into the inserted row. GrossMargin is already zero here, and that zero
                    // stays when CalculateAmounts does not reach its own assignment.
                    CalculateAmounts(newChangeOrder: newChangeOrder);
                    newChangeOrder.User = newChangeOrder.User ?? "supervisor";
                    newChangeOrder.Upgrade = newChangeOrder.Upgrade ?? 0;
                    newChangeOrder.Notes = newChangeOrder.Notes ?? String.Empty;

                    // Lets the explicit RecNum be written into the identity column of prmchg; it
                    // is switched off again right after the insert.
                    conn.Query(sql: "SET IDENTITY_INSERT prmchg ON", transaction: transaction);

                    // Inserting master data ChangeOrder
                    gateway.Insert<ChangeOrder>(new
                    {
                        newChangeOrder.Id,
                        newChangeOrder.Description,
                        newChangeOrder.RecNum,
                        newChangeOrder.Job,
                        newChangeOrder.Phase,
                        newChangeOrder.ChangeNumber,
                        newChangeOrder.Reason,
                        newChangeOrder.UserDefined1,
                        newChangeOrder.UserDefined2,
                        newChangeOrder.OrderDate,
                        newChangeOrder.SubmittedDate,
                        newChangeOrder.ApprovedDate,
                        newChangeOrder.InvoicedDate,
                        newChangeOrder.DelayRequested,
                        newChangeOrder.DelayApproved,
                        newChangeOrder.Type,
                        newChangeOrder.Status,
                        newChangeOrder.ClientPoNumber,
                        newChangeOrder.SubmittedTo,
                        newChangeOrder.SubmittedBy,
                        newChangeOrder.LockEdit,
                        newChangeOrder.Estimate,
                        newChangeOrder.EstimatedOverhead,
                        newChangeOrder.RequestedProfit,
                        newChangeOrder.Requested,
                        newChangeOrder.Budget,
                        newChangeOrder.Overhead,
                        newChangeOrder.ApprovedProfit,
                        newChangeOrder.EnteredDate,
                        newChangeOrder.User,
                        newChangeOrder.Period,
                        newChangeOrder.PostingYear,
                        newChangeOrder.GrossMargin,
                        newChangeOrder.Upgrade,
                        newChangeOrder.Notes,
                        newChangeOrder.HotList
                    });

                    conn.Query(sql: "SET IDENTITY_INSERT prmchg OFF", transaction: transaction);

                    // Store detail lines if they exist so we can use them later in the return of the response
                    var primeDetails = newChangeOrder.PrimeChangeDetails;
                    // Both lists are held aside because the reload below replaces the
                    // newChangeOrder reference with a fresh object.
                    var budgetAndSubDetails = newChangeOrder.BudgetAndSubChangeDetails;

                    // Reads the header back as stored, so later steps use the database's values
                    // for Id and RecNum. If no row were found, the next line would throw on a null
                    // reference.
                    newChangeOrder = gateway.GetByIdnumOrDefault<ChangeOrder>(_idnum: newChangeOrder.Id.Value);
                    newChangeOrder.PrimeChangeDetails = primeDetails;
                    newChangeOrder.BudgetAndSubChangeDetails = budgetAndSubDetails;

                    // Line numbers start at 1 within each list; this counter is reset again before
                    // the budget/sub lines.
                    int lineCount = 0;

                    // Inserting detail data Prime Detail
                    foreach (var detail in newChangeOrder.PrimeChangeDetails)
                    {
                        lineCount++;

                        // Each line gets its own Id and is tied to the header through both
                        // ChangeOrderId and RecordNum.
                        detail.Id = Guid.NewGuid();
                        detail.ChangeOrderId = newChangeOrder.Id;
                        detail.RecordNum = newChangeOrder.RecNum;
                        detail.LineNumber = lineCount;
                        // These defaults are applied after CalculateAmounts has already summed the
                        // lines, so a null rate or amount was skipped in the totals rather than
                        // counted as zero.
                        detail.OverheadPercentageRate = detail.OverheadPercentageRate ?? 0.00M;
                        detail.ProfitPercentageRate = detail.ProfitPercentageRate ?? 0.00M;
                        detail.ApprovedChangeAmount = detail.ApprovedChangeAmount ?? 0.00M;
                        detail.UserDefined1 = detail.UserDefined1 ?? String.Empty;
                        detail.Notes = detail.Notes ?? String.Empty;

                        gateway.Insert<PrimeChangeDetail>(new
                        {
                            detail.Id,
                            detail.RecordNum,
                            detail.ChangeOrderId,
                            detail.LineNumber,
                            detail.Description,
                            detail.EstimatedCost,
                            detail.OverheadPercentageRate,
                            detail.ProfitPercentageRate,
                            detail.RequestedChangeAmount,
                            detail.ApprovedChangeAmount,
                            detail.CostCode,
                            detail.CostType,
                            detail.UserDefined1,
                            detail.Notes
                        });
                    }
                    
                    // Restarting at zero makes budget/sub line numbers also run 1..n, independent
                    // of the prime lines.
                    lineCount = 0;

                    // Inserting Budget&Sub Detail
                    foreach (var detail in newChangeOrder.BudgetAndSubChangeDetails)
                    {
                        lineCount++;

                        detail.Id = Guid.NewGuid();
                        detail.ChangeOrderId = newChangeOrder.Id;
                        detail.RecordNum = newChangeOrder.RecNum;
                        detail.LineNumber = lineCount;
                        // Null budget changes become zero only for the insert; the header Budget
                        // was already summed from the original values.
                        detail.BudgetHoursChange = detail.BudgetHoursChange ?? 0.00M;
                        detail.BudgetUnitsChange = detail.BudgetUnitsChange ?? 0.00M;
                        detail.BudgetAmountChange = detail.BudgetAmountChange ?? 0.00M;
                        detail.ChangeNumber = detail.ChangeNumber ?? String.Empty;
                        detail.UserDefined1 = detail.UserDefined1 ?? String.Empty;
                        detail.Notes = detail.Notes ?? String.Empty;

                        gateway.Insert<BudgetAndSubChangeDetail>(new
                        {
                            detail.Id,
                            detail.ChangeOrderId,
                            detail.RecordNum,
                            detail.LineNumber,
                            detail.Description,
                            detail.BudgetHoursChange,
                            detail.BudgetUnitsChange,
                            detail.BudgetAmountChange,
                            detail.VendorNumber,
                            detail.Subcontract,
                            detail.SubcontractLine,
                            detail.ChangeNumber,
                            detail.Status,
                            detail.Date,
                            detail.CostCode,
                            detail.CostType,
                            detail.UserDefined1,
                            detail.Notes
                        });
                    }

                    // Commit happens only after the header and every line have been inserted, so a
                    // failure on any line writes nothing.
                    transaction.Commit();

                    // The returned id is the header record number, not the Guid.
                    changeOrderResponse.NewId = newChangeOrder.RecNum.GetValueOrDefault();

                    // Reset once and not between the two lists, so the suffix in NewId keeps
                    // counting across both lists while LineId restarts. With RecNum 58, two prime
                    // lines and one budget line give LineIds 1, 2, 1 and NewIds 58-1, 58-2, 58-3.
                    lineCount = 0;

                    foreach (var detail in newChangeOrder.PrimeChangeDetails)
                    {
                        lineCount++;
                        changeOrderResponse.LineResponses.Add(new InsertLineResponse
                        {
                            LineId = detail.LineNumber.Value,
                            NewId = $"{changeOrderResponse.NewId}-{lineCount}"
                        });
                    }
                    
                    foreach (var detail in newChangeOrder.BudgetAndSubChangeDetails)
                    {
                        lineCount++;
                        changeOrderResponse.LineResponses.Add(new InsertLineResponse
                        {
                            LineId = detail.LineNumber.Value,
                            NewId = $"{changeOrderResponse.NewId}-{lineCount}"
                        });
                    }

                    return changeOrderResponse;
                }
            }
            catch (Exception ex)
            {
                // The full exception text is returned as the content of an Exception element.
                changeOrderResponse.Success = false;
                changeOrderResponse.Exception = new XElement("Exception", ex.ToString());
                return changeOrderResponse;
            }
        }
        /// <summary>
        /// Rates on detail lines are percentages, so each rate is divided by 100 before use. Totals
        /// are rounded to 2 places with midpoint away from zero (12.345 becomes 12.35). Header
        /// fields are overwritten only for the list branches that run; with no budget/sub lines,
        /// Budget, Overhead, ApprovedAmount and ApprovedProfit are left as the caller sent them.
        /// </summary>
        private static void CalculateAmounts(ChangeOrder newChangeOrder)
        {
            const int rateConvert = 100;

            //Calculate Totals
            //Estimate, EstimatedOverhead, RequestProfit, Requested
            if (newChangeOrder.PrimeChangeDetails.Any())
            {
                // LINQ Sum over nullable decimals skips null values, so a line with no
                // EstimatedCost adds nothing.
                newChangeOrder.Estimate = newChangeOrder.PrimeChangeDetails.Sum(l => l.EstimatedCost);
                // Per line, cost times the overhead rate; a null cost or rate makes that term null
                // and it is skipped. A cost of 1000 at a rate of 10 adds 100.
                var estimateTimesEstimateProfit = newChangeOrder.PrimeChangeDetails.Sum(l => l.EstimatedCost * (l.OverheadPercentageRate / rateConvert));

                if (estimateTimesEstimateProfit != null)
                {
                    newChangeOrder.EstimatedOverhead = Math.Round(d: estimateTimesEstimateProfit.Value, decimals: 2, mode: MidpointRounding.AwayFromZero);

                    // Profit is charged on cost plus overhead. A cost of 1000 with 10% overhead
                    // and 5% profit gives (1000 + 100) × 0.05 = 55.
                    var profit = newChangeOrder.PrimeChangeDetails.Sum(
                        l => ((l.EstimatedCost + l.EstimatedCost * (l.OverheadPercentageRate / rateConvert)) * (l.ProfitPercentageRate / rateConvert))) ?? 0;

                    newChangeOrder.RequestedProfit = Math.Round(d: profit, decimals: 2, mode: MidpointRounding.AwayFromZero);

                    newChangeOrder.Requested = Math.Round(d: newChangeOrder.PrimeChangeDetails.Sum(l => l.RequestedChangeAmount),
                        decimals: 2,
                        mode: MidpointRounding.AwayFromZero);
                }
            }

            //Budget
            if (newChangeOrder.BudgetAndSubChangeDetails.Any())
            {
                // Budget is the sum of every budget/sub line's amount change.
                newChangeOrder.Budget = newChangeOrder.BudgetAndSubChangeDetails.Sum(l => l.BudgetAmountChange);
                newChangeOrder.Budget = newChangeOrder.Budget ?? 0.00M;

                decimal? overhead = null;

                // Overhead and the approved figures are computed only when prime lines exist;
                // otherwise the else branch zeroes them, discarding the Budget just summed.
                if (newChangeOrder.PrimeChangeDetails.Any())
                {
                    if (newChangeOrder.PrimeChangeDetails.First().OverheadPercentageRate != null)
                    {
                        // Only the first prime line's overhead rate is applied to the whole
                        // budget. A budget of 800 with a first-line rate of 10 gives 80.
                        overhead = newChangeOrder.Budget * (newChangeOrder.PrimeChangeDetails.First().OverheadPercentageRate / rateConvert);
                    }
                    else
                    {
                        overhead = 0.00M;
                    }

                    newChangeOrder.Overhead = Math.Round(d: overhead ?? 0.00M, decimals: 2, mode: MidpointRounding.AwayFromZero);

                    // ApprovedAmount is the sum of the prime lines' approved amounts, with nulls
                    // skipped.
                    newChangeOrder.ApprovedAmount = newChangeOrder.PrimeChangeDetails.Sum(l => l.ApprovedChangeAmount);

                    if (newChangeOrder.ApprovedAmount == null)
                    {
                        newChangeOrder.ApprovedAmount = 0.00M;
                    }

                    // Approved amount 1000, budget 800 and overhead 80 give an approved profit of
                    // 120.
                    newChangeOrder.ApprovedProfit = newChangeOrder.ApprovedAmount -
                                                    (newChangeOrder.Budget + newChangeOrder.Overhead);

                    //Gross Margin
                    decimal? expression = 0.00M;

                    // The margin is computed only when both budget and approved amount are
                    // positive, which also keeps the division below from dividing by zero;
                    // otherwise it stays 0.
                    if (newChangeOrder != null &&
                        (newChangeOrder.Budget > 0 &&
                         newChangeOrder.Budget != null &&
                         newChangeOrder != null &&
                         (newChangeOrder.ApprovedAmount > 0 && newChangeOrder.ApprovedAmount != null)))
                    {
                        decimal value = 100.0M;
                        decimal? budgetDividedByApprovedAmount = (newChangeOrder.Budget / newChangeOrder.ApprovedAmount);
                        decimal percent = (decimal)value;

                        decimal? totalTimesPercent = budgetDividedByApprovedAmount * percent;

                        // Budget 800 against approved 1000 gives 100 − 80 = 20.
                        expression = value - totalTimesPercent;
                    }

                    newChangeOrder.GrossMargin = Math.Round(d: expression ?? 0.00M, decimals: 2, mode: MidpointRounding.AwayFromZero);
                }
                else
                {
                    newChangeOrder.Budget = 0.00M;
                    newChangeOrder.Overhead = 0.00M;
                    newChangeOrder.ApprovedAmount = 0.00M;
                    newChangeOrder.ApprovedProfit = 0.00M;
                    newChangeOrder.GrossMargin = 0.00M;
                }
            }
        }

    }
    /// <summary>
    /// Result of InsertChangeOrder. On success it carries the header record number and the line
    /// ids. On failure Success is false and Exception holds the exception text.
    /// </summary>
    public class InsertMasterResponse
    {
        public int NewId { get; set; }
        public bool Success { get; set; } = true;
        public XElement Exception { get; set; }
        public XElement Error { get; set; }

        /// <summary>
        /// Initialized so the insert method can add entries without creating the list.
        /// </summary>
        public List<InsertLineResponse> LineResponses { get; set; } = new List<InsertLineResponse>();
    }

    public class InsertLineResponse
    {
        /// <summary>
        /// The line's number within its own list, as assigned during insert.
        /// </summary>
        public int LineId { get; set; }
        /// <summary>
        /// The header record number and a running sequence across both lists, joined by a hyphen,
        /// such as "58-3".
        /// </summary>
        public string NewId { get; set; }
    }
}
