/*
 * Tests the notifier tool. It checks that the Notification Synchronizer runner resolves from a
 * minimal job container and reads its configuration. It checks how notifications are rolled into
 * an email template, the messages config validation returns, and that SendMessage refuses bad
 * arguments before sending. The shared Template holds the ${Message} token that valid
 * configurations need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Tools.Notifier;
using PriviNia.Tools.Notifier.ConfigModels;
using Xunit;

namespace PriviNia.Tests.NotifierJob
{
    public class NotificationSynchronizerTests
    {
        /// <summary>
        /// Holds the ${Message} token between a header and a footer. It contains no quotes, so it
        /// can be pasted into the JSON configuration below.
        /// </summary>
        private const string Template = "<h1>Velrilin</h1>${Message}<footer/>";

        /// <summary>
        /// The job as the Connector Service joins it: found by its name among the assembly's
        /// [ServiceRunner] types, resolved from a job container holding the job id and the service
        /// configuration, then run. SendGrid and the conformed SQL Server database are not here, so
        /// the run ends where it opens the database, after the config and organization are read.
        /// </summary>
        [Fact]
        public async Task QueuedJobResolvesFromTheJobContainerAndRunsUpToTheDatabase()
        {
            // Single() fails the test if no type, or more than one, carries this service name.
            var runnerType = typeof(NotificationEmailRunner).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == "Notification Synchronizer");
            var jobId = Guid.NewGuid();
            // Organization_Id 7 and the JSON configuration are all the runner reads before it
            // reaches the database.
            var serviceConfiguration = new ServiceConfigurationBase
            {
                Organization_Id = 7,
                Configuration = "{\"EmailAddresses\":[\"ops@customer.example\"],\"EmailTemplate\":\"" + Template + "\"}"
            };
            var builder = new ContainerBuilder();
            // Only the job id and the service configuration are registered, so the runner's
            // constructor must need nothing else.
            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.Register(c => jobId).As<Guid>();
            builder.RegisterInstance(serviceConfiguration).As<ServiceConfigurationBase>();

            var runner = Assert.IsType<NotificationEmailRunner>(builder.Build().Resolve<IServiceRunner>());

            Assert.Equal(jobId, runner.JobId);
            Assert.Equal(7, runner.OrganizationId);
            Assert.Equal(new[] { "ops@customer.example" }, runner.Config.EmailAddresses);
            // An empty string from IsValid means the configuration passed.
            Assert.Equal("", runner.Config.IsValid());
            var error = await Assert.ThrowsAnyAsync<Exception>(runner.RunAsync);
            // ToString includes inner exceptions and stack traces, so the match finds Entity
            // Framework anywhere in the failure chain.
            Assert.Contains("System.Data.Entity", error.ToString());
        }

        [Fact]
        public void RollUpPutsEveryNonBlankMessageIntoTheTemplateAndMarksAllSent()
        {
            // The whitespace-only message is the one that must not reach the body.
            var notifications = new List<Notification>
            {
                new Notification { Message = "Invoice 12 failed" },
                new Notification { Message = "  " },
                new Notification { Message = "Vendor V9 missing" }
            };

            var body = NotificationHelper.RollUpNotifications(notifications, new NotificationSenderConfig { EmailTemplate = Template });

            // Worked example: each kept message becomes <p/><p/>, the message, <p/><p/> and a
            // newline. These are joined in place of ${Message}.
            Assert.Equal("<h1>Velrilin</h1><p/><p/>Invoice 12 failed<p/><p/>" + Environment.NewLine
                         + "<p/><p/>Vendor V9 missing<p/><p/>" + Environment.NewLine + "<footer/>", body);
            // DateSent is set on all three, including the blank one that was left out of the body.
            Assert.All(notifications, n => Assert.NotNull(n.DateSent));
            // An empty list is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => NotificationHelper.RollUpNotifications(new List<Notification>(), new NotificationSenderConfig()));
        }

        [Theory]
        [InlineData(null, Template, " No email addresses specified. ")]
        [InlineData(" ", null, " No email addresses specified.  Missing Email Template. ")]
        [InlineData("a@b.example", "Hello", " Email Template does not contain '${Message}' token. ")]
        [InlineData("a@b.example", Template, "")]
        public void ConfigValidationNamesEachMissingPart(string address, string template, string expected)
        {
            var config = new NotificationSenderConfig
            {
                EmailAddresses = address == null ? null : new List<string> { address },
                EmailTemplate = template
            };

            Assert.Equal(expected, config.IsValid());
        }

        [Theory]
        [InlineData(false, "<p>hi</p>", "emailAddresses")]
        [InlineData(true, " ", "message")]
        public async Task SendMessageRefusesAMailWithoutRecipientsOrBodyBeforeSending(bool withAddress, string message, string parameter)
        {
            // The helper has an empty configuration: both cases must throw before any send, with
            // ParamName naming the bad argument.
            var helper = new NotificationHelper(new NotificationSenderConfig());
            var addresses = withAddress ? new List<string> { "ops@customer.example" } : new List<string>();

            var error = await Assert.ThrowsAsync<ArgumentException>(() => helper.SendMessage(addresses, message));

            Assert.Equal(parameter, error.ParamName);
        }
    }
}
