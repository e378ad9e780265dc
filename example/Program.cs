// Drives F4P4Client against the stand-in back end: dotnet run --project example -- [url] [user]
using Microsoft.AspNetCore.SignalR.Client;
using NordaDor;
using NordaDor.Client;
using NordaDor.DTOs;

var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
var user = args.Length > 1 ? args[1] : "alice";

var client = new F4P4Client { _clientHubConnection = new HubConnectionBuilder().WithUrl($"{url}/hub?user={user}&password=pw").Build() };
await client.ConnectHubsAsync();
var server = client.ServerMethods;

await server.CreateProject("Example", "made by the example");
var projects = await server.GetAllProjects();
Console.WriteLine($"{user}'s projects: {string.Join(", ", projects!.Select(p => $"{p.ProjectId} {p.Name}"))}");
var projectId = projects!.Last().ProjectId;

await server.AddStoryAction(projectId);
await server.AddStoryAction(projectId, "root/intro");
var actions = await server.GetAllActions(projectId);
Console.WriteLine($"actions: {string.Join(", ", actions!.Select(a => $"{a.ID} {a.Path}"))}");

var assetId = await server.AddStoryAsset(projectId, new AssetCreationRequestDto { Name = "Cover", Path = "art" });
Console.WriteLine($"asset {assetId} added; upload allowed: {await server.UploadAssetData(projectId, assetId)}");

using var http = new HttpClient();
var assetUri = $"{url}/assets/{projectId}/{assetId}";
using (await F4P4Client.UploadStreamAsync(http, new MemoryStream(new byte[] { 1, 2, 3, 4, 5 }), assetUri, progress: new ConsoleProgress())) { }

using var download = new MemoryStream();
await (await F4P4Client.DownloadThumbnailStreamAsync(http, assetUri)).CopyToAsync(download);
Console.WriteLine($"downloaded: {string.Join(" ", download.ToArray())}; data held: {await server.DownloadAssetData(projectId, assetId)}");

await client.DisconnectHubsAsync();
await client.DisposeHubsAsync();

/// <summary>
/// Prints each progress report as it comes, in order.
/// </summary>
class ConsoleProgress : IProgress<FileTransferProgressInfo>
{
    public void Report(FileTransferProgressInfo value) => Console.WriteLine($"upload {value.Status}: {value.BytesTransferred} of {value.TotalBytes} bytes");
}
