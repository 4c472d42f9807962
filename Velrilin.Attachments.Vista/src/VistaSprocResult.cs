/*
 * Carries a stored procedure's return code, message and typed result, and lets the result be read
 * only after a successful call.
 */
using System;

namespace Velrilin.Attachments.Vista
{
    class VistaSprocResult<T>
    {
        private readonly T _result;

        /// <summary>
        /// Only 0 counts as success. With the codes listed in the summary below, both a warning (1)
        /// and an error (-1) leave Successful false, so reading Result throws in either case.
        /// </summary>
        public bool Successful => ReturnCode == 0;

        public int ReturnCode { get; }

        public string Message { get; }

        public T Result
        {
            get
            {
                if (!Successful)
                {
                    throw new InvalidOperationException("Can't get the final result of an unsuccessful call to ");
                }
                return _result;
            }
        }

        /// <summary>
        /// sprocs return one of three values: -1 = error, 0 = successful, 1 = warning.
        /// </summary>
        internal VistaSprocResult(int returnCode, string message, T result)
        {
            ReturnCode = returnCode;
            Message = message;
            _result = result;
        }
    }
}
