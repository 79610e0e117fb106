/*
 * Resolves T from MauiProgram.Current.Services and throws InvalidOperationException when nothing
 * is registered for T, so callers never receive null.
 */
using Microsoft.Extensions.DependencyInjection;

namespace DrareNia.Helpers
{
    public static class ServiceProviderHelper
    {
        public static T GetService<T>()
        {
            var service = MauiProgram.Current.Services.GetService<T>();
            if (service == null)
            {
                throw new InvalidOperationException($"Service of type {typeof(T)} is not registered.");
            }
            return service;
        }
    }
}
