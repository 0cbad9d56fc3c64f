using System.Net;
using System.Text;
using System.Text.Json;
using Demands.Admin.Http;
using Demands.Admin.Manifest;
using Demands.Admin.Operations;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Solo.Admin.SDK;
using Solo.Admin.SDK.Records;

namespace Demands.Admin.Tests;

/// <summary>
/// One test a job, J1 to J7, through the module as the host joins it.
/// </summary>
public class JobTests
{
    [Fact]
    public void Register_resolves_every_part_with_the_configured_base_url()
    {
        using var scope = new Module().Services.CreateScope();
        var services = scope.ServiceProvider;

        Assert.Equal(Module.BaseUrl, services.GetRequiredService<SoloConfiguration>().BaseUrl);
        // Only Solo:BaseUrl is configured, so the indexer's file name is expected to stay null.
        Assert.Null(services.GetRequiredService<DocumentIndexerConfiguration>().FileName);
        Assert.IsType<DemandsManifestProvider>(services.GetRequiredService<IManifestProvider>());
        Assert.IsType<DemandsOperationHandler>(services.GetRequiredService<ManifestOperationHandler>());
        Assert.NotNull(services.GetRequiredService<IDocumentsClient>());
        Assert.NotNull(services.GetRequiredService<HttpVacationRefreshClient>());
    }

    [Fact]
    public async Task Manifest_serves_the_ten_actions_in_order()
    {
        var manifest = await new Module().Services.GetRequiredService<IManifestProvider>().GetManifestAsync();
        // JsonSerializerOptions.Web writes camelCase names, so the property lookups below match
        // the JSON the host serves.
        var service = JsonSerializer.SerializeToElement(manifest, JsonSerializerOptions.Web).GetProperty("services")[0];
        var actions = service.GetProperty("screens")[0].GetProperty("actions").EnumerateArray().ToList();

        Assert.Equal("demands", service.GetProperty("id").GetString());
        Assert.Equal("demands.tools", service.GetProperty("navigation")[0].GetProperty("screenId").GetString());
        // Every id carries the "demands." prefix, which the slice drops: "demands.checkEmail"[8..]
        // gives "checkEmail".
        Assert.Equal(
            ["refreshOrganization", "refreshOrgStructureCache", "refreshDeclensions", "refreshPlannedVacations",
                "refreshRemainingVacations", "refreshVacationPlanningRights", "checkEmail", "checkNotifications",
                "updateSearchIndex", "downloadDocument"],
            actions.Select(action => action.GetProperty("id").GetString()!["demands.".Length..]));
        // Each transport path has to fit the host's route
        // /admin/api/v2/actions/{serviceId}/{actionId}. Otherwise the host cannot find the action
        // and answers 404.
        Assert.All(actions, action => Assert.Equal(
            $"/admin/api/v2/actions/demands/{action.GetProperty("id").GetString()}",
            action.GetProperty("transport").GetProperty("path").GetString()));
        // actions[9] is downloadDocument, the last in the order asserted above.
        Assert.Equal(["id", "hideText"],
            actions[9].GetProperty("form").GetProperty("fields").EnumerateArray().Select(field => field.GetProperty("name").GetString()));
        Assert.Equal("document.json", actions[9].GetProperty("fileResponse").GetProperty("fileName").GetString());
    }

    [Theory]
    [InlineData("demands.refreshOrganization", "/api/v2/admin/RefreshOrganization")]
    [InlineData("demands.refreshOrgStructureCache", "/api/v2/admin/RefreshOrgStructureCache")]
    [InlineData("demands.refreshDeclensions", "/api/v2/admin/RefreshDeclensions")]
    public async Task Refresh_button_sends_its_get_to_solo_and_hands_back_the_answer(string actionId, string path)
    {
        var module = new Module();

        var result = await module.RunAsync(actionId);

        var request = Assert.Single(module.Requests);
        Assert.Equal(HttpMethod.Get, request.Method);
        Assert.Equal(Module.BaseUrl + path, request.RequestUri!.ToString());
        Assert.Equal("Bearer", request.Headers.Authorization?.Scheme);
        Assert.Equal(200, result.StatusCode);
        Assert.Equal("solo", Assert.IsType<JsonElement>(result.Value).GetProperty("answer").GetString());
    }

