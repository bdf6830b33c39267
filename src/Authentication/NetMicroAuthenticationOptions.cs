/*
 * Holds the options for the custom scheme, adding only the constant scheme name.
 */
using System.Security.Claims;
using Microsoft.Net.Http.Headers;
using Microsoft.AspNetCore.Authentication;

namespace NetMicro.Core.Authentication
{
    public class NetMicroAuthenticationOptions : AuthenticationSchemeOptions
    {
        public const string Scheme = "NetMicro";
    }
}
