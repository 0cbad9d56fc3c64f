/*
 * Fetches document details JSON by building the downstream details route and reading it through
 * the shared HttpClientService.
 */
using Demands.Admin.Internal;
using Solo.Admin.SDK.Services;

namespace Demands.Admin.Http;

internal sealed class HttpDocumentsClient(HttpClientService httpClient) : IDocumentsClient
{
    public async Task<string> GetDetailsJson(Guid id, CancellationToken ct = default)
    {
        var path = DocumentsRoutes.GetDetails(id);
        return await httpClient.SafeGetStringAsync(path, ct);
    }
}