    /// <summary>
    /// The space and @ in the email come out as %20 and %40, so the field value is URL-encoded into
    /// the query.
    /// </summary>
    [Theory]
    [InlineData("demands.checkEmail", """{"email":"a b@x.ru"}""", "/api/v2/admin/CheckEmail?email=a%20b%40x.ru")]
    [InlineData("demands.checkNotifications", $$"""{"employeeId":"{{Module.DocumentId}}"}""", $"/api/v2/admin/CheckNotifications?employeeId={Module.DocumentId}")]
    [InlineData("demands.updateSearchIndex", $$"""{"id":"{{Module.DocumentId}}"}""", $"/api/v2/admin/UpdateSearchIndex?id={Module.DocumentId}")]
    public async Task Form_check_fills_its_path_from_the_posted_field(string actionId, string body, string pathAndQuery)
    {
        var module = new Module();

        var result = await module.RunAsync(actionId, body);

        Assert.Equal(200, result.StatusCode);
        Assert.Equal(pathAndQuery, Assert.Single(module.Requests).RequestUri!.PathAndQuery);
    }

    [Theory]
    [InlineData("demands.refreshPlannedVacations", "/api/v2/admin/RefreshPlannedVacations")]
    [InlineData("demands.refreshRemainingVacations", "/api/v2/admin/RefreshRemainingVacations")]
    [InlineData("demands.refreshVacationPlanningRights", "/api/v2/admin/RefreshVacationPlanningRights")]
    public async Task Vacation_refresh_posts_to_solo_forwarding_the_admin_headers(string actionId, string path)
    {
        // Solo's 204 answer is expected back unchanged as the action's status.
        var module = new Module { Answer = _ => new HttpResponseMessage(HttpStatusCode.NoContent) };

        var result = await module.RunAsync(actionId, null, ("X-ImpersonateId", "user-1"), ("X-ProfileId", "profile-1"));

        Assert.Equal(204, result.StatusCode);
        var request = Assert.Single(module.Requests);
        Assert.Equal(HttpMethod.Post, request.Method);
        Assert.Equal(Module.BaseUrl + path, request.RequestUri!.ToString());
        Assert.Equal("Bearer", request.Headers.Authorization?.Scheme);
        Assert.Equal("user-1", Assert.Single(request.Headers.GetValues("X-ImpersonateId")));
        Assert.Equal("profile-1", Assert.Single(request.Headers.GetValues("X-ProfileId")));
    }

    [Fact]
    public async Task Download_action_answers_the_document_url()
    {
        var result = await new Module().RunAsync("demands.downloadDocument", $$"""{"id":"{{Module.DocumentId}}","hideText":true}""");

        Assert.Equal(200, result.StatusCode);
        // The action answers a link to the module's own download endpoint rather than calling
        // Solo. The posted true comes out as lower-case "true".
        Assert.Equal($"/admin/api/v1/documents/download?id={Module.DocumentId}&hideText=true",
            Assert.IsType<FileDownloadUrl>(result.Value).Url);
    }

    [Fact]
    public async Task Document_download_serves_solo_details_with_cyrillic_masked()
    {
        var module = new Module
        {
            Answer = _ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("""{"title":"Заявка 1"}""") }
        };

        // The controller is called directly, without the operation handler.
        var file = Assert.IsType<FileContentResult>(await module.Controller().Download(Guid.Parse(Module.DocumentId), hideText: true));

        Assert.Equal($"{Module.BaseUrl}/api/v2/documents/getDetails?id={Module.DocumentId}",
            Assert.Single(module.Requests).RequestUri!.ToString());
        Assert.Equal($"document_{Module.DocumentId}.json", file.FileDownloadName);
        // Each Cyrillic letter becomes one asterisk, so six letters give six asterisks, while the
        // space and digit stay.
        Assert.Equal("""{"title":"****** 1"}""", Encoding.UTF8.GetString(file.FileContents));
    }
}
