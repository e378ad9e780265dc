using NordaDor.DTOs;
using NordaDor.Models.DTO;

namespace NordaDor;

/// <summary>
/// Project hub methods; those returning plain Task are sent without waiting for the server to
/// complete.
/// </summary>
public interface ISignalIRProjectServer
{
    #region Project Control

    /// <summary>
    /// Creates a new project with the specified name.
    /// </summary>
    /// <param name="projectName">The name of the project.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task CreateProject(string projectName, string? ProjectDescription = null);

    /// <summary>
    /// Deletes a project with the specified ID.
    /// </summary>
    /// <param name="projectID">The ID of the project to delete.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task DeleteProject(int projectID);

    /// <summary>
    /// Updates a project with the specified ID.
    /// </summary>
    /// <param name="projectID">The ID of the project to update.</param>
    /// <param name="newName">The new name of the project.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task UpdateProject(int projectID, string newName, string? newDescription = null);

    /// <summary>
    /// Sent without a result, so a rejected request is not reported through this call.
    /// </summary>
    Task RequestToJoinProject(MembershipRequestDto request);
    Task<List<MembershipRequestDto>?> GetJoinRequests(int projectID);
    /// <summary>
    /// Takes only the request id; the project is identified through the request.
    /// </summary>
    Task ApproveJoinRequest(int requestID);
    Task RejectJoinRequest(int requestID, string? reason);
    /// <summary>
    /// Sent without waiting, so failures are not reported to the caller.
    /// </summary>
    Task TransferOwnership(int projectID, int newOwnerUserID);
    Task UpdateMemberRole(int projectID, int userID, ProjectRole newRole);
    /// <summary>
    /// Create a new game client token for the specified project.
    /// </summary>
    /// <param name="projectID">The ID of the project to create the token for.</param>
    /// <param name="gameClientTokenCreationRequest">The request to create the game client token.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task CreateGameClientToken(int projectID, GameClientTokenCreationRequestDto gameClientTokenCreationRequest);

    Task CreateRelease(int projectID, CreateReleaseRequestDto request);

    #endregion

    #region Project Information

    /// <summary>
    /// Gets information about a project with the specified ID.
    /// </summary>
    /// <param name="projectID">The ID of the project to get.</param>
    /// <returns>Along with project.</returns>
    Task<ProjectDto?> GetProject(int projectID);

    /// <summary>
    /// Gets all projects owned by the currently authenticated user.
    /// </summary>
    /// <returns> Along with projects.</returns>
    Task<List<ProjectDto>?> GetAllProjects();

    /// <summary>
    /// Joins a project with the specified ID.
    /// </summary>
    /// <param name="projectID">The ID of the project to join.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    Task JoinProjectGroup(int projectID);

    /// <summary>
    /// Paged by page number and page size.
    /// </summary>
    Task<List<ProjectUserDto>?> GetProjectMembers(int projectID, int Page, int CountPerPage);

    Task<List<GameClientTokenDto>?> GetGameClientTokens(int projectID);

    Task<List<ReleaseDto>?> GetReleases(int projectID);

    /// <summary>
    /// The token is identified by its string value, not by an id.
    /// </summary>
    Task RemoveGameClientToken(int projectID, string token);

    Task DeleteRelease(int projectID, int releaseID);
    #endregion
}
