/*
 * Checks the NetMicro registration against a bare service provider. A request is expected to be
 * authenticated and challenged through the registered handler without naming a scheme, and
 * configured options should reach the scheme named NetMicro. The anonymous requirement should
 * admit an empty principal, yet not override other requirements in the same policy.
 */
using System;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using NetMicro.Core.Authentication;
using NetMicro.Core.Authorization;
using Xunit;

public class NetMicroTests
{
    class TestHandler(IOptionsMonitor<NetMicroAuthenticationOptions> options, ILoggerFactory logger, UrlEncoder encoder)
        : AuthenticationHandler<NetMicroAuthenticationOptions>(options, logger, encoder)
    {
        /// <summary>
        /// Always succeeds as ann, so the name read back shows that authentication ran through this
        /// handler.
        /// </summary>
        protected override Task<AuthenticateResult> HandleAuthenticateAsync() =>
            Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(
                new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "ann") }, "test")), Scheme.Name)));
    }

    /// <summary>
    /// AddLogging is needed because the handler's constructor asks for an ILoggerFactory.
    /// </summary>
    static IServiceProvider Services(Action<NetMicroAuthenticationOptions> options = null) =>
        new ServiceCollection().AddLogging().AddNetMicroCustemAuthentication<TestHandler>(options).BuildServiceProvider();

    [Fact]
    public async Task RequestIsAuthenticatedAndChallengedByTheHandler()
    {
        // Else a lone scheme becomes the default by itself and hides a missing default.
        AppContext.SetSwitch("Microsoft.AspNetCore.Authentication.SuppressAutoDefaultScheme", true);
        var context = new DefaultHttpContext { RequestServices = Services() };
        Assert.Equal("ann", (await context.AuthenticateAsync()).Principal.Identity.Name);
        // With the auto default suppressed, this call finds a scheme only if the registration set
        // a default challenge scheme; the base handler's challenge then sets 401.
        await context.ChallengeAsync();
        Assert.Equal(401, context.Response.StatusCode);
    }

    [Fact]
    public void OptionsReachTheNetMicroScheme()
    {
        var monitor = Services(o => o.ClaimsIssuer = "issuer").GetRequiredService<IOptionsMonitor<NetMicroAuthenticationOptions>>();
        Assert.Equal("issuer", monitor.Get("NetMicro").ClaimsIssuer);
    }

    [Fact]
    public async Task AnonymousRequirementPassesAnyUserButNotOtherRequirements()
    {
        var authorization = new ServiceCollection().AddLogging().AddAuthorization()
            .BuildServiceProvider().GetRequiredService<IAuthorizationService>();
        // A ClaimsPrincipal with no identities is unauthenticated, so the second check fails on
        // RequireAuthenticatedUser even though the anonymous requirement alone passes.
        var user = new ClaimsPrincipal();
        var policy = new AuthorizationPolicyBuilder().AddRequirements(new AnonymousAuthorizationRequirement());
        Assert.True((await authorization.AuthorizeAsync(user, null, policy.Build())).Succeeded);
        Assert.False((await authorization.AuthorizeAsync(user, null, policy.RequireAuthenticatedUser().Build())).Succeeded);
    }
}
