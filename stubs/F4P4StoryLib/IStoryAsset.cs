// Stand-in for the outside story library, which no registry serves.
using System.Text.Json.Serialization;

namespace F4P4StoryLib.StoryLibExternal.Asset.Interfaces;

/// <summary>
/// A story asset, identified by its ID within a project, with the time it last changed.
/// </summary>
[JsonConverter(typeof(StandInConverter<IStoryAsset, StoryAsset>))]
public interface IStoryAsset
{
    int ID { get; set; }
    string Name { get; set; }
    string Path { get; set; }
    DateTime UpdatedTime { get; set; }
}

/// <summary>
/// The stand-in's story asset.
/// </summary>
public class StoryAsset : IStoryAsset
{
    public int ID { get; set; }
    public string Name { get; set; } = "";
    public string Path { get; set; } = "";
    public DateTime UpdatedTime { get; set; }
}
