/*
 * Lists the states a project membership request can hold.
 */
namespace NordaDor;

public enum ProjectMembershipRequestStatus
{
    Pending,
    Approved,
    Rejected,
    Cancelled
}
