/*
 * Declares a dependency container that registers by instance, type pair, single-instance type
 * pair, Type objects or factory function; each registration returns the container for chaining,
 * and GetResolver hands out the resolver.
 */
using System;

namespace Xam.Forms.Labs.Services
{
    public interface IDependencyContainer
    {
        IResolver GetResolver();

        IDependencyContainer Register<T>(T instance) where T : class;

        IDependencyContainer Register<T, TImpl>() where T : class where TImpl : class, T;

        IDependencyContainer RegisterSingle<T, TImpl>() where T : class where TImpl : class, T;

        IDependencyContainer Register<T>(Type type) where T : class;

        IDependencyContainer Register(Type type, Type impl);

        IDependencyContainer Register<T>(Func<IResolver, T> func) where T : class;
    }
}
