/*
 * Carries a document GUID and hide-text flag, matching the download form's fields.
 */
namespace Demands.Admin.Requests;

public sealed class DownloadDocumentRequest
{
    public Guid Id { get; set; }
    public bool HideText { get; set; }
}
