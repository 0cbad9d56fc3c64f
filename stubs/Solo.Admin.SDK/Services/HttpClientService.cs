// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
namespace Solo.Admin.SDK.Services;

/// <summary>
/// The backend client: paths are relative to the configured BaseUrl.
/// </summary>
public sealed class HttpClientService(HttpClient httpClient, IAdminServiceConfiguration configuration)
{
    /// <summary>
    /// GETs the path and gives the body; a status that is not a success throws
    /// HttpRequestException carrying that status.
    /// </summary>
    public async Task<string> SafeGetStringAsync(string path, CancellationToken cancellationToken = default)
    {
        using var response = await httpClient.GetAsync(new Uri(new Uri(configuration.BaseUrl), path), cancellationToken);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync(cancellationToken);
    }
}
