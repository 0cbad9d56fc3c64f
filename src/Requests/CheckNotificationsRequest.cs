/*
 * Carries one employee GUID, named like the notifications check form field.
 */
namespace Demands.Admin.Requests;

public sealed class CheckNotificationsRequest
{
    public Guid EmployeeId { get; set; }
}
