// Replacement for Solo.Toolbox, which no registry serves, written from the Demands admin module's calls.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Configurations;

namespace Solo.Toolbox.Extensions;

public static class ConfigurationServiceCollectionExtensions
{
    private const string Suffix = "Configuration";

    /// <summary>
    /// Binds the section named after <typeparamref name="T"/> less "Configuration" (SoloConfiguration
    /// reads "Solo") into a singleton; a setting that is absent stays null.
    /// </summary>
    public static IServiceCollection AddConfiguration<T>(this IServiceCollection services, IConfiguration configuration)
        where T : class, ICustomConfiguration, new()
    {
        var name = typeof(T).Name;
        var section = name.EndsWith(Suffix, StringComparison.Ordinal) ? name[..^Suffix.Length] : name;
        return services.AddSingleton(configuration.GetSection(section).Get<T>() ?? new T());
    }
}
