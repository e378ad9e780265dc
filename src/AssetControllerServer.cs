/*
 * Declares upload and download of a project asset's data, each returning a bool.
 */
namespace NordaDor;

public interface AssetControllerServer
{
    Task<bool> UploadAssetData(int ProjectID, int AssetEntityID, bool OverWrite = false);
    Task<bool> DownloadAssetData(int ProjectID, int AssetEntityID);
}
