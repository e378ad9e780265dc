// Stand-in for the NordaDor back end, which is not in this repository: one hub and the asset data
// routes, with all state in memory.
using Microsoft.AspNetCore.SignalR;
using NordaDor.DTOs;
using NordaDor.Models.DTO;
using F4P4StoryLib.StoryLibExternal.Action.Interfaces;
using F4P4StoryLib.StoryLibExternal.Asset.Interfaces;

namespace NordaDor.Server;

/// <summary>
/// Builds the stand-in: the hub at /hub and POST and GET /assets/{projectId}/{assetId}.
/// </summary>
public static class BackEnd
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddSingleton<BackEndState>();
        builder.Services.AddSignalR(options => options.AddFilter<OneCallAtATime>());
        var app = builder.Build();
        app.MapHub<BackEndHub>("/hub");
        app.MapPost("/assets/{projectId}/{assetId}", async (int projectId, int assetId, HttpRequest request, BackEndState state) =>
        {
            var data = new MemoryStream();
            await request.Body.CopyToAsync(data);
            state.Data[(projectId, assetId)] = data.ToArray();
        });
        app.MapGet("/assets/{projectId}/{assetId}", (int projectId, int assetId, BackEndState state) =>
            state.Data.TryGetValue((projectId, assetId), out var data) ? Results.Bytes(data) : Results.NotFound());
        return app;
    }
}

/// <summary>
/// Runs the hub's calls one at a time, since they share the in-memory state.
/// </summary>
public class OneCallAtATime : IHubFilter
{
    private readonly SemaphoreSlim _gate = new(1, 1);

    public async ValueTask<object?> InvokeMethodAsync(HubInvocationContext context, Func<HubInvocationContext, ValueTask<object?>> next)
    {
        await _gate.WaitAsync();
        try { return await next(context); }
        finally { _gate.Release(); }
    }

    public async Task OnConnectedAsync(HubLifetimeContext context, Func<HubLifetimeContext, Task> next)
    {
        await _gate.WaitAsync();
        try { await next(context); }
        finally { _gate.Release(); }
    }
}

/// <summary>
/// A project and everything that belongs to it.
/// </summary>
public class ProjectState
{
    public ProjectDto Project { get; set; } = new();
    public List<ProjectUserDto> Members { get; } = new();
    public List<MembershipRequestDto> Requests { get; } = new();
    public List<GameClientTokenDto> Tokens { get; } = new();
    public List<ReleaseDto> Releases { get; } = new();
    public List<IStoryAction> Actions { get; } = new();
    public List<StoryAsset> Assets { get; } = new();
}

/// <summary>
/// The stand-in's whole state; one sequence numbers every user, project, request, release, action
/// and asset.
/// </summary>
public class BackEndState
{
    private int _lastId;
    public int NextId() => ++_lastId;
    public List<UserInfoDto> Users { get; } = new();
    public Dictionary<int, string> Passwords { get; } = new();
    public Dictionary<int, ProjectState> Projects { get; } = new();
    public System.Collections.Concurrent.ConcurrentDictionary<(int ProjectId, int AssetId), byte[]> Data { get; } = new();
}
