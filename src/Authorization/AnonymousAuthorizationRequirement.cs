/*
 * Acts as both the requirement and its own handler, and the check succeeds without looking at the
 * user at all.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;

namespace NetMicro.Core.Authorization
{
    /// <summary>
    ///     匿名授权
    /// </summary>
    public sealed class AnonymousAuthorizationRequirement : AuthorizationHandler<AnonymousAuthorizationRequirement>
        , IAuthorizationRequirement
    {
        /// <summary>
        /// Marks the requirement met on every call, whatever the user or claims, so no request
        /// fails on it.
        /// </summary>
        protected override Task HandleRequirementAsync(AuthorizationHandlerContext context,
            AnonymousAuthorizationRequirement requirement)
        {
            // 调用成功返回的方法：直接成功
            context.Succeed(requirement);
            return Task.CompletedTask;
        }

        public override string ToString()
        {
            return "AnonymousAuthorizationRequirement: Requires an anonymous user.";
        }
    }
}
