using Solo.Toolbox.Configurations;

namespace Demands.Admin;

/// <summary>
/// Reindexer and ProfileBuilder are single values; All is 3, which is 1 and 2 combined.
/// </summary>
public enum IndexerMode
{
    Reindexer = 1,
    ProfileBuilder = 2,
    All = 3
}

/// <summary>
/// Конфигурация для запуска DocumentProcessing в виде внешнего процесса.
/// </summary>
public sealed class DocumentIndexerConfiguration : ICustomConfiguration
{
    /// <summary>
    /// Each setting stays null when the configuration does not provide it.
    /// </summary>
    public string WorkingDirectory { get; set; }
    public string FileName { get; set; }
    public string Arguments { get; set; }
    public string ConfigPath { get; set; }
}
