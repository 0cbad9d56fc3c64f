/*
 * Carries a single email string, named like the email check form field.
 */
namespace Demands.Admin.Requests;

public sealed class CheckEmailRequest
{
    public string Email { get; set; }
}
