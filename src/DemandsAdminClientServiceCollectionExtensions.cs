/*
 * Registers the admin module: configuration binding, two HTTP clients that each attach an admin
 * access token for the same audience, the indexer settings, the manifest provider, the operation
 * handler and the scoped documents client.
 */
using Demands.Admin.Http;
using Demands.Admin.Manifest;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Admin.SDK;
using Solo.Admin.SDK.Services;
using Solo.Toolbox.Configurations;
using Solo.Toolbox.Extensions;

namespace Demands.Admin;

public static class DemandsAdminClientServiceCollectionExtensions
{
    private const string TargetAudience = "<target-audience-id>";

    public static void AddDemandsAdmin(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddAdminConfiguration<SoloConfiguration>(configuration);
        services.AddHttpClient<HttpClientService>()
            .AddAdminAccessToken(TargetAudience);
        // The vacation client resolves its relative paths against SoloConfiguration.BaseUrl. An
        // unset or relative BaseUrl makes the Uri constructor throw when the client is created.
        services.AddHttpClient<HttpVacationRefreshClient>(static (provider, client) =>
            {
                var config = provider.GetRequiredService<SoloConfiguration>();
                client.BaseAddress = new Uri(config.BaseUrl);
            })
            .AddAdminAccessToken(TargetAudience);
        services.AddConfiguration<DocumentIndexerConfiguration>(configuration);
        services.AddAdminManifestProvider<DemandsManifestProvider>();
        services.AddAdminOperationHandler<Operations.DemandsOperationHandler>();
        services.AddScoped<IDocumentsClient, HttpDocumentsClient>();
    }
}
