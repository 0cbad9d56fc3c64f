/*
 * Carries one document GUID, named like the search-index form's id field.
 */
namespace Demands.Admin.Requests;

public sealed class UpdateSearchIndexRequest
{
    public Guid Id { get; set; }
}
