/*
 * Wraps Dapper's Execute and Query calls in a Polly retry policy so that transient database
 * failures are retried. A new policy is built on every call. It retries SqlExceptions and inner
 * Win32Exceptions that SqlServerTransientExceptionDetector judges transient, plus any
 * TimeoutException. It waits 1, 2 and then 3 seconds, logs a warning before each wait, and
 * rethrows once the third retry fails.
 */
using Polly;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using System;
using Newtonsoft.Json.Linq;
using Dapper;
using GnetLogger;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista
{
    public static class DapperExtensions
    {
        private static readonly IEnumerable<TimeSpan> RetryTimes = new[]
        {
            TimeSpan.FromSeconds(1),
            TimeSpan.FromSeconds(2),
            TimeSpan.FromSeconds(3)
        };

        private static Polly.Retry.RetryPolicy RetryPolicy(ILogger logger)
        {
            return Polly.Policy.Handle<SqlException>(SqlServerTransientExceptionDetector.ShouldRetryOn)
                .Or<TimeoutException>()
                .OrInner<Win32Exception>(SqlServerTransientExceptionDetector.ShouldRetryOn)
                .WaitAndRetry(RetryTimes,
                    (exception, timeSpan, retryCount, context) =>
                    {
                        logger.Warn(
                            $"WARNING: Error talking to Vista database, will retry after {timeSpan}. Retry attempt {retryCount}",
                            exception);
                    });
        }

        public static int ExecuteWithRetry(this IDbConnection cnn, string sql, ILogger logger, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            return RetryPolicy(logger).Execute(() => cnn.Execute(sql, param, transaction, commandTimeout, commandType));
        }

        public static IEnumerable<T> QueryWithRetry<T>(this IDbConnection cnn, string sql, ILogger logger, object param = null, IDbTransaction transaction = null, bool buffered = true, int? commandTimeout = null, CommandType? commandType = null)
        {
            // With buffered true, the default, rows are read inside the retried call, so a failure
            // while reading is retried too. With buffered false, reading happens after Execute
            // returns, outside the policy.
            return RetryPolicy(logger).Execute(() => cnn.Query<T>(sql, param, transaction, buffered, commandTimeout, commandType));
        }
    }
}
