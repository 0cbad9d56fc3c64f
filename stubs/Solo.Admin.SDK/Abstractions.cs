// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
using Solo.Admin.SDK.Definitions;
using Solo.Admin.SDK.OperationResults;
using Solo.Admin.SDK.Records;

namespace Solo.Admin.SDK;

/// <summary>
/// Settings of an admin module that talks to a backend: BaseUrl is that backend's absolute address.
/// </summary>
public interface IAdminServiceConfiguration
{
    string BaseUrl { get; }
}

/// <summary>
/// Gives the module's manifest, which the host serves.
/// </summary>
public interface IManifestProvider
{
    ValueTask<AdminManifestDefinition> GetManifestAsync(CancellationToken cancellationToken = default);
}

/// <summary>
/// Runs an action's declared execution against the backend.
/// </summary>
public interface IManifestActionExecutor
{
    ValueTask<AdminOperationResult> ExecuteAsync(ResolvedAction action, OperationRequest request,
        CancellationToken cancellationToken);
}

/// <summary>
/// Runs the actions of one service: the module's own code first, the action executor when that
/// returns null.
/// </summary>
public abstract class ManifestOperationHandler(IManifestActionExecutor actionExecutor)
{
    public abstract string ServiceId { get; }

    /// <summary>
    /// The host's entry for an action of this service.
    /// </summary>
    public ValueTask<AdminOperationResult> ExecuteAsync(ResolvedAction action, OperationRequest request,
        CancellationToken cancellationToken = default)
    {
        return ExecuteCustomAction(action, request, cancellationToken)
            ?? actionExecutor.ExecuteAsync(action, request, cancellationToken);
    }

    protected virtual ValueTask<AdminOperationResult>? ExecuteCustomAction(ResolvedAction action,
        OperationRequest request,
        CancellationToken cancellationToken)
    {
        return null;
    }
}
