/*
 * Checks the transaction-script helpers. These are the mapper from row models named by stored
 * column into readable models, the table and folder data used to file attachments by document
 * type, and the change-order insert. The change-order test runs on in-memory SQLite with only the
 * two tables the script reads first. This lets the totals the script computes be checked even
 * though its write then fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts;
using Xunit;
using Script = PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models;

namespace PriviNia.Tests.Sage100ContractorDatabase
{
    public class TransactionScriptTests
    {
        [Fact]
        public void Db_mapper_maps_stored_column_names_to_readable_members()
        {
            var mapper = DbMapper.GetMapper();
            // The Script alias names the models whose members carry the stored column names.
            var header = new Script.ApInvoice { _idnum = Guid.NewGuid(), recnum = 42, invnum = "INV-7", vndnum = 12, invttl = 150m, invnet = 140m };
            var line = new Script.ApInvoiceLineItem { _idnum = Guid.NewGuid(), _idref = header._idnum, linnum = 3, linqty = 2m, extttl = 150m };

            // Map turns stored names such as invttl and invnet into InvoiceTotal and NetDue.
            var invoice = mapper.Map<ApInvoice>(header);
            var item = mapper.Map<ApInvoiceLineItem>(line);

            Assert.Equal(header._idnum, invoice.Id);
            Assert.Equal(42, invoice.RecordNumber);
            Assert.Equal("INV-7", invoice.InvoiceNumber);
            Assert.Equal(12, invoice.VendorId);
            Assert.Equal(150m, invoice.InvoiceTotal);
            Assert.Equal(140m, invoice.NetDue);
            // The line's _idref holds the header's _idnum and maps to ApInvoiceId, which links the
            // item to its invoice.
            Assert.Equal(header._idnum, item.ApInvoiceId);
            Assert.Equal(3, item.LineNum);
            Assert.Equal(150m, item.Total);
        }

        [Fact]
        public void Attachments_are_filed_by_document_type()
        {
            var apInvoice = AttachmentTransactionScript.GetAncillaryData(typeof(ApInvoice));
            var arPayment = AttachmentTransactionScript.GetAncillaryData(typeof(ArPayment));

            // Each document type gives its primary table, secondary table, category path and
            // object path, in that order.
            Assert.Equal(new[] { "acpinv", "actpay", "ApInvoices", "Vendors" },
                new[] { apInvoice.PrimaryTable, apInvoice.SecondaryTable, apInvoice.CategoryPath, apInvoice.ObjectPath });
            Assert.Equal(new[] { "acrpmt", "actrec", "ArPayments", "Jobs" },
                new[] { arPayment.PrimaryTable, arPayment.SecondaryTable, arPayment.CategoryPath, arPayment.ObjectPath });
            // A type with no attachment data throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => AttachmentTransactionScript.GetAncillaryData(typeof(Job)));
            // Folder names are eight characters drawn from lowercase letters except o and the
            // digits 1 to 9, so neither zero nor the letter o appears.
            Assert.Matches("^[a-np-z1-9]{8}$", new AttachmentTransactionScript(null, "Company").GenerateRandomSage100FolderName());
        }

        [Fact]
        public void Change_order_totals_are_worked_out_before_writing_and_a_failed_write_is_reported()
        {
            using (var conn = DbProviderFactories.GetFactory("System.Data.SQLite").CreateConnection())
            {
                conn.ConnectionString = "Data Source=:memory:";
                conn.Open();
                // prmchg holds highest record number 41, and lgrset gives current period 5 and a
                // fiscal year end in 2024.
                conn.Execute("ATTACH DATABASE ':memory:' AS dbo; CREATE TABLE dbo.prmchg (recnum int); CREATE TABLE lgrset (curprd int, fscyrd datetime);" +
                             "INSERT INTO dbo.prmchg VALUES (41); INSERT INTO lgrset VALUES (5, '2024-12-31');");
                var changeOrder = new ChangeOrder
                {
                    PrimeChangeDetails = new[]
                    {
                        new PrimeChangeDetail { EstimatedCost = 1000m, OverheadPercentageRate = 10m, ProfitPercentageRate = 5m, ApprovedChangeAmount = 1200m },
                    },
                    BudgetAndSubChangeDetails = new[] { new BudgetAndSubChangeDetail { BudgetAmountChange = 800m } },
                };

                var response = ChangeOrderTransactionScript.InsertChangeOrder(conn, changeOrder);

                // The record number is one past the highest in prmchg, the period comes from
                // curprd, and the posting year is the year of fscyrd.
                Assert.Equal(42, changeOrder.RecNum);
                Assert.Equal(5, changeOrder.Period);
                Assert.Equal(2024, changeOrder.PostingYear);
                // Overhead is 10% of 1000, giving 100. Profit is 5% of 1100, giving 55. Requested
                // is 1000 + 100 + 55 = 1155. On the approved side, overhead is 10% of 800, giving
                // 80, approved profit is 1200 − 800 − 80 = 320, and gross margin comes out at
                // 33.33.
                Assert.Equal(new decimal?[] { 1000m, 100m, 55m, 1155m }, new[] { changeOrder.Estimate, changeOrder.EstimatedOverhead, changeOrder.RequestedProfit, changeOrder.Requested });
                // Budget 800 with the first prime line's 10% overhead, approved 1200.
                Assert.Equal(new decimal?[] { 800m, 80m, 320m, 33.33m }, new[] { changeOrder.Budget, changeOrder.Overhead, changeOrder.ApprovedProfit, changeOrder.GrossMargin });
                // SQLite has no IDENTITY_INSERT, so the header insert fails: reported, not thrown.
                Assert.False(response.Success);
                // The failure is carried in the response as an XML element named Exception.
                Assert.Equal("Exception", response.Exception.Name.LocalName);
                // No line is written once the header insert has failed.
                Assert.Empty(response.LineResponses);
            }
        }
    }
}
