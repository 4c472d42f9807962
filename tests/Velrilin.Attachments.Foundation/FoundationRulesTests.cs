using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using ChangeAndDeletionTooling;
using GnetLogger;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Foundation;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1._Models;
using Velrilin.Attachments.Foundation.SystemInterface.po.v1.pending_pos;
using Velrilin.Core.InterfaceSystem;
using Xunit;
using gl = Velrilin.Attachments.Foundation.SystemInterface.gl.v1;
using jc = Velrilin.Attachments.Foundation.SystemInterface.jc.v1;
using po = Velrilin.Attachments.Foundation.SystemInterface.po.v1;
using ap = Velrilin.Attachments.Foundation.SystemInterface.ap.v1;

namespace PriviNia.Tests.FoundationAttachments
{
    public class FoundationRulesTests
    {
        /// <summary>
        /// Reads a private field. For an instance field it constructs the owner with two null
        /// arguments, so the owner needs a two-parameter constructor.
        /// </summary>
        private static string Text(Type owner, string field)
        {
            var info = owner.GetField(field, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            return (string)info.GetValue(info.IsStatic ? null : Activator.CreateInstance(owner, new object[] { null, null }));
        }

        private static void AssertNamesMapOnto(Type model, IEnumerable<string> names)
        {
            // Names match case-insensitively.
            var properties = new HashSet<string>(model.GetProperties().Select(p => p.Name), StringComparer.OrdinalIgnoreCase);
            Assert.All(names, n => Assert.True(properties.Contains(n), $"{model.Name} has no {n}"));
        }

        [Fact]
        public void Every_selected_column_and_every_insert_parameter_has_a_model_property_of_that_name()
        {
            var readers = new Dictionary<Type, Type>
            {
                [typeof(gl.accounts.AccountDataReader)] = typeof(gl._Models.Account),
                [typeof(ap.vendors.VendorDataReader)] = typeof(ap.Models.Vendor),
                [typeof(po.po_headers.PoHeadersDataReader)] = typeof(PoHeader),
                [typeof(po.po_items.PoItemsDataReader)] = typeof(PoItem),
                [typeof(jc.cost_classes.CostClassDataReader)] = typeof(jc.Models.CostClass),
                [typeof(jc.cost_codes.CostCodesDataReader)] = typeof(jc._Models.CostCode),
                [typeof(jc.jobs.JobsDataReader)] = typeof(jc._Models.Job),
                [typeof(jc.phases.PhasesDataReader)] = typeof(jc._Models.Phase),
            };
            foreach (var reader in readers)
            {
                // Only the text before the first "FROM" is searched for bracketed column names.
                // Requiring more than five guards against a pattern that silently matches nothing.
                var columns = Regex.Matches(Text(reader.Key, "QUERY").Split(new[] { "FROM" }, StringSplitOptions.None)[0], @"\[(\w+)\]").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                Assert.True(columns.Count > 5, reader.Key.Name);
                AssertNamesMapOnto(reader.Value, columns);
            }

            // Every @name parameter in the handler's SQL texts must exist on the input model it is
            // bound from.
            IEnumerable<string> Parameters(string field) => Regex.Matches(Text(typeof(PendingActionHandler), field), @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value);
            AssertNamesMapOnto(typeof(PendingPoInput), Parameters("INSERT_HEADER").Concat(Parameters("SELECT_HEADER")).Concat(Parameters("SELECT_ITEM_DETAIL")));
            AssertNamesMapOnto(typeof(ItemDetailInput), Parameters("INSERT_ITEM_DETAIL"));
        }

        [Fact]
        public async Task Change_detection_is_given_only_to_listed_services_and_keys_rows_by_row_unique_id()
        {
            // "ar" is not a listed service, so no change detector provider may be registered for
            // it.
            var unlisted = new FoundationJobContext
            {
                Service = new ServiceConfigurationBase { Organization = new Organization { Id = 1 }, Service = new Service { ServiceName = "foundation/ar/1 Cache Writer" } },
                System = new SystemConfiguration { Configuration = "{}" }
            };
            var builder = new ContainerBuilder();
            await new FoundationPartnerLibraryStartup().ConfigureServicesAsync(builder, new ServiceCollection(), unlisted);
            Assert.False(builder.Build().IsRegistered<IDataObjectChangeDetectorProvider>());

            using var job = await FoundationJob.BuildAsync("foundation/gl/1 Cache Writer", new { }, new FakeCloud());
            // The detector keeps its files in this job's folder, which the context deletes on
            // disposal.
            Environment.SetEnvironmentVariable("SqliteDbLocation", job.DbFolder);
            try
            {
                using (var detector = job.Container.Resolve<IDataObjectChangeDetectorProvider>().ProvideChangeDetector(gl.GlConstants.AccountDataObject))
                {
                    Assert.Equal("row_unique_id/7", detector.DetectChanges(new[] { new JObject { ["row_unique_id"] = 7 } }).Single().UniqueValue);
                    // ToList forces the lazy result, so the exception is thrown inside
                    // Assert.Throws.
                    var keyless = Assert.Throws<Exception>(() => detector.DetectChanges(new[] { new JObject { ["id"] = 7 } }).ToList());
                    Assert.Equal("Invalid Action result. row_unique_id not found", keyless.Message);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("SqliteDbLocation", null);
            }
        }

        [Fact]
        public async Task Pending_po_handler_reports_a_failed_insert_as_a_failed_outcome_and_reads_nothing_back()
        {
            // The failure is thrown from PerformActionsAsync, the call that runs the inserts.
            var db = new FakeFoundationDb { Failure = new InvalidOperationException("Violation of PRIMARY KEY constraint") };
            var action = new ActionInstance { InputJson = "{\"company_no\":1,\"po_no\":\"P1\",\"__itemDetails\":[]}" };

            var outcome = await new PendingActionHandler(db, new Logger(typeof(PendingActionHandler))).HandleQueuedActionAsync(action, CancellationToken.None);

            Assert.Equal(QueuedActionHandlerOutcomeType.Failed, outcome.Type);
            var error = (ActionErrorResponseV1)outcome.Data;
            Assert.Equal("Unexpected Error", error.Code);
            Assert.Equal(("Violation of PRIMARY KEY constraint", "exception"), (error.Errors.Single().Text, error.Errors.Single().Source.Single()));
            // No reads means the handler did not try to read the order back after the failed
            // insert.
            Assert.Empty(db.Reads);
        }
    }
}
