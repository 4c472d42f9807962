/*
 * Abstract base for asynchronous validators that return a list of failures. Its internal
 * constructor keeps subclasses inside this assembly and its friend assemblies.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PriviNia.Core.Rules
{
    public abstract class Validator<T> where T : class
    {
        public abstract Task<IEnumerable<ValidationFailure>> ValidateAsync(T obj);

        public IValidationContext ValidationContext { get; }

        internal Validator(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }
    }
}
