/*
 * Handles the Demands actions that have no execution path in the manifest. For download, it parses
 * id and hideText from the request body and answers with a JSON object holding a URL to the
 * documents controller. The three vacation actions map to downstream refresh paths and are sent
 * through the vacation refresh client resolved per request. Body lookups use shared helpers that
 * match property names ignoring case.
 */
using System.Text.Json;
using Demands.Admin.Http;
using Demands.Admin.Manifest;
using Microsoft.AspNetCore.Http;
using Solo.Admin.SDK;
using Solo.Admin.SDK.OperationResults;
using Solo.Admin.SDK.Records;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Demands.Admin.Operations;

public sealed class DemandsOperationHandler(ILogger<DemandsOperationHandler> logger,
        IManifestActionExecutor manifestActionExecutor) : ManifestOperationHandler(manifestActionExecutor)
{
    public override string ServiceId => DemandsManifest.ServiceId;

    /// <summary>
    /// Action ids are compared ordinally, so case matters, and any id not handled here yields null
    /// instead of a result.
    /// </summary>
    protected override ValueTask<AdminOperationResult>? ExecuteCustomAction(ResolvedAction action,
        OperationRequest request,
        CancellationToken cancellationToken)
    {
        if (string.Equals(action.Action.Id, DemandsManifest.DownloadDocumentActionId, StringComparison.Ordinal))
        {
            return ExecuteDownloadDocumentAsync(request);
        }

        var path = action.Action.Id switch
        {
            DemandsManifest.RefreshPlannedVacationsActionId => "/api/v2/admin/RefreshPlannedVacations",
            DemandsManifest.RefreshRemainingVacationsActionId => "/api/v2/admin/RefreshRemainingVacations",
            DemandsManifest.RefreshVacationPlanningRightsActionId => "/api/v2/admin/RefreshVacationPlanningRights",
            _ => null
        };

        // Resolving from the request's services gives the typed HttpClient configured with Solo's
        // base address and admin token.
        return path is null
            ? null
            : new ValueTask<AdminOperationResult>(request.HttpContext.RequestServices
                .GetRequiredService<HttpVacationRefreshClient>()
                .RefreshAsync(path, cancellationToken));
    }

    private ValueTask<AdminOperationResult> ExecuteDownloadDocumentAsync(OperationRequest request)
    {
        if (!TryGetRequiredGuid(request.Body, "id", out var documentId))
        {
            logger.LogWarning("Document download requested with missing or empty id");
            return BadRequest("Parameter 'id' is required and must be a valid non-empty GUID.");
        }

        // hideText is true only for a JSON true. A missing property, false, the string "true" or a
        // number all give false.
        var hideText = TryGetBoolean(request.Body, "hideText", out var parsedHideText) && parsedHideText;

        logger.LogInformation("Document download requested: DocumentId={DocumentId}, HideText={HideText}",
            documentId,
            hideText);

        var hideTextValue = hideText ? "true" : "false";
        // The GUID prints in hyphenated D form, and the URL carries the same two query parameters
        // that DocumentsController.Download reads.
        var resultUrl =
            $"/admin/api/v1/documents/download?id={documentId}&hideText={hideTextValue}";

        logger.LogInformation(
            "Document download URL prepared: DocumentId={DocumentId}, Url={Url}, HideText={HideText}",
            documentId,
            resultUrl,
            hideText);

        return new ValueTask<AdminOperationResult>(AdminOperationResult.Json(new FileDownloadUrl { Url = resultUrl }));
    }

    private static ValueTask<AdminOperationResult> BadRequest(string message)
    {
        return new ValueTask<AdminOperationResult>(AdminOperationResult.Json(message, StatusCodes.Status400BadRequest));
    }

    private static bool TryGetRequiredGuid(JsonElement? body, string propertyName, out Guid value)
    {
        value = Guid.Empty;

        if (!TryGetProperty(body, propertyName, out var property) ||
            property.ValueKind != JsonValueKind.String)
        {
            return false;
        }

        // Rejects non-string values, text that is not a GUID, and Guid.Empty; "id": 5 and "id": ""
        // both return false.
        return Guid.TryParse(property.GetString(), out value) && value != Guid.Empty;
    }

    private static bool TryGetBoolean(JsonElement? body, string propertyName, out bool value)
    {
        value = false;

        if (!TryGetProperty(body, propertyName, out var property))
        {
            return false;
        }

        if (property.ValueKind is JsonValueKind.True or JsonValueKind.False)
        {
            value = property.GetBoolean();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns false when the body is absent or not an object. Names match ignoring case, and if
    /// the object repeats a name, the first one wins.
    /// </summary>
    private static bool TryGetProperty(JsonElement? body, string propertyName, out JsonElement property)
    {
        property = default;

        if (!body.HasValue || body.Value.ValueKind != JsonValueKind.Object)
        {
            return false;
        }

        foreach (var item in body.Value.EnumerateObject())
        {
            if (!string.Equals(item.Name, propertyName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            property = item.Value;
            return true;
        }

        return false;
    }
}
