/*
 * Serves a document's details as a downloadable JSON file. It validates the id, fetches the JSON
 * through the documents client, and optionally stars every Russian letter. It then returns UTF-8
 * bytes under a file name built from the id. Any fetch failure is logged and answered with 502.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using System.Text;
using System.Text.RegularExpressions;

namespace Demands.Admin.Controllers;

[ApiController]
[Route("admin/api/v1/documents")]
public class DocumentsController(
    IDocumentsClient documentsClient,
    ILogger<DocumentsController> logger)
    : ControllerBase
{
    /// <summary>
    /// Each hit is one Russian letter; Ё and ё are listed separately because they lie outside the
    /// contiguous А–я code range.
    /// </summary>
    private const string CyrillicPattern = @"[А-Яа-яЁё]";

    /// <summary>
    /// Возвращает JSON документа.
    /// При hideText=true кириллические буквы заменяются на "*".
    /// </summary>
    /// <param name="id">Идентификатор документа (GUID).</param>
    /// <param name="hideText">Если true — все русские буквы заменяются на символ '*'.</param>
    [HttpGet("download")]
    public async Task<IActionResult> Download([FromQuery] Guid? id, [FromQuery] bool hideText = false,
        CancellationToken ct = default)
    {
        // A missing query value binds to null, and both null and Guid.Empty get 400 before any
        // downstream call.
        if (id is null || id.Value == Guid.Empty)
        {
            logger.LogWarning("Document download requested with missing or empty id");
            return BadRequest("Parameter 'id' is required and must be a valid non-empty GUID.");
        }

        logger.LogInformation(
            "Document download requested: DocumentId={DocumentId}, HideText={HideText}",
            id.Value,
            hideText);

        string json;
        // Both catch blocks return the same 502 message, and the split only changes what is
        // logged.
        try
        {
            json = await documentsClient.GetDetailsJson(id.Value, ct);
        }
        catch (HttpRequestException ex)
        {
            logger.LogError(ex, "Downstream request failed for DocumentId={DocumentId}.", id.Value);
            return StatusCode(StatusCodes.Status502BadGateway,
                "Failed to retrieve document from downstream service.");
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Unexpected error fetching document details for DocumentId={DocumentId}", id.Value);
            return StatusCode(StatusCodes.Status502BadGateway,
                "Failed to retrieve document from downstream service.");
        }

        // Masking works on the raw JSON text, so letters in property names are starred as well as
        // in values.
        if (hideText)
        {
            json = MaskCyrillicText(json);
        }

        // The logged size is measured after masking, and each starred letter shrinks from two
        // UTF-8 bytes to one: "Дом" is 6 bytes, "***" is 3.
        var bytes = Encoding.UTF8.GetBytes(json);
        var fileName = $"document_{id.Value}.json";

        logger.LogInformation(
            "Document download served: DocumentId={DocumentId}, FileName={FileName}, SizeBytes={SizeBytes}, HideText={HideText}",
            id.Value,
            fileName,
            bytes.Length,
            hideText);

        return File(bytes, "application/json; charset=utf-8", fileName);
    }

    /// <summary>
    /// Returns the input as is when nothing matches. Otherwise it overwrites each matched char with
    /// '*', and string length is kept because every match has length 1.
    /// </summary>
    private static string MaskCyrillicText(string text)
    {
        var matches = Regex.Matches(text, CyrillicPattern);
        if (matches.Count == 0) return text;

        var chars = text.ToCharArray();
        foreach (Match match in matches)
        {
            for (int i = match.Index; i < match.Index + match.Length; i++)
            {
                chars[i] = '*';
            }
        }

        return new string(chars);
    }
}
