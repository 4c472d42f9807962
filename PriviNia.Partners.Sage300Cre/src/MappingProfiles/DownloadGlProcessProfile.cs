/*
 * Turns a general-ledger process batch into the batch model used for XML messaging. The profile
 * registers a custom converter for this pair, so AutoMapper sends every such mapping through
 * Convert and does no member matching. Convert copies the batch header, then builds one XML
 * transaction per source row. It splits each row's prefixed flat fields into nested debit, credit,
 * intercompany payable and intercompany receivable objects.
 */
using PriviNia.Partners.Sage300Cre.Models.GlMessaging;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels;
using AutoMapper;

namespace PriviNia.Partners.Sage300Cre.MappingProfiles
{
    public class DownloadGlProcessProfile : Profile
    {
        public DownloadGlProcessProfile()
        {
            CreateMap<GlProcessBatch, Batch>()
                .ConvertUsing(new SdbProcessToXmlApiProcessTypeConverter());
        }
    }

    public class SdbProcessToXmlApiProcessTypeConverter : ITypeConverter<GlProcessBatch, Batch>
    {
        /// <summary>
        /// Any destination that AutoMapper passes in is discarded and a newly built Batch is always
        /// returned, so mapping onto an existing instance does not update that instance.
        /// </summary>
        public Batch Convert(GlProcessBatch source, Batch destination, ResolutionContext context)
        {
            destination = new Batch
            {
                ID = source.ProcessBatchId,
                ApplicationOfOrigin = source.ApplicationOfOrigin,
                Description = source.Description,
                BatchSource = source.BatchSource,
                TransactionList = new System.Collections.Generic.List<Transaction>()
            };

            // Source transactions keep their order. source.TransactionList must be non-null
            // because the loop enumerates it directly, and an empty list yields a batch whose
            // TransactionList is empty but not null.
            foreach (var item in source.TransactionList)
            {
                var xmlTransaction = new Transaction
                {
                    AccountingDate = item.AccountingDate,
                    Journal = item.Journal,
                    Amount = item.Amount,
                    AccountingMethod = item.AccountingMethod,
                    Debit = new Debit
                    {
                        Account = item.Debit_Account,
                        Summary = item.Debit_Summary,
                        Reference1 = item.Debit_Reference1,
                        Reference2 = item.Debit_Reference2,
                        Description = item.Debit_Description
                    },
                    Credit = new Credit
                    {
                        Account = item.Credit_Account,
                        Summary = item.Credit_Summary,
                        Reference1 = item.Credit_Reference1,
                        Reference2 = item.Credit_Reference2,
                        Description = item.Credit_Description
                    },
                    IntercompanyPayable = new IntercompanyPayable
                    {
                        Account = item.IntercompanyPayable_Account,
                        Summary = item.IntercompanyPayable_Summary.ToString().ToLower(),
                        Reference1 = item.IntercompanyPayable_Reference1,
                        Reference2 = item.IntercompanyPayable_Reference2,
                        Description = item.IntercompanyPayable_Description
                    },
                    IntercompanyReceivable = new IntercompanyReceivable
                    {
                        Account = item.IntercompanyReceivable_Account,
                        Summary = item.IntercompanyReceivable_Summary.ToString().ToLower(),
                        Reference1 = item.IntercompanyReceivable_Reference1,
                        Reference2 = item.IntercompanyReceivable_Reference2,
                        Description = item.IntercompanyReceivable_Description
                    }
                };
                destination.TransactionList.Add(xmlTransaction);
            }

            return destination;

        }
    }
}
