// Replacement for Solo.Toolbox, which no registry serves, written from the Demands admin module's calls.
namespace Solo.Toolbox.Configurations;

/// <summary>
/// Marks a settings class that AddConfiguration binds from its own configuration section.
/// </summary>
public interface ICustomConfiguration;
