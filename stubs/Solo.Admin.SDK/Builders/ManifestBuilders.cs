// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
using Solo.Admin.SDK.Definitions;
using Solo.Admin.SDK.Validation;

namespace Solo.Admin.SDK.Builders;

public sealed class ManifestBuilder
{
    private readonly AdminManifestDefinition manifest = new();

    public ManifestBuilder AddService(string id, string title, Action<ServiceBuilder> configure)
    {
        var service = new ServiceDefinition(id, title);
        configure(new ServiceBuilder(service));
        manifest.Services.Add(service);
        return this;
    }

    /// <summary>
    /// Gives the manifest once the validator has passed it; the validator throws otherwise.
    /// </summary>
    public AdminManifestDefinition Build(IManifestValidator validator)
    {
        validator.Validate(manifest);
        return manifest;
    }
}

public sealed class ServiceBuilder(ServiceDefinition service)
{
    public ServiceBuilder WithDescription(string description)
    {
        service.Description = description;
        return this;
    }

    public ServiceBuilder AddNavigationItem(string id, string title, string screenId, string route)
    {
        service.Navigation.Add(new NavigationItemDefinition(id, title, screenId, route));
        return this;
    }

    public ServiceBuilder AddActionPanelScreen(string id, string title, string route,
        Action<ActionPanelScreenBuilder> configure)
    {
        var screen = new ScreenDefinition(id, title, route);
        configure(new ActionPanelScreenBuilder(screen));
        service.Screens.Add(screen);
        return this;
    }
}

public sealed class ActionPanelScreenBuilder(ScreenDefinition screen)
{
    public ActionPanelScreenBuilder AddAction(string id, string title, Action<ActionBuilder> configure)
    {
        var action = new ActionDefinition(id, title);
        configure(new ActionBuilder(action));
        screen.Actions.Add(action);
        return this;
    }
}

public sealed class ActionBuilder(ActionDefinition action)
{
    public ActionBuilder AsButton()
    {
        action.Kind = "button";
        return this;
    }

    public ActionBuilder WithInlineForm(Action<FormBuilder> configure)
    {
        action.Kind = "inlineForm";
        action.Form = new FormDefinition();
        configure(new FormBuilder(action.Form));
        return this;
    }

    public ActionBuilder WithTransport(string method, string path)
    {
        action.Transport = new EndpointDefinition(method, path);
        return this;
    }

    public ActionBuilder WithExecution(string method, string path)
    {
        action.Execution = new EndpointDefinition(method, path);
        return this;
    }

    public ActionBuilder WithFileResponse(string fileName, string contentType)
    {
        action.FileResponse = new FileResponseDefinition(fileName, contentType);
        return this;
    }
}

public sealed class FormBuilder(FormDefinition form)
{
    public FormBuilder WithSubmitLabel(string submitLabel)
    {
        form.SubmitLabel = submitLabel;
        return this;
    }

    public FormBuilder AddField(string name, string type, string label, Action<FieldBuilder>? configure = null)
    {
        var field = new FieldDefinition(name, type, label);
        configure?.Invoke(new FieldBuilder(field));
        form.Fields.Add(field);
        return this;
    }
}

public sealed class FieldBuilder(FieldDefinition field)
{
    public FieldBuilder WithAttention(bool attention)
    {
        field.Attention = attention;
        return this;
    }

    public FieldBuilder WithPlaceholder(string placeholder)
    {
        field.Placeholder = placeholder;
        return this;
    }
}
