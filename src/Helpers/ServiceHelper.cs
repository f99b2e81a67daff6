/*
 * Exposes the running MAUI app's dependency-injection container, so code outside constructor
 * injection can resolve services once the application and its handler exist.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace HRMSMobAapp.Helpers
{
    public static class ServiceHelper
    {
        public static T GetService<T>()
            => Current.GetService<T>();

        public static IServiceProvider Current
        {
            get => Microsoft.Maui.Controls.Application.Current.Handler.MauiContext.Services;
        }
    }
}
