// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
using Microsoft.AspNetCore.Http;

namespace Solo.Admin.SDK.Services;

/// <summary>
/// The user and profile that the incoming admin request acts for, to be forwarded to the backend.
/// </summary>
public sealed record OutboundAdminRequestContext(string? ImpersonateId, string? ProfileId);

public interface IOutboundAdminRequestContextAccessor
{
    OutboundAdminRequestContext GetCurrent();
}

/// <summary>
/// Reads the X-ImpersonateId and X-ProfileId headers of the current request.
/// </summary>
internal sealed class OutboundAdminRequestContextAccessor(IHttpContextAccessor httpContextAccessor)
    : IOutboundAdminRequestContextAccessor
{
    public OutboundAdminRequestContext GetCurrent()
    {
        var headers = httpContextAccessor.HttpContext?.Request.Headers;
        return new OutboundAdminRequestContext(headers?["X-ImpersonateId"].ToString(), headers?["X-ProfileId"].ToString());
    }
}
