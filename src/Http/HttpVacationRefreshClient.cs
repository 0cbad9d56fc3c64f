/*
 * Posts to a relative refresh path and turns the HTTP outcome into an admin operation result with
 * a Russian message and a status code. Impersonation and profile ids from the outbound context are
 * forwarded as headers, and known statuses are mapped one by one. Any other status, including any
 * 2xx other than 204, falls to a generic 502.
 */
using System.Net;
using System.Text.Json;
using Solo.Admin.SDK.OperationResults;
using Solo.Admin.SDK.Services;

namespace Demands.Admin.Http;

internal sealed class HttpVacationRefreshClient(HttpClient client, IOutboundAdminRequestContextAccessor contextAccessor)
{
    public async Task<AdminOperationResult> RefreshAsync(string path, CancellationToken ct)
    {
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, path);
            var context = contextAccessor.GetCurrent();
            // Each header is added only when its context value is non-blank.
            if (!string.IsNullOrWhiteSpace(context.ImpersonateId))
            {
                request.Headers.Add("X-ImpersonateId", context.ImpersonateId);
            }

            if (!string.IsNullOrWhiteSpace(context.ProfileId))
            {
                request.Headers.Add("X-ProfileId", context.ProfileId);
            }

            using var response = await client.SendAsync(request, ct);
            if (response.StatusCode == HttpStatusCode.NoContent)
            {
                return AdminOperationResult.NoContent();
            }

            // A 404 is reported as 409, with a message that the refresh is unavailable in this
            // Solo version.
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return AdminOperationResult.Json(
                    "Обновление отпусков недоступно в этой версии Solo.",
                    (int)HttpStatusCode.Conflict);
            }

            if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
            {
                return AdminOperationResult.Json(
                    "Нет прав для обновления отпусков в Solo.",
                    (int)response.StatusCode);
            }

            // For 409, 502 and 503, a non-blank string "message" in a JSON object body is passed
            // through with the original status. Invalid JSON, a non-object body, or a missing or
            // blank message falls to the generic 502.
            if (response.StatusCode is HttpStatusCode.Conflict or HttpStatusCode.BadGateway or HttpStatusCode.ServiceUnavailable)
            {
                var content = await response.Content.ReadAsStringAsync();
                // The body is read without the token, so cancellation is checked right afterwards.
                ct.ThrowIfCancellationRequested();
                try
                {
                    using var document = JsonDocument.Parse(content);
                    if (document.RootElement.ValueKind == JsonValueKind.Object &&
                        document.RootElement.TryGetProperty("message", out var message) &&
                        message.ValueKind == JsonValueKind.String &&
                        !string.IsNullOrWhiteSpace(message.GetString()))
                    {
                        return AdminOperationResult.Json(message.GetString()!, (int)response.StatusCode);
                    }
                }
                catch (JsonException)
                {
                }
            }

            return AdminOperationResult.Json(
                "Не удалось выполнить обновление отпусков в Solo.",
                (int)HttpStatusCode.BadGateway);
        }
        catch (OperationCanceledException) when (!ct.IsCancellationRequested)
        {
            // The filter admits only cancellation that did not come from the caller's token, such
            // as an HttpClient timeout, and reports it as 503. Caller cancellation propagates.
            return AdminOperationResult.Json(
                "Истекло время ожидания обновления отпусков в Solo.",
                (int)HttpStatusCode.ServiceUnavailable);
        }
        catch (HttpRequestException)
        {
            return AdminOperationResult.Json(
                "Solo недоступен. Повторите попытку позже.",
                (int)HttpStatusCode.ServiceUnavailable);
        }
    }
}
