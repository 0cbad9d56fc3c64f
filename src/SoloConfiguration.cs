using Solo.Admin.SDK;
using Solo.Toolbox.Configurations;

namespace Demands.Admin;

/// <summary>
/// Конфигурация Managed Admin Demands.
/// </summary>
public sealed class SoloConfiguration : ICustomConfiguration, IAdminServiceConfiguration
{
    /// <summary>
    /// Base address for the vacation refresh client; it must be an absolute URI.
    /// </summary>
    public string BaseUrl { get; set; } = null!;
}
