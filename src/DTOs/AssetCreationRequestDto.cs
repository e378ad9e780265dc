namespace NordaDor.DTOs
{
    /// <summary>
    /// What a story asset is added from; AssetId names the asset that UpdateStoryAsset changes.
    /// </summary>
    public class AssetCreationRequestDto
    {
        public int AssetId { get; set; }
        public string Name { get; set; } = "";
        public string Path { get; set; } = "";
    }
}
