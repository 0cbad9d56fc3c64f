/*
 * Describes the Demands admin UI declaratively and returns it as a manifest validated during
 * Build. One service gets a navigation item that opens an action panel screen, and both share
 * ScreenId and Route. The screen holds ten actions. Each declares the POST path the UI calls and,
 * where set, a downstream execution call, an inline form whose field names match the execution
 * placeholders, or a file response. Every id and path comes from DemandsManifest. Actions without
 * an execution mapping are served by the operation handler.
 */
using Solo.Admin.SDK;
using Solo.Admin.SDK.Builders;
using Solo.Admin.SDK.Definitions;
using Solo.Admin.SDK.Validation;

namespace Demands.Admin.Manifest;

/// <summary>
/// Holds no state besides the injected validator, and the manifest is rebuilt on each call rather
/// than cached.
/// </summary>
public sealed class DemandsManifestProvider(IManifestValidator manifestValidator) : IManifestProvider
{
    /// <summary>
    /// Builds synchronously and returns a completed ValueTask; the cancellation token is not
    /// consulted.
    /// </summary>
    public ValueTask<AdminManifestDefinition> GetManifestAsync(CancellationToken cancellationToken = default)
    {
        // The actions take four shapes. Organization, org-structure-cache and declensions are
        // buttons mapping a POST to a fixed GET execution path. The three vacation buttons declare
        // only a transport path and are handled in the operation handler through the vacation
        // refresh client. Email, notifications and search-index are forms with one
        // attention-marked field named like its execution placeholder. Download takes an id and an
        // optional Boolean hideText, has no execution path, and declares a file response; the
        // handler answers it with a URL.
        var manifest = new ManifestBuilder()
            .AddService(DemandsManifest.ServiceId,
                DemandsManifest.ServiceTitle,
                service => service
                    .WithDescription(DemandsManifest.ServiceDescription)
                    .AddNavigationItem(DemandsManifest.NavigationId,
                        DemandsManifest.ServiceTitle,
                        DemandsManifest.ScreenId,
                        DemandsManifest.Route)
                    .AddActionPanelScreen(DemandsManifest.ScreenId,
                        DemandsManifest.ServiceTitle,
                        DemandsManifest.Route,
                        screen => screen
                            .AddAction(DemandsManifest.RefreshOrganizationActionId,
                                "Обновить организацию",
                                action => action.AsButton()
                                    .WithTransport("POST", DemandsManifest.RefreshOrganizationPath)
                                    .WithExecution("GET", DemandsManifest.RefreshOrganizationExecutionPath))
                            .AddAction(DemandsManifest.RefreshOrgStructureCacheActionId,
                                "Обновить кэш оргструктуры",
                                action => action.AsButton()
                                    .WithTransport("POST", DemandsManifest.RefreshOrgStructureCachePath)
                                    .WithExecution("GET", DemandsManifest.RefreshOrgStructureCacheExecutionPath))
                            .AddAction(DemandsManifest.RefreshDeclensionsActionId,
                                "Обновить склонения",
                                action => action.AsButton()
                                    .WithTransport("POST", DemandsManifest.RefreshDeclensionsPath)
                                    .WithExecution("GET", DemandsManifest.RefreshDeclensionsExecutionPath))
                            .AddAction(DemandsManifest.RefreshPlannedVacationsActionId,
                                "Обновить плановые отпуска",
                                action => action.AsButton()
                                    .WithTransport("POST", $"{DemandsManifest.ActionsPathPrefix}/{DemandsManifest.RefreshPlannedVacationsActionId}"))
                            .AddAction(DemandsManifest.RefreshRemainingVacationsActionId,
                                "Обновить остатки отпусков",
                                action => action.AsButton()
                                    .WithTransport("POST", $"{DemandsManifest.ActionsPathPrefix}/{DemandsManifest.RefreshRemainingVacationsActionId}"))
                            .AddAction(DemandsManifest.RefreshVacationPlanningRightsActionId,
                                "Обновить права на планирование",
                                action => action.AsButton()
                                    .WithTransport("POST", $"{DemandsManifest.ActionsPathPrefix}/{DemandsManifest.RefreshVacationPlanningRightsActionId}"))
                            .AddAction(DemandsManifest.CheckEmailActionId,
                                "Проверить Email",
                                action => action
                                    .WithInlineForm(form => form
                                        .WithSubmitLabel("Проверить Email")
                                        .AddField("email", "Email", "Email", field => field
                                            .WithAttention(true)
                                            .WithPlaceholder("user@example.com")))
                                    .WithTransport("POST", DemandsManifest.CheckEmailPath)
                                    .WithExecution("GET", DemandsManifest.CheckEmailExecutionPath))
                            .AddAction(DemandsManifest.CheckNotificationsActionId,
                                "Проверить уведомления",
                                action => action
                                    .WithInlineForm(form => form
                                        .WithSubmitLabel("Проверить уведомления")
                                        .AddField("employeeId", "Guid", "Идентификатор сотрудника", field => field
                                            .WithAttention(true)
                                            .WithPlaceholder(DemandsManifest.GuidPlaceholder)))
                                    .WithTransport("POST", DemandsManifest.CheckNotificationsPath)
                                    .WithExecution("GET", DemandsManifest.CheckNotificationsExecutionPath))
                            .AddAction(DemandsManifest.UpdateSearchIndexActionId,
                                "Обновить поисковый индекс",
                                action => action
                                    .WithInlineForm(form => form
                                        .WithSubmitLabel("Обновить поисковый индекс")
                                        .AddField("id", "Guid", "Идентификатор документа", field => field
                                            .WithAttention(true)
                                            .WithPlaceholder(DemandsManifest.GuidPlaceholder)))
                                    .WithTransport("POST", DemandsManifest.UpdateSearchIndexPath)
                                    .WithExecution("GET", DemandsManifest.UpdateSearchIndexExecutionPath))
                            .AddAction(DemandsManifest.DownloadDocumentActionId,
                                "Скачать JSON",
                                action => action
                                    .WithInlineForm(form => form
                                        .WithSubmitLabel("Скачать JSON")
                                        .AddField("id", "Guid", "Идентификатор документа", field => field
                                            .WithAttention(true)
                                            .WithPlaceholder(DemandsManifest.GuidPlaceholder))
                                        .AddField("hideText", "Boolean", "Скрыть текстовую информацию"))
                                    .WithTransport("POST", DemandsManifest.DownloadDocumentPath)
                                    .WithFileResponse("document.json", DemandsManifest.DownloadContentType))))
            .Build(manifestValidator);

        // Wrapping the ready value avoids allocating a Task, since nothing here awaits.
        return new ValueTask<AdminManifestDefinition>(manifest);
    }

}
