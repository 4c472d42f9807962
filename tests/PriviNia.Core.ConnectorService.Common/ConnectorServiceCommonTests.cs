/*
 * Tests the connector service common library. One test runs an IPC flag exchange between IpcServer
 * and IpcClient inside a separate AppDomain. Others cover the version comparison in
 * ServiceUpdater, the merging of embedded credentials into configured logins, and the Base64 JSON
 * argument that carries RunServiceParameters. CredentialManagement keeps static state, so the test
 * that sets it resets it in a finally block.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ConnectorService.Common;
using PriviNia.Core.Plugins.Configuration;
using Xunit;

namespace PriviNia.Tests.ConnectorServiceCommon
{
    /// <summary>
    /// Runs the IPC exchange in an AppDomain of its own: remoting channels are registered once per
    /// AppDomain, and the service and its Monitor each make one server or client.
    /// </summary>
    public class IpcProbe : MarshalByRefObject
    {
        /// <summary>
        /// The order matters: the client reads the flag before and after the server sets it, then
        /// sets the updating flag for the server to read, which gives false, true, true.
        /// </summary>
        public bool[] Exchange()
        {
            var server = new IpcServer();
            var client = new IpcClient();

            var seenRunningBefore = client.IsRunningServices();
            server.SetIsRunningServices(true);
            var seenRunning = client.IsRunningServices();
            client.SetIsUpdating(true);

            return new[] { seenRunningBefore, seenRunning, server.IsUpdating() };
        }
    }

    public class ConnectorServiceCommonTests
    {
        /// <summary>
        /// This subclass only exposes the protected static RoughlyEquals; its private constructor
        /// passes nulls and 0 and is not called here.
        /// </summary>
        private class Updater : ServiceUpdater
        {
            private Updater() : base(null, 0, null, null)
            {
            }

            public static bool AreRoughlyEqual(string a, string b) => RoughlyEquals(new Version(a), new Version(b));
        }

        [Fact]
        public void IpcClientReadsAndSetsTheServersFlags()
        {
            // Passing the current SetupInformation lets the new domain load the test assemblies
            // from the same base folder.
            var domain = AppDomain.CreateDomain("ipc", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // IpcProbe derives from MarshalByRefObject, so Exchange runs inside the new domain
                // and is called through a proxy.
                var probe = (IpcProbe)domain.CreateInstanceAndUnwrap(typeof(IpcProbe).Assembly.FullName, typeof(IpcProbe).FullName);

                Assert.Equal(new[] { false, true, true }, probe.Exchange());
            }
            finally
            {
                // The domain is unloaded even when an assertion fails.
                AppDomain.Unload(domain);
            }
        }

        [Theory]
        [InlineData("1.2.3.4", "1.2.3.4", true)]
        [InlineData("2.2.3.4", "1.2.3.4", false)]
        [InlineData("1.3.3.4", "1.2.3.4", false)]
        [InlineData("1.2", "1.2.0", true)]
        [InlineData("1.2.3", "1.2.4", false)]
        [InlineData("1.2.3", "1.2.3.0", true)]
        [InlineData("1.2.3.4", "1.2.3.5", false)]
        public void VersionsDifferingOnlyInZeroOrMissingBuildAndRevisionAreTheSame(string a, string b, bool same)
        {
            Assert.Equal(same, Updater.AreRoughlyEqual(a, b));
        }

        [Theory]
        [InlineData(null, "secret", "other", 1)]
        [InlineData("embedded", "secret", "embedded", 1)]
        [InlineData("embedded", "secret", "other", 2)]
        public void EmbeddedCredentialsAreAddedOnlyWhenCompleteAndNew(string username, string password, string configuredUsername, int count)
        {
            // There is one configured login, under the given username.
            var logins = new[] { new LoginConfig { Username = configuredUsername } };
            CredentialManagement.Username = username;
            CredentialManagement.Password = password;
            CredentialManagement.OrganizationName = "Acme";
            try
            {
                // The rows expect that a null username adds nothing, a username already configured
                // adds nothing, and a new complete pair is appended as the second entry.
                var result = CredentialManagement.AddEmbeddedCredentials(logins, "http://127.0.0.1:9/");

                Assert.Equal(count, result.Length);
                // The configured login stays first, as the same instance.
                Assert.Same(logins[0], result[0]);
                if (count == 2)
                    Assert.Equal(("EmbeddedCredentials", "embedded", "secret", "Acme", "http://127.0.0.1:9/"),
                        (result[1].Name, result[1].Username, result[1].Password, result[1].OrganizationName, result[1].RootUrl));
            }
            finally
            {
                // The static fields are shared across tests, so they are cleared even on failure.
                CredentialManagement.Username = CredentialManagement.Password = CredentialManagement.OrganizationName = null;
            }
        }

        /// <summary>The argument that carries an isolated run's parameters to the child process.</summary>
        [Fact]
        public void RunServiceArgumentCarriesTheParametersWhole()
        {
            var parameters = new RunServiceParameters
            {
                OrganizationName = "Bäcker & Söhne",
                JobId = Guid.NewGuid(),
                Credentials = new ApiCredentialsConfig { Username = "u", Password = "pässwörd€", RootUrl = "http://127.0.0.1:9/" }
            };

            var argument = JsonConvert.SerializeObject(parameters).Base64Encode();
            var read = JsonConvert.DeserializeObject<RunServiceParameters>(argument.Base64Decode());

            // The argument holds only Base64 characters, so it contains no spaces or quotes.
            Assert.True(argument.All(c => char.IsLetterOrDigit(c) || c == '+' || c == '/' || c == '='));
            // TimeoutInMinutes is never set, yet it reads back as 360.0.
            Assert.Equal((parameters.OrganizationName, parameters.JobId, "pässwörd€", 360.0),
                (read.OrganizationName, read.JobId, read.Credentials.Password, read.TimeoutInMinutes));
        }
    }
}
