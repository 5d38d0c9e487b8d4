/*
 * Declares initialization with an untyped context, typed key-value setters, user name, email and
 * identifier setters, and logging of messages and exceptions.
 */
using System;

namespace Core.Services
{
    public interface IFabricService
    {
        /// <summary>
        /// Takes a plain Object, so the context's real type is left to each implementation.
        /// </summary>
        void Init(Object context);
        void SetBool(string p0, Boolean p1);
        void SetInt(string p0, int p1);
        void SetFloat(string p0, float p1);
        void SetDouble(string p0, double p1);
        void SetLong(string p0, long p1);
        void SetString(string p0, string p1);
        void SetUserName(string p0);
        void SetUserEmail(string p0);
        void SetUserIdentifier(string p0);

        void Log(string mes);

        void LogException(Exception ex);
        
    }
}
