// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
using System.Text.Json;
using Solo.Admin.SDK.OperationResults;
using Solo.Admin.SDK.Records;
using Solo.Admin.SDK.Services;
using Solo.Admin.SDK.Validation;

namespace Solo.Admin.SDK;

/// <summary>
/// Fills the execution path's {placeholders} from the posted JSON fields of the same name,
/// URL-escaped, and sends the GET to the backend through the token-carrying client. An absent or
/// blank field gives 400; a backend failure gives its status, or 502 when there is none.
/// </summary>
public sealed class ManifestActionExecutor(HttpClientService client) : IManifestActionExecutor
{
    public async ValueTask<AdminOperationResult> ExecuteAsync(ResolvedAction action, OperationRequest request,
        CancellationToken cancellationToken)
    {
        var execution = action.Action.Execution;
        if (execution is null)
        {
            return AdminOperationResult.Json($"Action '{action.Action.Id}' declares no execution.", 404);
        }

        string? missing = null;
        var path = ManifestValidator.Placeholder().Replace(execution.Path, match =>
        {
            var name = match.Groups[1].Value;
            var value = request.Body is { ValueKind: JsonValueKind.Object } body && body.TryGetProperty(name, out var field)
                ? field.ValueKind switch
                {
                    JsonValueKind.String => field.GetString(),
                    JsonValueKind.Null => null,
                    _ => field.GetRawText()
                }
                : null;
            if (string.IsNullOrWhiteSpace(value))
            {
                missing ??= name;
            }

            return Uri.EscapeDataString(value ?? "");
        });
        if (missing is not null)
        {
            return AdminOperationResult.Json($"Field '{missing}' is required.", 400);
        }

        try
        {
            var answer = await client.SafeGetStringAsync(path, cancellationToken);
            return answer.Length == 0
                ? AdminOperationResult.NoContent()
                : AdminOperationResult.Json(JsonSerializer.Deserialize<JsonElement>(answer));
        }
        catch (HttpRequestException ex)
        {
            return AdminOperationResult.Json(ex.Message, (int?)ex.StatusCode ?? 502);
        }
    }
}
