/*
 * Declares the project callbacks the server can send to a client. They cover joining, role
 * changes, removal, join requests, project updates, new members, releases and game client tokens.
 * Each callback returns a Task.
 */
using NordaDor.DTOs;
using NordaDor.Models.DTO;

namespace NordaDor;

public interface ISignalIRProjectClient
{
    /* Project Control */
    Task JoinedProject(Models.DTO.ProjectDto project);
    Task ProjectRoleUpdated(string? projectName, int projectID, ProjectRole oldRole, ProjectRole newRole);
    /// <summary>
    /// isProjectDeleted lets the client tell a deleted project apart from being removed from one
    /// that still exists.
    /// </summary>
    Task RemovedFromProject(string? projectName, int projectID, string? removerUsername, string? reason, bool isProjectDeleted);

    Task ReceiveOrUpdateProjectJoinRequest(MembershipRequestDto request);
    Task MyJoinRequestUpdated(MembershipRequestDto updatedRequest);
    Task ReceiveProjectUpdates(ProjectDto Updates);
    Task ReceiveNewUserJoinedProject(int projectId, ProjectUserDto newUser);

    Task ProjectReleaseAddedOrUpdated(int projectId, ReleaseDto ReleaseInfo);

    Task GameClientTokenCreated(int projectId, GameClientTokenDto tokenInfo);

    Task GameClientTokenRemoved(int projectId, string token);

    Task ReleaseRemoved(int projectID, int releaseID);
}
