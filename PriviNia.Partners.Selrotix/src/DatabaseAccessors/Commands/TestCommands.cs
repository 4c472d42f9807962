/*
 * Defines a request with one string property and a handler class marked with the SystemCommand
 * attribute under the name "Test Command". Validation returns an empty error list for any request.
 * Execution reads the request through the context handed to the base class and returns a succeeded
 * result that echoes the string.
 */
using PriviNia.Core.Commands;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands
{
    public class TestCommandRequest
    {
        public string MrBucket { get; set; }
    }

    [SystemCommand("Test Command")]
    public class TestCommand : SystemCommandRequestHandler<TestCommandRequest, ConnectionAndStandardConfigs>
    {
        public TestCommand(ISystemCommandContext<TestCommandRequest, ConnectionAndStandardConfigs> context) : base(context)
        {
        }

        public override async Task<SystemCommandResult> ExecuteAsync(CancellationToken cancellationToken)
        {
            // Concatenating a null MrBucket adds nothing, so a request without the value still
            // gets the fixed message and a succeeded result.
            return new SystemCommandResult(SystemCommandRequestResultType.Succeeded, "Mr. Bucket is Board James: " + Context.Request.MrBucket);
        }

        public override Task<IEnumerable<ErrorDescription>> ValidateAsync(CancellationToken cancellationToken)
        {
            return Task.FromResult(Enumerable.Empty<ErrorDescription>());
        }
    }
}
