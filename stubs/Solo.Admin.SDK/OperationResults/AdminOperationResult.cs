// Replacement for the Solo Admin SDK, which no registry serves, written from the Demands admin module's calls.
namespace Solo.Admin.SDK.OperationResults;

/// <summary>
/// What an action answers: the host writes it as StatusCode with Value as its JSON body, or no body
/// when Value is null.
/// </summary>
public sealed class AdminOperationResult(int statusCode, object? value)
{
    public int StatusCode { get; } = statusCode;

    public object? Value { get; } = value;

    public static AdminOperationResult NoContent() => new(204, null);

    public static AdminOperationResult Json(object value, int statusCode = 200) => new(statusCode, value);
}
