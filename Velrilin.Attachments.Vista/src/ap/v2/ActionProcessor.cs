/*
 * Declares a queued-action service and its configuration. The service's constructor binds each
 * "vista/ap/2/..." action name to a handler type. The configuration class holds one on/off flag
 * per action, grouped into section classes under Api. The constructor reads those flags through
 * the inherited Config property once the base constructor has run. Every action is registered
 * whatever its flag says; the flag only sets ProcessQueuedEvent on that action's
 * QueuedActionHandlerConfig. A new action needs four matching changes: a constant, a registration,
 * a bool in a section class and, for a new section, an Api property plus its creation in the
 * ActionProcessorConfig constructor.
 */
using System;
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ServiceConfigSchema.Attributes;

using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ap.v2
{
    /// <summary>
    /// The attribute names ServiceName and the two config types, and the same two types are the
    /// base class's generic arguments, so changing one pair without the other leaves them out of
    /// step.
    /// </summary>
    [ServiceRunnerAttribute(ActionProcessor.ServiceName, typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiService<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Must stay a const because attribute arguments have to be compile-time constants, and the
        /// ServiceRunnerAttribute above reads it.
        /// </summary>
        public const string ServiceName = "vista/ap/2 Action Processor";
        /// <summary>
        /// All 32 registrations run here in a fixed sequence, each reading exactly one flag, so a
        /// handler's queued processing is decided once when the service is built. Changing a flag
        /// in Config after construction has no effect on registrations made by this code.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            bool enableFormToolingV2;
            if (!bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["EnableFormToolingV2"], out enableFormToolingV2))
            {
                enableFormToolingV2 = true;
            }

            // Each action name is a local constant used only as the registration key, and its text
            // repeats the DescriptionAttribute of the matching flag. The two are separate
            // literals, so renaming one does not rename the other.
            const string action_add = "vista/ap/2/inv_batches/add";
            // A null-conditional chain yields bool?, and "== true" maps null to false. If Config,
            // ApiConfig or the inv_batches section is null, the action is still registered with
            // ProcessQueuedEvent false. For example, when Config.ApiConfig.inv_batches is null,
            // the chain gives null and the comparison gives false.
            RegisterHandlerForDataObjectAction<inv_batches.add.Handler>(action_add, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batches?.Enable_add == true });

            const string action_post = "vista/ap/2/inv_batches/post";
            RegisterHandlerForDataObjectAction<inv_batches.post.Handler>(action_post, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batches?.Enable_post == true });

            const string action_upsert = "vista/ap/2/inv_batches/upsert";
            RegisterHandlerForDataObjectAction<inv_batches.upsert.Handler>(action_upsert, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batches?.Enable_upsert == true });

            const string action_add_entry = "vista/ap/2/inv_batch_entries/add";
            // Of the inv_batch_entries actions, only this one registers HandlerV2; remove,
            // replace, add_attach and add_lineitem_attach all register a type named Handler.
            RegisterHandlerForDataObjectAction<inv_batch_entries.add.HandlerV2>(action_add_entry, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batch_entries?.Enable_add == true });

            const string action_remove_entry = "vista/ap/2/inv_batch_entries/remove";
            RegisterHandlerForDataObjectAction<inv_batch_entries.remove.Handler>(action_remove_entry, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batch_entries?.Enable_remove == true });

            const string action_replace_entry = "vista/ap/2/inv_batch_entries/replace";
            RegisterHandlerForDataObjectAction<inv_batch_entries.replace.Handler>(action_replace_entry, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batch_entries?.Enable_replace == true });
            
            const string action_add_un_invoice = "vista/ap/2/unapproved_invoices/add";
            // This is the only unapproved_invoices action registered with Handler_V2_Form; remove
            // and replace use a type named Handler.
            RegisterHandlerForDataObjectAction<unapproved_invoices.add.Handler_V2_Form>(action_add_un_invoice, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.unapproved_invoices?.Enable_add == true });

            const string action_remove_un_invoice = "vista/ap/2/unapproved_invoices/remove";
            RegisterHandlerForDataObjectAction<unapproved_invoices.remove.Handler>(action_remove_un_invoice, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.unapproved_invoices?.Enable_remove == true });

            const string action_replace_un_invoice = "vista/ap/2/unapproved_invoices/replace";
            RegisterHandlerForDataObjectAction<unapproved_invoices.replace.Handler>(action_replace_un_invoice, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.unapproved_invoices?.Enable_replace == true });

            const string action_post_entry_attachment = "vista/ap/2/inv_batch_entries/add_attach";
            // The local constant's name differs from its action text. What decides the behaviour
            // is the "add_attach" string and the Enable_add_attach flag it reads.
            RegisterHandlerForDataObjectAction<inv_batch_entries.add_attach.Handler>(action_post_entry_attachment, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batch_entries?.Enable_add_attach == true });

            const string action_post_entry_attachment_lineitem = "vista/ap/2/inv_batch_entries/add_lineitem_attach";
            // This flag is separate from Enable_add_attach, so each attachment action can have
            // queued processing switched on or off by itself.
            RegisterHandlerForDataObjectAction<inv_batch_entries.add_lineitem_attach.Handler>(action_post_entry_attachment_lineitem, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batch_entries?.Enable_add_lineitem_attach == true });

            //pay batches entry
            const string action_pay_batch_add = "vista/ap/2/pay_batches/add";
            // The pay_batches handlers have their own type names instead of Handler. The section's
            // two flags, Enable_add and Enable_post, are read only here and at the post
            // registration below.
            RegisterHandlerForDataObjectAction<pay_batches.add.PayBatchesAddHandler>(action_pay_batch_add, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.pay_batches?.Enable_add == true });

            const string action_pay_batch_post = "vista/ap/2/pay_batches/post";
            RegisterHandlerForDataObjectAction<pay_batches.post.PayBatchesPostHandler>(action_pay_batch_post, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.pay_batches?.Enable_post == true });
            
            //vendors entry
            const string action_vendor_add = "vista/ap/2/vendors/add";
            // This is the first of five vendors registrations in this block; a sixth,
            // qry_open_invoices, is registered further down and reads the same vendors section.
            RegisterHandlerForDataObjectAction<vendors.add.Handler>(action_vendor_add, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendors?.Enable_add == true });

            const string action_vendor_add_address = "vista/ap/2/vendors/add_address";
            RegisterHandlerForDataObjectAction<vendors.add_address.Handler>(action_vendor_add_address, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendors?.Enable_add_address == true });

            const string action_vendor_change_address = "vista/ap/2/vendors/change_address";
            RegisterHandlerForDataObjectAction<vendors.change_address.Handler>(action_vendor_change_address, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendors?.Enable_change_address == true });

            const string action_vendor_change = "vista/ap/2/vendors/change";
            // The order of the vendors registrations differs from the order of the flag properties
            // in the vendors section. Only the property each line reads links an action to its
            // flag.
            RegisterHandlerForDataObjectAction<vendors.change.Handler>(action_vendor_change, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendors?.Enable_change == true });

            const string action_vendor_remove_address = "vista/ap/2/vendors/remove_address";
            RegisterHandlerForDataObjectAction<vendors.remove_address.Handler>(action_vendor_remove_address, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendors?.Enable_remove_address == true });
            
            //vendor_compliances entry
            const string action_vendor_compliance_add = "vista/ap/2/vendor_compliances/add";
            // The three vendor_compliances actions each read their own flag from one section, so
            // they can be switched separately.
            RegisterHandlerForDataObjectAction<vendor_compliances.add.Handler>(action_vendor_compliance_add, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendor_compliances?.Enable_add == true });

            const string action_vendor_compliance_change = "vista/ap/2/vendor_compliances/change";
            RegisterHandlerForDataObjectAction<vendor_compliances.change.Handler>(action_vendor_compliance_change, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendor_compliances?.Enable_change == true });

            const string action_vendor_compliance_remove = "vista/ap/2/vendor_compliances/remove";
            RegisterHandlerForDataObjectAction<vendor_compliances.remove.Handler>(action_vendor_compliance_remove, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendor_compliances?.Enable_remove == true });

            //payment_histories.refresh_cache
            const string action_payment_histories_refresh_cache = "vista/ap/2/payment_histories/refresh_cache";
            // refresh_cache reads Enable_refresh_cache from payment_histories. The flag with the
            // same name in the invoices section governs only the invoices refresh_cache action.
            RegisterHandlerForDataObjectAction<payment_histories.refresh_cache.Handler>(action_payment_histories_refresh_cache, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.payment_histories?.Enable_refresh_cache == true });

            //Revision 17/09/20: Support releasing retainage invoices by Vista AP
            //rel_ret_bat_entries entry
            const string action_rel_ret_bat_entries_add = "vista/ap/2/rel_ret_bat_entries/add";
            // Release-retainage support is split into two config sections. This entry action reads
            // rel_ret_bat_entries, and the two batch actions below read rel_retainage_batch.
            RegisterHandlerForDataObjectAction<rel_ret_bat_entries.add.AddRelRetainageBatchEntriesHandler>(action_rel_ret_bat_entries_add, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.rel_ret_bat_entries?.Enable_add == true });

            //rel_retainage_batch entry
            const string action_rel_ret_batch_upsert = "vista/ap/2/rel_retainage_batch/upsert";
            // upsert and post for the retainage batch read Enable_upsert and Enable_post from
            // rel_retainage_batch, not from the inv_batches section, which has flags with the same
            // names.
            RegisterHandlerForDataObjectAction<rel_retainage_batch.upsert.UpsertRelRetainageBatchHandler>(action_rel_ret_batch_upsert, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.rel_retainage_batch?.Enable_upsert == true });

            const string action_rel_ret_batch_post = "vista/ap/2/rel_retainage_batch/post";
            RegisterHandlerForDataObjectAction<rel_retainage_batch.post.RelRetainageBatchPostHandler>(action_rel_ret_batch_post, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.rel_retainage_batch?.Enable_post == true });

            //invoices.refresh_cache
            const string action_invoices_refresh_cache = "vista/ap/2/invoices/refresh_cache";
            // The invoices section has a single flag, so this is its only registration.
            RegisterHandlerForDataObjectAction<invoices.refresh_cache.RefreshCacheInvoiceHandler>(action_invoices_refresh_cache, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.invoices?.Enable_refresh_cache == true });

            //vendors.qry_open_invoices
            const string action_vendors_qry_open_invoices = "vista/ap/2/vendors/qry_open_invoices";
            // Although registered apart from the other vendors actions, this one still reads the
            // vendors section, through Enable_qry_open_invoices.
            RegisterHandlerForDataObjectAction<vendors.qry_open_invoices.VendorsQryOpenInvoicesHandler>(action_vendors_qry_open_invoices, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.vendors?.Enable_qry_open_invoices == true });

            //payment histories
            const string action_payment_histories_post_payment = "vista/ap/2/payment_histories/post_payment";
            // This is the second payment_histories action; with refresh_cache above, it uses both
            // flags in that section.
            RegisterHandlerForDataObjectAction<payment_histories.post_payment.PostPaymentHandler>(action_payment_histories_post_payment, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.payment_histories?.Enable_post_payment == true });

            //inv_batch lock and unlock 
            const string action_inv_batches_lock = "vista/ap/2/inv_batches/lock";
            // The handler namespace segment is lock_ because lock is a C# keyword. The action text
            // and the flag still use lock (Enable_lock).
            RegisterHandlerForDataObjectAction<inv_batches.lock_.ApInvoiceBatchLockHandler>(action_inv_batches_lock, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batches?.Enable_lock == true });

            const string action_inv_batches_unlock = "vista/ap/2/inv_batches/unlock";
            // unlock reads Enable_unlock, independently of Enable_lock, so a batch could be
            // lockable without queued unlock processing, or the reverse.
            RegisterHandlerForDataObjectAction<inv_batches.unlock.ApInvoiceBatchesUnlockHandler>(action_inv_batches_unlock, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.inv_batches?.Enable_unlock == true });

            //invoice_holds
            const string action_invoice_hold = "vista/ap/2/invoice_holds/hold_invoice";
            // Hold and release are both in invoice_holds but are switched separately.
            RegisterHandlerForDataObjectAction<invoice_holds.hold_invoice.InvoiceHoldsHoldInvoiceHandler>(action_invoice_hold, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.invoice_holds?.Enable_hold_invoice == true });

            //Revision 08/10/20: Support hold and release invoice process for AP Invoices
            const string action_invoice_release = "vista/ap/2/invoice_holds/release_invoice";
            // The flag is Enable_ReleaseInvoice, unlike the Enable_snake_case names used
            // elsewhere, so a config file has to use this exact property name.
            RegisterHandlerForDataObjectAction<invoice_holds.release_invoice.ReleaseInvoiceHandler>(action_invoice_release, new QueuedActionHandlerConfig { ProcessQueuedEvent = Config?.ApiConfig?.invoice_holds?.Enable_ReleaseInvoice == true });
        }
    }
    /// <summary>
    /// Each action's switch lives in a nested section class, one bool per action. A bool defaults
    /// to false, so with default construction every action is registered with queued processing off
    /// until the config sets a flag to true.
    /// </summary>
    public class ActionProcessorConfig : QueuedActionHandlerServiceConfig
    {
        /// <summary>
        /// Building every section object up front means a default-constructed config never gives
        /// null on the ActionProcessor's Config?.ApiConfig?.section?.flag paths. Nulls there can
        /// still come from values assigned later.
        /// </summary>
        public ActionProcessorConfig()
        {

            // Replaces whatever the base class holds with a fresh default SystemInterfaceConfig.
            base.SystemInterfaceConfig = new PriviNia.Core.SystemInterface.SystemInterfaceConfig();
            // All 11 Api sections are created here. A section added to Api but left out of this
            // list stays null, and its flags then read as false in ActionProcessor.
            ApiConfig = new Api()
            {
                inv_batches = new inv_batches(),
                inv_batch_entries = new inv_batch_entries(),
                unapproved_invoices = new unapproved_invoices(),
                vendors = new vendors(),
                vendor_compliances = new vendor_compliances(),
                payment_histories = new payment_histories(),
                pay_batches = new pay_batches(),

                rel_ret_bat_entries = new rel_ret_bat_entries(),
                rel_retainage_batch = new rel_retainage_batch(),
                invoices = new invoices(),
                invoice_holds = new invoice_holds()
            };
        }

        /// <summary>
        /// The Title value repeats the "vista/ap/2" prefix that every action name starts with.
        /// </summary>
        [TitleAttribute("vista/ap/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each bool here and in the sibling classes has a Description equal to the action string
        /// whose ProcessQueuedEvent it sets.
        /// </summary>
        public class payment_histories
        {
            [DescriptionAttribute("vista/ap/2/payment_histories/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [DescriptionAttribute("vista/ap/2/payment_histories/post_payment")]
            public bool Enable_post_payment { get; set; }
        }

        /// <summary>
        /// Read only by the pay_batches add and post registrations.
        /// </summary>
        public class pay_batches
        {
            [DescriptionAttribute("vista/ap/2/pay_batches/add")]
            public bool Enable_add { get; set; }

            [DescriptionAttribute("vista/ap/2/pay_batches/post")]
            public bool Enable_post { get; set; }
        }

        //Revision 23/09/2020: Support releasing retainage invoices by Posting Batch process
        public class rel_retainage_batch
        {
            [DescriptionAttribute("vista/ap/2/rel_retainage_batch/upsert")]
            public bool Enable_upsert { get; set; }

            [DescriptionAttribute("vista/ap/2/rel_retainage_batch/post")]
            public bool Enable_post { get; set; }
        }
        /// <summary>
        /// Holds one flag, for the retainage entry add action. The batch-level upsert and post
        /// flags are in rel_retainage_batch above.
        /// </summary>
        public class rel_ret_bat_entries
        {
            [DescriptionAttribute("vista/ap/2/rel_ret_bat_entries/add")]
            public bool Enable_add { get; set; }
        }

        /// <summary>
        /// Read by five registrations: add, post, upsert, lock and unlock. The handler for lock
        /// lives in the lock_ namespace.
        /// </summary>
        public class inv_batches
        {
            [DescriptionAttribute("vista/ap/2/inv_batches/add")]
            public bool Enable_add { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batches/post")]
            public bool Enable_post { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batches/upsert")]
            public bool Enable_upsert { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batches/lock")]
            public bool Enable_lock { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batches/unlock")]
            public bool Enable_unlock { get; set; }
        }

        /// <summary>
        /// add, remove and replace are listed here in a different order from the registrations, and
        /// the two attachment flags follow.
        /// </summary>
        public class inv_batch_entries
        {
            [DescriptionAttribute("vista/ap/2/inv_batch_entries/add")]
            public bool Enable_add { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batch_entries/replace")]
            public bool Enable_replace { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batch_entries/remove")]
            public bool Enable_remove { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batch_entries/add_attach")]
            public bool Enable_add_attach { get; set; }

            [DescriptionAttribute("vista/ap/2/inv_batch_entries/add_lineitem_attach")]
            public bool Enable_add_lineitem_attach { get; set; }
        }

        /// <summary>
        /// Of these three flags, only Enable_add's action is registered with a Handler_V2_Form
        /// type.
        /// </summary>
        public class unapproved_invoices
        {
            [DescriptionAttribute("vista/ap/2/unapproved_invoices/add")]
            public bool Enable_add { get; set; }

            [DescriptionAttribute("vista/ap/2/unapproved_invoices/replace")]
            public bool Enable_replace { get; set; }

            [DescriptionAttribute("vista/ap/2/unapproved_invoices/remove")]
            public bool Enable_remove { get; set; }
        }

        /// <summary>
        /// Holds six flags, the most of any section, including Enable_qry_open_invoices alongside
        /// the add, change and address flags.
        /// </summary>
        public class vendors
        {
            [DescriptionAttribute("vista/ap/2/vendors/add")]
            public bool Enable_add { get; set; }

            [DescriptionAttribute("vista/ap/2/vendors/add_address")]
            public bool Enable_add_address { get; set; }

            [DescriptionAttribute("vista/ap/2/vendors/change")]
            public bool Enable_change { get; set; }

            [DescriptionAttribute("vista/ap/2/vendors/change_address")]
            public bool Enable_change_address { get; set; }

            [DescriptionAttribute("vista/ap/2/vendors/remove_address")]
            public bool Enable_remove_address { get; set; }

            [DescriptionAttribute("vista/ap/2/vendors/qry_open_invoices")]
            public bool Enable_qry_open_invoices { get; set; }
        }

        /// <summary>
        /// Matches the three vendor_compliances registrations one to one.
        /// </summary>
        public class vendor_compliances
        {
            [DescriptionAttribute("vista/ap/2/vendor_compliances/add")]
            public bool Enable_add { get; set; }

            [DescriptionAttribute("vista/ap/2/vendor_compliances/change")]
            public bool Enable_change { get; set; }

            [DescriptionAttribute("vista/ap/2/vendor_compliances/remove")]
            public bool Enable_remove { get; set; }
        }

        /// <summary>
        /// Holds one flag. The refresh_cache flag of the same name in payment_histories is
        /// separate.
        /// </summary>
        public class invoices
        {
            [DescriptionAttribute("vista/ap/2/invoices/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }
        }
        /// <summary>
        /// The release flag is named Enable_ReleaseInvoice, while the hold flag uses the snake_case
        /// Enable_hold_invoice.
        /// </summary>
        public class invoice_holds
        {
            //Revision 08/10/2020: Support hold and release invoice process for AP Invoices
            [DescriptionAttribute("vista/ap/2/invoice_holds/release_invoice")]
            public bool Enable_ReleaseInvoice { get; set; }

            [DescriptionAttribute("vista/ap/2/invoice_holds/hold_invoice")]
            public bool Enable_hold_invoice { get; set; }
        }

        /// <summary>
        /// The root of the flag tree read through ActionProcessorConfig.ApiConfig. Each property is
        /// one section and carries a Title. A property left unset is null, which makes every flag
        /// under it read as false.
        /// </summary>
        public class Api
        {
            [TitleAttribute("Invoice Batches")]
            public inv_batches inv_batches { get; set; }

            [TitleAttribute("Invoice Batch Entries")]
            public inv_batch_entries inv_batch_entries { get; set; }

            [TitleAttribute("UnApproved Invoices Entry")]
            public unapproved_invoices unapproved_invoices { get; set; }

            [TitleAttribute("Vendors")]
            public vendors vendors { get; set; }

            [TitleAttribute("Vendor Compliances")]
            public vendor_compliances vendor_compliances { get; set; }

            [TitleAttribute("Payment Histories")]
            public payment_histories payment_histories { get; set; }

            [TitleAttribute("Payment Batches")]
            public pay_batches pay_batches { get; set; }

            [TitleAttribute("Release Retainage Batch")]
            public rel_retainage_batch rel_retainage_batch { get; set; }

            [TitleAttribute("Release Retainage Batch Entry")]
            public rel_ret_bat_entries rel_ret_bat_entries { get; set; }

            [TitleAttribute("Invoices")]
            public invoices invoices { get; set; }

            /// <summary>
            /// This is the last section property. Its object is created in the
            /// ActionProcessorConfig constructor together with the other ten.
            /// </summary>
            [TitleAttribute("Invoice Holds")]
            public invoice_holds invoice_holds { get; set; }
        }
    }
}
