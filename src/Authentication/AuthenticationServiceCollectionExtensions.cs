/*
 * Registers a custom authentication scheme, named by the constant in
 * NetMicroAuthenticationOptions, that is handled by a caller-chosen handler type. The
 * service-collection method first makes that scheme the default for both authenticating and
 * challenging. It then calls the builder method, which registers the handler with the given
 * options callback. The caller picks the handler type, and any class derived from
 * AuthenticationHandler of these options fits.
 */
using System;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.DependencyInjection;

namespace NetMicro.Core.Authentication
{
    public static class AuthenticationServiceCollectionExtensions
    {
        /// <summary>
        /// 添加NetMicro身份认证
        /// </summary>
        public static AuthenticationBuilder AddNetMicroAuthentication<TNetMicroAuthenticationHandler>(
            this AuthenticationBuilder authenticationBuilder
            , Action<NetMicroAuthenticationOptions> options)
            where TNetMicroAuthenticationHandler : AuthenticationHandler<NetMicroAuthenticationOptions>
        {
            // The scheme name comes from the options class so that registration and the defaults
            // below always refer to the same scheme.
            return authenticationBuilder
                .AddScheme<NetMicroAuthenticationOptions, TNetMicroAuthenticationHandler>(
                    NetMicroAuthenticationOptions.Scheme, options);
        }

        /// <summary>
        /// 添加NetMicro自身认证和授权实现
        /// </summary>
        public static IServiceCollection AddNetMicroCustemAuthentication<TNetMicroAuthenticationHandler>(
            this IServiceCollection services
            , Action<NetMicroAuthenticationOptions> options = null)
            where TNetMicroAuthenticationHandler : AuthenticationHandler<NetMicroAuthenticationOptions>
        {
            //添加NetMicro认证
            services.AddAuthentication(c =>
            {
                // Without these defaults, authentication and challenges that name no scheme would
                // not reach this handler.
                c.DefaultAuthenticateScheme = NetMicroAuthenticationOptions.Scheme;
                c.DefaultChallengeScheme = NetMicroAuthenticationOptions.Scheme;
            }).AddNetMicroAuthentication<TNetMicroAuthenticationHandler>(options);

            // Returns the same collection so that registration calls can be chained.
            return services;
        }
    }
}
