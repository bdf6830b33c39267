/*
 * Runs a minimal web app that signs in each request through HeaderHandler, registered by the
 * NetMicro setup. It maps one endpoint that needs a signed-in user and one behind a policy built
 * on the anonymous requirement.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;
using NetMicro.Core.Authentication;
using NetMicro.Core.Authorization;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddNetMicroCustemAuthentication<HeaderHandler>();
builder.Services.AddAuthorization(o => o.AddPolicy("anonymous", p => p.AddRequirements(new AnonymousAuthorizationRequirement())));
var app = builder.Build();
app.UseAuthentication();
app.UseAuthorization();
// The default policy needs an authenticated user. A request without X-User gets no result, is
// challenged, and the base handler answers with 401.
app.MapGet("/me", (ClaimsPrincipal user) => user.Identity.Name).RequireAuthorization();
app.MapGet("/open", () => "open to all").RequireAuthorization("anonymous");
app.Run();

// Signs in the user named in the X-User header; without it, no result.
class HeaderHandler(IOptionsMonitor<NetMicroAuthenticationOptions> options, ILoggerFactory logger, UrlEncoder encoder)
    : AuthenticationHandler<NetMicroAuthenticationOptions>(options, logger, encoder)
{
    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        string name = Request.Headers["X-User"];
        if (string.IsNullOrEmpty(name)) return Task.FromResult(AuthenticateResult.NoResult());
        // The identity's authentication type is what makes IsAuthenticated true; without one,
        // RequireAuthorization would reject the user.
        var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, name) }, Scheme.Name);
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(new ClaimsPrincipal(identity), Scheme.Name)));
    }
}
