/*
 * Abstract validator base that stores a service-database context next to the inherited validation
 * context. Derived classes implement ValidateAsync.
 */
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Core.Rules
{
    public abstract class SdbToDownloadValidator<T> : Validator<T> where T : class, IServiceDatabaseObject
    {
        public SdbContextBase SdbContext { get; }

        public SdbToDownloadValidator(IValidationContext validationContext, SdbContextBase sdbContext) : base(validationContext)
        {
            SdbContext = sdbContext;
        }
    }
}
