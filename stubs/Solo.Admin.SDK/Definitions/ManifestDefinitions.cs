// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
namespace Solo.Admin.SDK.Definitions;

/// <summary>
/// The admin screens of the host's services, served as JSON.
/// </summary>
public sealed class AdminManifestDefinition
{
    public List<ServiceDefinition> Services { get; } = [];
}

public sealed class ServiceDefinition(string id, string title)
{
    public string Id { get; } = id;
    public string Title { get; } = title;
    public string? Description { get; set; }
    public List<NavigationItemDefinition> Navigation { get; } = [];
    public List<ScreenDefinition> Screens { get; } = [];
}

public sealed record NavigationItemDefinition(string Id, string Title, string ScreenId, string Route);

/// <summary>
/// An action panel: a screen of buttons and inline forms.
/// </summary>
public sealed class ScreenDefinition(string id, string title, string route)
{
    public string Id { get; } = id;
    public string Type => "actionPanel";
    public string Title { get; } = title;
    public string Route { get; } = route;
    public List<ActionDefinition> Actions { get; } = [];
}

/// <summary>
/// Kind is "button" or "inlineForm". Transport is where the admin screen posts the action;
/// Execution is the backend call that the action executor makes for it.
/// </summary>
public sealed class ActionDefinition(string id, string title)
{
    public string Id { get; } = id;
    public string Title { get; } = title;
    public string? Kind { get; set; }
    public FormDefinition? Form { get; set; }
    public EndpointDefinition? Transport { get; set; }
    public EndpointDefinition? Execution { get; set; }
    public FileResponseDefinition? FileResponse { get; set; }
}

public sealed class FormDefinition
{
    public string? SubmitLabel { get; set; }
    public List<FieldDefinition> Fields { get; } = [];
}

public sealed class FieldDefinition(string name, string type, string label)
{
    public string Name { get; } = name;
    public string Type { get; } = type;
    public string Label { get; } = label;
    public bool Attention { get; set; }
    public string? Placeholder { get; set; }
}

public sealed record EndpointDefinition(string Method, string Path);

public sealed record FileResponseDefinition(string FileName, string ContentType);
