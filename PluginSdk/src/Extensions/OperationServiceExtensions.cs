/*
 * Wraps the IOperationService notification, error and warning messages so that callers pass only
 * text. Each wrapper fills in the fixed title "Plugin V7" and uses a five-second timeout when none
 * is given.
 */
using System;
using Resto.Front.Api;

namespace Plugin.Sdk.Extensions 
{
    public static class OperationServiceExtensions
    {
        public static void AddNotificationMessage(
            this IOperationService operationService,
            string message,
            TimeSpan? timeout = null)
        {
            // An explicit timeout, including TimeSpan.Zero, passes through unchanged; only null
            // becomes five seconds.
            operationService.AddNotificationMessage(
                message,
                "Plugin V7",
                timeout ?? TimeSpan.FromSeconds(5));
        }

        public static void AddErrorMessage(
            this IOperationService operationService,
            string message,
            TimeSpan? timeout = null)
        {
            operationService.AddErrorMessage(
                message,
                "Plugin V7",
                timeout ?? TimeSpan.FromSeconds(5));
        }

        public static void AddWarningMessage(
            this IOperationService operationService,
            string message,
            TimeSpan? timeout = null)
        {
            operationService.AddWarningMessage(
                message,
                "Plugin V7",
                timeout ?? TimeSpan.FromSeconds(5));
        }
    }
}
