using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using NordaDor.Client;
using NordaDor.DTOs;
using NordaDor.Entities;
using NordaDor.Models.DTO;
using NordaDor.Server;

namespace NordaDor.Tests;

/// <summary>
/// Each job through F4P4Client.ServerMethods, with real hub connections to the stand-in back end.
/// </summary>
public class HubJobTests : IAsyncLifetime
{
    private WebApplication _backEnd;
    private string _url = "";

    public async Task InitializeAsync()
    {
        _backEnd = BackEnd.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
        await _backEnd.StartAsync();
        _url = _backEnd.Urls.Single();
    }

    public async Task DisposeAsync() => await _backEnd.DisposeAsync();

    private async Task<F4P4Client> Connect(string user)
    {
        var client = new F4P4Client { _clientHubConnection = new HubConnectionBuilder().WithUrl($"{_url}/hub?user={user}&password=pw").Build() };
        await client.ConnectHubsAsync();
        return client;
    }

    private static async Task<int> NewProject(F4P4Client client)
    {
        await client.ServerMethods.CreateProject("Saga");
        return (await client.ServerMethods.GetAllProjects())!.Single().ProjectId;
    }

    [Fact]
    public async Task ConnectDisconnectAndDisposeMoveTheState()
    {
        var client = await Connect("alice");
        Assert.Equal(HubConnectionState.Connected, client._clientHubConnection.State);
        await Assert.ThrowsAsync<InvalidOperationException>(client.ConnectHubsAsync);

        await client.DisconnectHubsAsync();
        Assert.Equal(HubConnectionState.Disconnected, client._clientHubConnection.State);

        await client.ConnectHubsAsync();
        await client.DisposeHubsAsync();
        Assert.Equal(HubConnectionState.Disconnected, client._clientHubConnection.State);
        await Assert.ThrowsAsync<ObjectDisposedException>(client.ConnectHubsAsync);
    }

    [Fact]
    public async Task ProjectMemberTokenAndReleaseSendsAreSeenByInvokes()
    {
        var alice = await Connect("alice");
        var bob = await Connect("bob");
        var projectId = await NewProject(alice);
        Assert.Null((await alice.ServerMethods.GetProject(projectId))!.Description);

        await bob.ServerMethods.RequestToJoinProject(new MembershipRequestDto { ProjectId = projectId });
        var bobId = await bob.ServerMethods.GetUserID();
        var request = (await alice.ServerMethods.GetJoinRequests(projectId))!.Single();
        Assert.Equal((bobId, ProjectMembershipRequestStatus.Pending), (request.UserId, request.Status));
        await alice.ServerMethods.ApproveJoinRequest(request.RequestId);
        var members = await alice.ServerMethods.GetProjectMembers(projectId, 0, 10);
        Assert.Equal(new[] { ("alice", ProjectRole.Owner), ("bob", ProjectRole.Viewer) }, members!.Select(m => (m.Username, m.Role)));

        await alice.ServerMethods.CreateGameClientToken(projectId, new GameClientTokenCreationRequestDto { Label = "beta", Type = GameClientTokenType.Beta });
        await alice.ServerMethods.CreateRelease(projectId, new CreateReleaseRequestDto { Name = "1.0" });
        var token = (await alice.ServerMethods.GetGameClientTokens(projectId))!.Single();
        Assert.Equal(("beta", GameClientTokenType.Beta), (token.Label, token.Type));
        Assert.Equal("1.0", (await alice.ServerMethods.GetReleases(projectId))!.Single().Name);
    }

    [Fact]
    public async Task UserCallsAnswerForTheConnectionsUser()
    {
        var alice = await Connect("alice");
        Assert.Equal("alice", await alice.ServerMethods.GetUsername());
        Assert.Equal("alice", (await alice.ServerMethods.GetUser(await alice.ServerMethods.GetUserID()))!.Username);
        await Assert.ThrowsAsync<HubException>(() => alice.ServerMethods.UpdatePassword("wrong", "new"));
        Assert.Equal("alicia", await alice.ServerMethods.UpdateUsername("pw", "alicia"));
        Assert.Equal("alicia", await alice.ServerMethods.GetUsername());
    }

    [Fact]
    public async Task StoryActionsComeBackAndEditBeginReachesTheGroup()
    {
        var alice = await Connect("alice");
        var bob = await Connect("bob");
        var projectId = await NewProject(alice);
        var began = new TaskCompletionSource<(ProjectUserEntity?, int)>();
        bob._clientHubConnection.On<ProjectUserEntity?, int>(nameof(ISignalIRStoryActionClient.StoryActionEditBegan), (user, id) => began.SetResult((user, id)));
        await bob.ServerMethods.JoinProjectGroup(projectId);
        await bob.ServerMethods.GetUserID();

        var first = await alice.ServerMethods.AddStoryAction(projectId);
        var second = await alice.ServerMethods.AddStoryAction(projectId, "root/scene");
        Assert.NotEqual(first, second);
        var actions = await alice.ServerMethods.GetAllActions(projectId);
        Assert.Equal(new[] { (first, "root"), (second, "root/scene") }, actions!.Select(a => (a.ID, a.Path)));
        Assert.Equal("root/scene", (await alice.ServerMethods.GetActionByID(projectId, second))!.Path);

        await alice.ServerMethods.StoryActionEditBegin(projectId, second);
        var (editor, actionId) = await began.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal((await alice.ServerMethods.GetUserID(), ProjectRole.Owner, second), (editor!.UserId, editor.Role, actionId));
    }

    [Fact]
    public async Task AddedStoryAssetIsFoundInItsPath()
    {
        var alice = await Connect("alice");
        var projectId = await NewProject(alice);
        var assetId = await alice.ServerMethods.AddStoryAsset(projectId, new AssetCreationRequestDto { Name = "Hero", Path = "art" });

        var found = (await alice.ServerMethods.GetAssetsInPath(projectId, "art")).Single();
        Assert.Equal((assetId, "Hero", "art"), (found.AssetId, found.Name, found.Path));
        Assert.Equal(assetId, (await alice.ServerMethods.GetAllAssets(projectId)).Single().ID);
    }

    [Fact]
    public async Task AssetDataChecksAnswerAroundAnUploadAndTheDownloadReturnsItsBytes()
    {
        var alice = await Connect("alice");
        var projectId = await NewProject(alice);
        var assetId = await alice.ServerMethods.AddStoryAsset(projectId, new AssetCreationRequestDto { Name = "Hero", Path = "art" });
        var bytes = new byte[] { 1, 2, 3, 4, 5 };
        Assert.True(await alice.ServerMethods.UploadAssetData(projectId, assetId));
        Assert.False(await alice.ServerMethods.DownloadAssetData(projectId, assetId));

        var http = new HttpClient();
        var uri = $"{_url}/assets/{projectId}/{assetId}";
        (await F4P4Client.UploadStreamAsync(http, new MemoryStream(bytes), uri)).Dispose();

        Assert.False(await alice.ServerMethods.UploadAssetData(projectId, assetId));
        Assert.True(await alice.ServerMethods.UploadAssetData(projectId, assetId, true));
        Assert.True(await alice.ServerMethods.DownloadAssetData(projectId, assetId));
        var read = new MemoryStream();
        await (await F4P4Client.DownloadThumbnailStreamAsync(http, uri)).CopyToAsync(read);
        Assert.Equal(bytes, read.ToArray());
    }
}
