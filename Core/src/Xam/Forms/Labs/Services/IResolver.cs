/*
 * Declares resolving one instance or all instances, either generically or by Type.
 */
using System;
using System.Collections.Generic;

namespace Xam.Forms.Labs.Services
{
    public interface IResolver
    {
        T Resolve<T>() where T : class;

        object Resolve(Type type);
    
        IEnumerable<T> ResolveAll<T>() where T : class;

        IEnumerable<object> ResolveAll(Type type);
    }
}
