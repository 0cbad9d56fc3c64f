// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
using System.Text.RegularExpressions;
using Solo.Admin.SDK.Definitions;

namespace Solo.Admin.SDK.Validation;

public interface IManifestValidator
{
    /// <summary>
    /// Throws InvalidOperationException, naming the item, when the manifest breaks a rule.
    /// </summary>
    void Validate(AdminManifestDefinition manifest);
}

/// <summary>
/// Ids are unique; a navigation item points at a screen of its service; an action's transport path
/// is "/admin/api/v2/actions/{serviceId}/{actionId}"; each {placeholder} of an execution path names
/// a field of the action's form.
/// </summary>
public sealed partial class ManifestValidator : IManifestValidator
{
    public void Validate(AdminManifestDefinition manifest)
    {
        var ids = new HashSet<string>(StringComparer.Ordinal);
        foreach (var service in manifest.Services)
        {
            Require(ids.Add(service.Id), service.Id, "repeats an id");
            foreach (var item in service.Navigation)
            {
                Require(ids.Add(item.Id), item.Id, "repeats an id");
                Require(service.Screens.Any(screen => screen.Id == item.ScreenId), item.Id,
                    $"points at screen '{item.ScreenId}', which is not there");
            }

            foreach (var screen in service.Screens)
            {
                Require(ids.Add(screen.Id), screen.Id, "repeats an id");
                foreach (var action in screen.Actions)
                {
                    Require(ids.Add(action.Id), action.Id, "repeats an id");
                    var path = $"/admin/api/v2/actions/{service.Id}/{action.Id}";
                    Require(action.Transport?.Path == path, action.Id, $"must have the transport path '{path}'");
                    foreach (Match match in Placeholder().Matches(action.Execution?.Path ?? ""))
                    {
                        Require(action.Form?.Fields.Any(field => field.Name == match.Groups[1].Value) == true,
                            action.Id, $"has the placeholder {match.Value}, which names no field of its form");
                    }
                }
            }
        }
    }

    [GeneratedRegex(@"\{(\w+)\}")]
    internal static partial Regex Placeholder();

    private static void Require(bool rule, string id, string message)
    {
        if (!rule)
        {
            throw new InvalidOperationException($"Manifest item '{id}' {message}.");
        }
    }
}
