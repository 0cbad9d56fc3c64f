/*
 * These tests drive a Module helper: its Answer delegate builds each Solo HTTP response or throws,
 * and its Requests list records what was sent. Each test runs an admin action by name through
 * RunAsync, or calls the download controller, and then checks the resulting status code and value.
 * The vacation-refresh rows pin how each Solo status, body shape and transport failure maps to the
 * caller's status and message.
 */
using System.Net;
using Microsoft.AspNetCore.Mvc;
using Solo.Admin.SDK.Records;

namespace Demands.Admin.Tests;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Action name shared by the three vacation-refresh tests.
    /// </summary>
    private const string PlannedVacations = "demands.refreshPlannedVacations";

    /// <summary>
    /// Rows by case: 404 becomes 409, and 401 or 403 pass through, each with a fixed message. 409,
    /// 502 and 503 keep their status when the body is JSON with a non-blank message. A non-JSON
    /// body ("busy"), a whitespace message or even a 200 all give 502 with the generic message.
    /// </summary>
    [Theory]
    [InlineData(404, "", 409, "Обновление отпусков недоступно в этой версии Solo.")]
    [InlineData(401, "", 401, "Нет прав для обновления отпусков в Solo.")]
    [InlineData(403, "", 403, "Нет прав для обновления отпусков в Solo.")]
    [InlineData(409, """{"message":"busy"}""", 409, "busy")]
    [InlineData(502, """{"message":"down"}""", 502, "down")]
    [InlineData(503, """{"message":"later"}""", 503, "later")]
    [InlineData(409, "busy", 502, "Не удалось выполнить обновление отпусков в Solo.")]
    [InlineData(503, """{"message":" "}""", 502, "Не удалось выполнить обновление отпусков в Solo.")]
    [InlineData(200, "", 502, "Не удалось выполнить обновление отпусков в Solo.")]
    public async Task Vacation_refresh_maps_solo_statuses(int soloStatus, string body, int status, string message)
    {
        var module = new Module
        {
            Answer = _ => new HttpResponseMessage((HttpStatusCode)soloStatus) { Content = new StringContent(body) }
        };

        var result = await module.RunAsync(PlannedVacations);

        Assert.Equal(status, result.StatusCode);
        Assert.Equal(message, result.Value);
    }

    [Fact]
    public async Task Vacation_refresh_reports_a_timeout_and_a_network_failure_as_503()
    {
        // A TaskCanceledException wrapping a TimeoutException and a plain HttpRequestException
        // both yield 503, but with different messages.
        var timeout = await new Module { Answer = _ => throw new TaskCanceledException("timeout", new TimeoutException()) }
            .RunAsync(PlannedVacations);
        var failure = await new Module { Answer = _ => throw new HttpRequestException("refused") }
            .RunAsync(PlannedVacations);

        Assert.Equal((503, "Истекло время ожидания обновления отпусков в Solo."), (timeout.StatusCode, timeout.Value));
        Assert.Equal((503, "Solo недоступен. Повторите попытку позже."), (failure.StatusCode, failure.Value));
    }

    [Fact]
    public async Task Vacation_refresh_forwards_no_header_that_is_not_set()
    {
        var module = new Module { Answer = _ => new HttpResponseMessage(HttpStatusCode.NoContent) };

        // With a null body and an X-ProfileId of one space, exactly one request is sent and
        // neither header is on it, so whitespace counts as unset.
        await module.RunAsync(PlannedVacations, null, ("X-ProfileId", " "));

        var request = Assert.Single(module.Requests);
        Assert.False(request.Headers.Contains("X-ImpersonateId"));
        Assert.False(request.Headers.Contains("X-ProfileId"));
    }

    [Fact]
    public async Task Form_check_rejects_a_blank_field_without_calling_solo()
    {
        var module = new Module();

        // A whitespace email counts as blank, so the action returns 400 before any request is
        // sent.
        var result = await module.RunAsync("demands.checkEmail", """{"email":" "}""");

        Assert.Equal(400, result.StatusCode);
        Assert.Empty(module.Requests);
    }

    [Fact]
    public async Task Refresh_button_gives_a_solo_failure_as_its_status()
    {
        // Unlike the vacation refresh, this action passes Solo's 500 through unchanged.
        var result = await new Module { Answer = _ => new HttpResponseMessage(HttpStatusCode.InternalServerError) }
            .RunAsync("demands.refreshOrganization");

        Assert.Equal(500, result.StatusCode);
    }

    /// <summary>
    /// The first three rows must fail with 400: no id, a numeric id, or Guid.Empty. "ID" in upper
    /// case is still read, and a string "true" for hideText still produces hideText=false in the
    /// URL.
    /// </summary>
    [Theory]
    [InlineData("{}", null)]
    [InlineData("""{"id":42}""", null)]
    [InlineData("""{"id":"00000000-0000-0000-0000-000000000000"}""", null)]
    [InlineData($$"""{"ID":"{{Module.DocumentId}}"}""", "false")]
    [InlineData($$"""{"id":"{{Module.DocumentId}}","hideText":"true"}""", "false")]
    public async Task Download_action_reads_id_and_hide_text(string body, string? hideText)
    {
        var result = await new Module().RunAsync("demands.downloadDocument", body);

        // A null hideText marks a row expected to be rejected.
        if (hideText is null)
        {
            Assert.Equal(400, result.StatusCode);
            return;
        }

        // On success the value is a FileDownloadUrl built from the id and the hideText flag.
        Assert.Equal($"/admin/api/v1/documents/download?id={Module.DocumentId}&hideText={hideText}",
            Assert.IsType<FileDownloadUrl>(result.Value).Url);
    }

    [Fact]
    public async Task Document_download_rejects_a_missing_or_empty_id_and_reports_a_solo_failure()
    {
        var module = new Module { Answer = _ => new HttpResponseMessage(HttpStatusCode.NotFound) };

        // A null id and Guid.Empty are both rejected with no call to Solo. Only a real id reaches
        // Solo, and its 404 comes back as 502.
        Assert.IsType<BadRequestObjectResult>(await module.Controller().Download(null));
        Assert.IsType<BadRequestObjectResult>(await module.Controller().Download(Guid.Empty));
        Assert.Empty(module.Requests);
        var failure = Assert.IsType<ObjectResult>(await module.Controller().Download(Guid.Parse(Module.DocumentId)));
        Assert.Equal(502, failure.StatusCode);
    }

    [Fact]
    public async Task Document_download_keeps_the_text_unless_hide_text_is_set()
    {
        var module = new Module
        {
            Answer = _ => new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("""{"title":"Заявка"}""") }
        };

        // With only an id given, the response body returns as the file contents unchanged, checked
        // here by decoding it as UTF-8.
        var file = Assert.IsType<FileContentResult>(await module.Controller().Download(Guid.Parse(Module.DocumentId)));

        Assert.Equal("""{"title":"Заявка"}""", System.Text.Encoding.UTF8.GetString(file.FileContents));
    }
}
