// Stand-in for the outside story library, which no registry serves.
using System.Text.Json.Serialization;

namespace F4P4StoryLib.StoryLibExternal.Action.Interfaces;

/// <summary>
/// A story action, identified by its ID within a project and placed at a path.
/// </summary>
[JsonConverter(typeof(StandInConverter<IStoryAction, StoryAction>))]
public interface IStoryAction
{
    int ID { get; set; }
    string Path { get; set; }
}

/// <summary>
/// The stand-in's story action.
/// </summary>
public class StoryAction : IStoryAction
{
    public int ID { get; set; }
    public string Path { get; set; } = "";
}
