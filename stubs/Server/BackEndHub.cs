// Stand-in for the NordaDor back end's hub: each contract method does the plain thing to the
// in-memory state, with no permission checks. Sign-in is not rebuilt: the caller is the user named
// by the hub URL's query values user and password, registered on first connection.
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.SignalR;
using NordaDor.DTOs;
using NordaDor.Entities;
using NordaDor.Models.DTO;
using F4P4StoryLib.StoryLibExternal.Action.Interfaces;
using F4P4StoryLib.StoryLibExternal.Asset.Interfaces;

namespace NordaDor.Server;

/// <summary>
/// The hub at /hub, answering every method of ISignalIRServer under its own name.
/// </summary>
public class BackEndHub : Hub<ISignalIRStoryActionClient>, ISignalIRServer
{
    private readonly BackEndState _state;

    public BackEndHub(BackEndState state)
    {
        _state = state;
    }

    private UserInfoDto Caller => (UserInfoDto)Context.Items["user"]!;

    private ProjectState Project(int projectID) => _state.Projects[projectID];

    private ProjectUserDto Member(int projectID, int userID)
    {
        var members = Project(projectID).Members;
        var member = members.FirstOrDefault(m => m.UserId == userID);
        if (member == null)
        {
            member = new ProjectUserDto { UserId = userID, Username = _state.Users.First(u => u.UserId == userID).Username };
            members.Add(member);
        }
        return member;
    }

    private static List<T> PageOf<T>(IEnumerable<T> items, int page, int count) =>
        page < 0 || count < 0 ? new List<T>() : items.Skip(page * count).Take(count).ToList();

    public override async Task OnConnectedAsync()
    {
        var query = Context.GetHttpContext()!.Request.Query;
        var name = query["user"].ToString();
        var user = _state.Users.FirstOrDefault(u => u.Username == name);
        if (user == null)
        {
            user = new UserInfoDto { UserId = _state.NextId(), Username = name };
            _state.Users.Add(user);
            _state.Passwords[user.UserId] = query["password"].ToString();
        }
        Context.Items["user"] = user;
    }

    #region Projects, members, tokens and releases

    public async Task CreateProject(string projectName, string? ProjectDescription = null)
    {
        var project = new ProjectState { Project = { ProjectId = _state.NextId(), Name = projectName, Description = ProjectDescription } };
        _state.Projects[project.Project.ProjectId] = project;
        Member(project.Project.ProjectId, Caller.UserId).Role = ProjectRole.Owner;
    }

    public async Task DeleteProject(int projectID) => _state.Projects.Remove(projectID);

    public async Task UpdateProject(int projectID, string newName, string? newDescription = null)
    {
        Project(projectID).Project.Name = newName;
        Project(projectID).Project.Description = newDescription;
    }

    public async Task<ProjectDto?> GetProject(int projectID) => _state.Projects.GetValueOrDefault(projectID)?.Project;

    public async Task<List<ProjectDto>?> GetAllProjects() => _state.Projects.Values
        .Where(p => p.Members.Any(m => m.UserId == Caller.UserId && m.Role == ProjectRole.Owner))
        .Select(p => p.Project).ToList();

    public Task JoinProjectGroup(int projectID) => Groups.AddToGroupAsync(Context.ConnectionId, projectID.ToString());

    public async Task RequestToJoinProject(MembershipRequestDto request) => Project(request.ProjectId).Requests.Add(new MembershipRequestDto
    {
        RequestId = _state.NextId(), ProjectId = request.ProjectId, UserId = Caller.UserId, Status = ProjectMembershipRequestStatus.Pending
    });

    public async Task<List<MembershipRequestDto>?> GetJoinRequests(int projectID) => _state.Projects.GetValueOrDefault(projectID)?.Requests.ToList();

    private MembershipRequestDto Request(int requestID) => _state.Projects.Values.SelectMany(p => p.Requests).First(r => r.RequestId == requestID);

    public async Task ApproveJoinRequest(int requestID)
    {
        var request = Request(requestID);
        request.Status = ProjectMembershipRequestStatus.Approved;
        Member(request.ProjectId, request.UserId).Role = ProjectRole.Viewer;
    }

    public async Task RejectJoinRequest(int requestID, string? reason) => Request(requestID).Status = ProjectMembershipRequestStatus.Rejected;

