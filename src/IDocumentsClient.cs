/*
 * Fetches a document's details by GUID as a raw JSON string.
 */
namespace Demands.Admin;

public interface IDocumentsClient
{
    Task<string> GetDetailsJson(Guid id, CancellationToken ct = default);
}
