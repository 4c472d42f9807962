/*
 * Vendor sync defaults for payment terms: due terms and days, plus discount terms, days and
 * percent. All of them are nullable, so each can be left unset.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class VendorServiceSyncOptions : SyncOptions
    {
        
        public PaymentTerms? DefaultPaymentDueTerms { get; set; }  
        public int? DefaultPaymentDueDays { get; set; }   
        public PaymentTerms? DefaultPaymentDiscountTerms { get; set; }       
        public int? DefaultPaymentDiscountDays { get; set; }  
        public decimal? DefaultPaymentDiscountPercent { get; set; }

    }
}
