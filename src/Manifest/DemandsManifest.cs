/*
 * Holds the constants that the manifest provider and operation handler share: service, navigation
 * and screen ids, one id per action, the transport paths the UI posts to, and downstream execution
 * paths. Each transport path equals ActionsPathPrefix, a slash and the action id, but most are
 * written out in full. Renaming an action id therefore means editing its path too.
 */
namespace Demands.Admin.Manifest;

internal static class DemandsManifest
{
    public const string ServiceId = "demands";
    public const string ServiceTitle = "Документооборот";
    public const string ServiceDescription = "Инструменты администрирования Demands.";
    public const string NavigationId = "demands.navigation";
    public const string ScreenId = "demands.tools";
    public const string Route = "/demands";

    public const string RefreshOrganizationActionId = "demands.refreshOrganization";
    public const string RefreshDeclensionsActionId = "demands.refreshDeclensions";
    public const string RefreshOrgStructureCacheActionId = "demands.refreshOrgStructureCache";
    public const string RefreshPlannedVacationsActionId = "demands.refreshPlannedVacations";
    public const string RefreshRemainingVacationsActionId = "demands.refreshRemainingVacations";
    public const string RefreshVacationPlanningRightsActionId = "demands.refreshVacationPlanningRights";
    public const string CheckEmailActionId = "demands.checkEmail";
    public const string CheckNotificationsActionId = "demands.checkNotifications";
    public const string UpdateSearchIndexActionId = "demands.updateSearchIndex";
    public const string DownloadDocumentActionId = "demands.downloadDocument";

    /// <summary>
    /// The provider builds the three vacation transport paths from this prefix and the action id
    /// instead of using a constant.
    /// </summary>
    public const string ActionsPathPrefix = "/admin/api/v2/actions/demands";
    /// <summary>
    /// Every execution path below begins with this prefix, though each spells it out rather than
    /// concatenating.
    /// </summary>
    public const string DownstreamActionsPathPrefix = "/api/v2/admin";
    public const string RefreshOrganizationPath = "/admin/api/v2/actions/demands/demands.refreshOrganization";
    public const string RefreshDeclensionsPath = "/admin/api/v2/actions/demands/demands.refreshDeclensions";
    public const string RefreshOrgStructureCachePath = "/admin/api/v2/actions/demands/demands.refreshOrgStructureCache";
    public const string CheckEmailPath = "/admin/api/v2/actions/demands/demands.checkEmail";
    public const string CheckNotificationsPath = "/admin/api/v2/actions/demands/demands.checkNotifications";
    public const string UpdateSearchIndexPath = "/admin/api/v2/actions/demands/demands.updateSearchIndex";
    public const string DownloadDocumentPath = "/admin/api/v2/actions/demands/demands.downloadDocument";
    public const string RefreshOrganizationExecutionPath = "/api/v2/admin/RefreshOrganization";
    public const string RefreshDeclensionsExecutionPath = "/api/v2/admin/RefreshDeclensions";
    public const string RefreshOrgStructureCacheExecutionPath = "/api/v2/admin/RefreshOrgStructureCache";
    /// <summary>
    /// The names in braces match the form field names declared for these actions in the provider:
    /// email, employeeId and id.
    /// </summary>
    public const string CheckEmailExecutionPath = "/api/v2/admin/CheckEmail?email={email}";
    public const string CheckNotificationsExecutionPath = "/api/v2/admin/CheckNotifications?employeeId={employeeId}";
    public const string UpdateSearchIndexExecutionPath = "/api/v2/admin/UpdateSearchIndex?id={id}";
    public const string GuidPlaceholder = "00000000-0000-0000-0000-000000000000";
    /// <summary>
    /// This equals the content type the documents controller returns, so the declared file response
    /// and the served file agree.
    /// </summary>
    public const string DownloadContentType = "application/json; charset=utf-8";
}
