using System.Text.Json;
using Demands.Admin.Controllers;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Admin.SDK;
using Solo.Admin.SDK.OperationResults;
using Solo.Admin.SDK.Records;

namespace Demands.Admin.Tests;

/// <summary>
/// The module joined as the host joins it, through AddDemandsAdmin, with the typed clients' primary
/// handler swapped for one that records each request and answers as Solo would.
/// </summary>
internal sealed class Module
{
    public const string BaseUrl = "http://solo.test";
    public const string DocumentId = "3f2a6c1e-8b4d-4e5f-9a7b-1c2d3e4f5a6b";

    public Module()
    {
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Solo:BaseUrl"] = BaseUrl })
            .Build();
        var services = new ServiceCollection().AddLogging();
        services.AddDemandsAdmin(configuration);
        // The defaults cover every client the factory builds, so no typed client of the module
        // reaches the network. Each request goes to the recording Solo handler.
        services.ConfigureHttpClientDefaults(client => client.ConfigurePrimaryHttpMessageHandler(() => new Solo(this)));
        Services = services.BuildServiceProvider();
    }

    public ServiceProvider Services { get; }

    public List<HttpRequestMessage> Requests { get; } = [];

    /// <summary>
    /// The refresh tests read this answer back through the "answer" property.
    /// </summary>
    public Func<HttpRequestMessage, HttpResponseMessage> Answer { get; init; } =
        _ => new HttpResponseMessage(System.Net.HttpStatusCode.OK) { Content = new StringContent("""{"answer":"solo"}""") };

    /// <summary>
    /// Posts the action to the operation handler as the host does, with the body and headers given.
    /// </summary>
    public async Task<AdminOperationResult> RunAsync(string actionId, string? body = null,
        params (string Name, string Value)[] headers)
    {
        using var scope = Services.CreateScope();
        // RequestServices points at the same scope that resolves the handler, so both see one set
        // of scoped services.
        var context = new DefaultHttpContext { RequestServices = scope.ServiceProvider };
        foreach (var (name, value) in headers)
        {
            context.Request.Headers[name] = value;
        }

        // AddDemandsAdmin must register IHttpContextAccessor, or this lookup throws. Setting its
        // context lets the headers above reach code that reads through the accessor.
        scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext = context;
        var manifest = await scope.ServiceProvider.GetRequiredService<IManifestProvider>().GetManifestAsync();
        // Single throws when the id is unknown or repeated, so a bad id fails the test instead of
        // giving the host's 404.
        var action = manifest.Services.SelectMany(service => service.Screens)
            .SelectMany(screen => screen.Actions)
            .Single(action => action.Id == actionId);
        var handler = scope.ServiceProvider.GetServices<ManifestOperationHandler>().Single(handler => handler.ServiceId == "demands");
        // A null body stands for a request without JSON content, as the host passes it.
        JsonElement? json = body is null ? null : JsonDocument.Parse(body).RootElement;
        return await handler.ExecuteAsync(new ResolvedAction(action), new OperationRequest(context, json));
    }

    public DocumentsController Controller()
    {
        return ActivatorUtilities.CreateInstance<DocumentsController>(Services.CreateScope().ServiceProvider);
    }

    private sealed class Solo(Module module) : HttpMessageHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The request is recorded before Answer runs, so a request whose answer throws is
            // still counted.
            module.Requests.Add(request);
            return Task.FromResult(module.Answer(request));
        }
    }
}
