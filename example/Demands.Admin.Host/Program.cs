// Example host: the host's part and no more. It loads the Demands admin module, maps its
// controllers, serves its manifest and routes each action's transport path to the module's handler.
using System.Text.Json;
using Demands.Admin;
using Solo.Admin.SDK;
using Solo.Admin.SDK.Records;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
builder.Services.AddDemandsAdmin(builder.Configuration);

var app = builder.Build();
app.MapControllers();
app.MapGet("/admin/api/v2/manifest",
    (IManifestProvider provider, CancellationToken ct) => provider.GetManifestAsync(ct));
app.MapPost("/admin/api/v2/actions/{serviceId}/{actionId}", async (string serviceId, string actionId,
    HttpContext context, IManifestProvider provider, IEnumerable<ManifestOperationHandler> handlers,
    CancellationToken ct) =>
{
    var manifest = await provider.GetManifestAsync(ct);
    // Only actions under the requested service are searched, so an action id never reaches another
    // service's handler.
    var action = manifest.Services.Where(service => service.Id == serviceId)
        .SelectMany(service => service.Screens)
        .SelectMany(screen => screen.Actions)
        .FirstOrDefault(action => action.Id == actionId);
    var handler = handlers.FirstOrDefault(handler => handler.ServiceId == serviceId);
    // An unknown service or action gives 404 before the body is read.
    if (action is null || handler is null)
    {
        return Results.NotFound();
    }

    // A request without a JSON content type reaches the handler with a null body.
    JsonElement? body = context.Request.HasJsonContentType()
        ? await context.Request.ReadFromJsonAsync<JsonElement>(ct)
        : null;
    var result = await handler.ExecuteAsync(new ResolvedAction(action), new OperationRequest(context, body), ct);
    // A null result value gives a bare status with no JSON body.
    return result.Value is null
        ? Results.StatusCode(result.StatusCode)
        : Results.Json(result.Value, statusCode: result.StatusCode);
});
app.Run();
