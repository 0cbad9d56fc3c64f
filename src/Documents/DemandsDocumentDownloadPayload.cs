/*
 * Bundles file bytes, content type and file name in get-only properties set at construction.
 */
namespace Demands.Admin.Documents;

public sealed class DemandsDocumentDownloadPayload(
    byte[] content,
    string contentType,
    string fileName)
{
    public byte[] Content { get; } = content;

    public string ContentType { get; } = contentType;

    public string FileName { get; } = fileName;
}