    public async Task TransferOwnership(int projectID, int newOwnerUserID)
    {
        foreach (var owner in Project(projectID).Members.Where(m => m.Role == ProjectRole.Owner))
        {
            owner.Role = ProjectRole.Leader;
        }
        Member(projectID, newOwnerUserID).Role = ProjectRole.Owner;
    }

    public async Task UpdateMemberRole(int projectID, int userID, ProjectRole newRole) => Member(projectID, userID).Role = newRole;

    public async Task<List<ProjectUserDto>?> GetProjectMembers(int projectID, int Page, int CountPerPage) =>
        PageOf(Project(projectID).Members, Page, CountPerPage);

    public async Task CreateGameClientToken(int projectID, GameClientTokenCreationRequestDto gameClientTokenCreationRequest) =>
        Project(projectID).Tokens.Add(new GameClientTokenDto
        {
            ProjectId = projectID,
            Label = gameClientTokenCreationRequest.Label,
            Type = gameClientTokenCreationRequest.Type,
            ExpiryTime = gameClientTokenCreationRequest.ExpiryTime,
            Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)),
            CreatedTime = DateTime.UtcNow,
            CreatedByUserId = Caller.UserId
        });

    public async Task<List<GameClientTokenDto>?> GetGameClientTokens(int projectID) => _state.Projects.GetValueOrDefault(projectID)?.Tokens.ToList();

    public async Task RemoveGameClientToken(int projectID, string token) => Project(projectID).Tokens.RemoveAll(t => t.Token == token);

    public async Task CreateRelease(int projectID, CreateReleaseRequestDto request) =>
        Project(projectID).Releases.Add(new ReleaseDto { ReleaseId = _state.NextId(), ProjectId = projectID, Name = request.Name });

    public async Task<List<ReleaseDto>?> GetReleases(int projectID) => _state.Projects.GetValueOrDefault(projectID)?.Releases.ToList();

    public async Task DeleteRelease(int projectID, int releaseID) => Project(projectID).Releases.RemoveAll(r => r.ReleaseId == releaseID);

    #endregion

    #region User

    public async Task<int> GetUserID() => Caller.UserId;

    public async Task<string> GetUsername() => Caller.Username;

    public async Task<string> GetBio() => Caller.Bio;

    public async Task<UserInfoDto?> GetCurrentUserInfo() => Caller;

    public async Task<UserInfoDto?> GetUser(int userId) => _state.Users.FirstOrDefault(u => u.UserId == userId);

    public async Task<bool> SetBio(string bio)
    {
        Caller.Bio = bio;
        return true;
    }

    private void CheckPassword(string currentPassword)
    {
        if (_state.Passwords[Caller.UserId] != currentPassword)
        {
            throw new UnauthorizedAccessException("The current password is wrong.");
        }
    }

    public async Task<string> UpdateUsername(string currentPassword, string newUsername)
    {
        CheckPassword(currentPassword);
        Caller.Username = newUsername;
        return Caller.Username;
    }

    public async Task<bool> UpdatePassword(string currentPassword, string newPassword, bool LogOutAll = false)
    {
        CheckPassword(currentPassword);
        _state.Passwords[Caller.UserId] = newPassword;
        return true;
    }

    #endregion

    #region Story actions

    public async Task<int> AddStoryAction(int projectID, string actionPath = "root")
    {
        var action = new StoryAction { ID = _state.NextId(), Path = actionPath };
        Project(projectID).Actions.Add(action);
        return action.ID;
    }

    public async Task UpdateStoryAction(int projectID, byte[] action)
    {
        var updated = JsonSerializer.Deserialize<IStoryAction>(action)!;
        var actions = Project(projectID).Actions;
        actions[actions.FindIndex(a => a.ID == updated.ID)] = updated;
    }

    public async Task DeleteStoryAction(int projectID, int actionId) => Project(projectID).Actions.RemoveAll(a => a.ID == actionId);

    private ProjectUserEntity? CallerEntity(int projectID) => Project(projectID).Members
        .Where(m => m.UserId == Caller.UserId)
        .Select(m => new ProjectUserEntity { UserId = m.UserId, ProjectId = projectID, Role = m.Role })
        .FirstOrDefault();

    public Task StoryActionEditBegin(int projectID, int actionId) =>
        Clients.OthersInGroup(projectID.ToString()).StoryActionEditBegan(CallerEntity(projectID), actionId);

    public Task StoryActionEditEnd(int projectID, int actionId) =>
        Clients.OthersInGroup(projectID.ToString()).StoryActionEditEnded(CallerEntity(projectID), actionId);

    public async Task<List<IStoryAction>?> GetAllActions(int projectID) => _state.Projects.GetValueOrDefault(projectID)?.Actions.ToList();

    public async Task<List<IStoryAction>?> GetActions(int projectID, int startActionId, int count) =>
        Project(projectID).Actions.Where(a => a.ID >= startActionId).Take(count).ToList();

    public async Task<List<IStoryAction>?> GetActionsAfter(int projectID, int lastSeenActionId, int count) =>
        Project(projectID).Actions.Where(a => a.ID > lastSeenActionId).Take(count).ToList();

    public async Task<List<IStoryAction>?> GetActionsPaged(int projectID, int pageNumber, int countPerPage) =>
        PageOf(Project(projectID).Actions, pageNumber, countPerPage);

    public async Task<IStoryAction?> GetActionByID(int projectID, int actionId) => Project(projectID).Actions.FirstOrDefault(a => a.ID == actionId);

    #endregion

    #region Story assets

    public async Task<int> AddStoryAsset(int projectID, AssetCreationRequestDto storyAssetInfo)
    {
        var asset = new StoryAsset { ID = _state.NextId(), Name = storyAssetInfo.Name, Path = storyAssetInfo.Path, UpdatedTime = DateTime.UtcNow };
        Project(projectID).Assets.Add(asset);
        return asset.ID;
    }

    public async Task DeleteStoryAsset(int projectID, int assetId) => Project(projectID).Assets.RemoveAll(a => a.ID == assetId);

    public async Task UpdateStoryAsset(int projectID, AssetCreationRequestDto storyAssetInfo)
    {
        var asset = Project(projectID).Assets.First(a => a.ID == storyAssetInfo.AssetId);
        asset.Name = storyAssetInfo.Name;
        asset.Path = storyAssetInfo.Path;
        asset.UpdatedTime = DateTime.UtcNow;
    }

    public async Task<IList<IStoryAsset>> GetAllAssets(int projectID) => Project(projectID).Assets.ToList<IStoryAsset>();

    public async Task<IList<IStoryAsset>> GetAllAssetsSince(int projectID, DateTime Since) =>
        Project(projectID).Assets.Where(a => a.UpdatedTime > Since).ToList<IStoryAsset>();

    public async Task<IList<IStoryAsset>> GetAssetsPaged(int projectID, int pageNumber, int assetsPerPage) =>
        PageOf<IStoryAsset>(Project(projectID).Assets, pageNumber, assetsPerPage);

    public async Task<IList<IStoryAsset>> GetAssetsAfter(int projectID, int lastSeenAssetId, int count) =>
        Project(projectID).Assets.Where(a => a.ID > lastSeenAssetId).Take(count).ToList<IStoryAsset>();

    private IList<AssetInformationDto> Information(int projectID, Func<StoryAsset, bool> filter) => Project(projectID).Assets
        .Where(filter).Select(a => new AssetInformationDto { AssetId = a.ID, Name = a.Name, Path = a.Path }).ToList();

    public async Task<IList<AssetInformationDto>> GetAssetsInPath(int projectID, string Path) =>
        Information(projectID, a => a.Path == Path);

    public async Task<IList<AssetInformationDto>> GetAssetsInPathFilterBy(int projectID, string RootPath, string Query) =>
        Information(projectID, a => a.Path.StartsWith(RootPath) && a.Name.Contains(Query));

    #endregion

    #region Asset data

    public async Task<bool> UploadAssetData(int ProjectID, int AssetEntityID, bool OverWrite = false) =>
        Project(ProjectID).Assets.Any(a => a.ID == AssetEntityID) && (OverWrite || !_state.Data.ContainsKey((ProjectID, AssetEntityID)));

    public async Task<bool> DownloadAssetData(int ProjectID, int AssetEntityID) => _state.Data.ContainsKey((ProjectID, AssetEntityID));

    #endregion
}
