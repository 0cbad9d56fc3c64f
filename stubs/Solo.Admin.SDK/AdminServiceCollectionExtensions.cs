// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Solo.Admin.SDK.Services;
using Solo.Admin.SDK.Validation;
using Solo.Toolbox.Configurations;
using Solo.Toolbox.Extensions;

namespace Solo.Admin.SDK;

public static class AdminServiceCollectionExtensions
{
    /// <summary>
    /// Binds <typeparamref name="T"/> as AddConfiguration does, serves it as the
    /// IAdminServiceConfiguration, and registers the accessor of the incoming request's context.
    /// </summary>
    public static IServiceCollection AddAdminConfiguration<T>(this IServiceCollection services, IConfiguration configuration)
        where T : class, ICustomConfiguration, IAdminServiceConfiguration, new()
    {
        services.AddConfiguration<T>(configuration);
        services.AddSingleton<IAdminServiceConfiguration>(provider => provider.GetRequiredService<T>());
        services.AddHttpContextAccessor();
        services.TryAddSingleton<IOutboundAdminRequestContextAccessor, OutboundAdminRequestContextAccessor>();
        return services;
    }

    /// <summary>
    /// Makes the client send an admin access token for <paramref name="audience"/>.
    /// </summary>
    public static IHttpClientBuilder AddAdminAccessToken(this IHttpClientBuilder builder, string audience)
    {
        return builder.AddHttpMessageHandler(() => new AdminAccessTokenHandler(audience));
    }

    public static IServiceCollection AddAdminManifestProvider<T>(this IServiceCollection services)
        where T : class, IManifestProvider
    {
        services.TryAddSingleton<IManifestValidator, ManifestValidator>();
        return services.AddSingleton<IManifestProvider, T>();
    }

    public static IServiceCollection AddAdminOperationHandler<T>(this IServiceCollection services)
        where T : ManifestOperationHandler
    {
        services.TryAddScoped<IManifestActionExecutor, ManifestActionExecutor>();
        return services.AddScoped<ManifestOperationHandler, T>();
    }
}
