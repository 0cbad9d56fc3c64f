/*
 * Builds the downstream details path, putting the GUID in hyphenated D format.
 */
namespace Demands.Admin.Internal;

internal static class DocumentsRoutes
{
    private const string BasePath = "/api/v2/documents";

    public static string GetDetails(Guid id)
    {
        return $"{BasePath}/getDetails?id={id:D}";
    }
}
