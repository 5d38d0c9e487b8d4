/*
 * Declares a single entry point for reporting an exception as an error.
 */
using System;
using Core.Services;

namespace Core
{
    public interface ILoggingService
    {
        void Error(Exception ex);
    }
}
