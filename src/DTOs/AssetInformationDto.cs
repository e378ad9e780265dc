namespace NordaDor.DTOs
{
    /// <summary>
    /// Describes a story asset by id, name and path.
    /// </summary>
    public class AssetInformationDto
    {
        public int AssetId { get; set; }
        public string Name { get; set; } = "";
        public string Path { get; set; } = "";
    }
}
