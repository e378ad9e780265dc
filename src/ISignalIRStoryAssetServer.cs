/*
 * Declares the story asset calls in both directions. Server methods add, delete, update and query
 * a project's assets, taking the project ID first. Client callbacks report each added, deleted or
 * updated asset together with the acting user and the project ID.
 */
using NordaDor.DTOs;
using F4P4StoryLib.StoryLibExternal.Asset.Interfaces;

namespace NordaDor;

public interface ISignalIRStoryAssetClient
{
    Task StoryAssetAdded(Models.DTO.ProjectUserDto user, int projectID,
        AssetInformationDto asset);
    Task StoryAssetDeleted(Models.DTO.ProjectUserDto user, int projectID,
        AssetInformationDto asset);
    Task StoryAssetUpdated(Models.DTO.ProjectUserDto user, int projectID,
        AssetInformationDto asset);
}

public interface ISignalIRStoryAssetServer
{
    Task<int> AddStoryAsset(int projectID, AssetCreationRequestDto storyAssetInfo);
    Task DeleteStoryAsset(int projectID, int assetId);
    Task UpdateStoryAsset(int projectID, AssetCreationRequestDto storyAssetInfo);
    Task<IList<IStoryAsset>> GetAllAssets(int projectID);
    Task<IList<IStoryAsset>> GetAllAssetsSince(int projectID, DateTime Since);
    Task<IList<IStoryAsset>> GetAssetsPaged(int projectID, int pageNumber, int assetsPerPage);
    Task<IList<IStoryAsset>> GetAssetsAfter(int projectID, int lastSeenAssetId, int count);

    /// <summary>
    /// The path queries return AssetInformationDto summaries rather than IStoryAsset objects, the
    /// same type that the client callbacks carry.
    /// </summary>
    Task<IList<AssetInformationDto>> GetAssetsInPath(int projectID, string Path);

    Task<IList<AssetInformationDto>> GetAssetsInPathFilterBy(int projectID, string RootPath, string Query);
}
