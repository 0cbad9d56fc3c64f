// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Http;
using Solo.Admin.SDK.Definitions;

namespace Solo.Admin.SDK.Records;

/// <summary>
/// The manifest action that a request to its transport path runs.
/// </summary>
public sealed record ResolvedAction(ActionDefinition Action);

/// <summary>
/// The incoming admin request and its JSON body, null when it has none.
/// </summary>
public sealed record OperationRequest(HttpContext HttpContext, JsonElement? Body);

/// <summary>
/// The answer of a file action: where the admin screen downloads the file.
/// </summary>
public sealed record FileDownloadUrl
{
    [JsonPropertyName("url")]
    public required string Url { get; init; }
}
