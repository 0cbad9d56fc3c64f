// Stand-in for the Solo backend, a whole business server that is not rebuilt here. It answers just
// the calls of the Demands admin module: documents from the folder that DocumentsFolder names, the
// vacation refreshes, and the admin GETs, which answer with the operation and the query they got.
var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var documents = Path.GetFullPath(app.Configuration["DocumentsFolder"] ?? "documents", app.Environment.ContentRootPath);

app.Use(async (context, next) =>
{
    if (context.Request.Headers.Authorization.ToString().StartsWith("Bearer ", StringComparison.Ordinal))
    {
        await next();
    }
    else
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
    }
});

app.MapGet("/api/v2/documents/getDetails", (Guid id) =>
{
    var file = Path.Combine(documents, $"{id}.json");
    return File.Exists(file) ? Results.Text(File.ReadAllText(file), "application/json") : Results.NotFound();
});

foreach (var operation in new[] { "RefreshPlannedVacations", "RefreshRemainingVacations", "RefreshVacationPlanningRights" })
{
    app.MapPost($"/api/v2/admin/{operation}", (HttpRequest request) =>
    {
        app.Logger.LogInformation("{Operation}: X-ImpersonateId={ImpersonateId}, X-ProfileId={ProfileId}",
            operation, request.Headers["X-ImpersonateId"].ToString(), request.Headers["X-ProfileId"].ToString());
        return Results.NoContent();
    });
}

foreach (var operation in new[]
    { "RefreshOrganization", "RefreshOrgStructureCache", "RefreshDeclensions", "CheckEmail", "CheckNotifications", "UpdateSearchIndex" })
{
    app.MapGet($"/api/v2/admin/{operation}", (HttpRequest request) => Results.Json(new
    {
        operation,
        query = request.Query.ToDictionary(pair => pair.Key, pair => pair.Value.ToString())
    }));
}

app.Run();
