// Stand-in for the outside story library, which no registry serves.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace F4P4StoryLib;

/// <summary>
/// Reads and writes an interface of the story library as its stand-in class, so that the
/// interface crosses the hub's JSON protocol in a list and as a single value.
/// </summary>
public class StandInConverter<TInterface, TClass> : JsonConverter<TInterface> where TClass : TInterface
{
    public override TInterface? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        JsonSerializer.Deserialize<TClass>(ref reader, options);

    public override void Write(Utf8JsonWriter writer, TInterface value, JsonSerializerOptions options) =>
        JsonSerializer.Serialize(writer, value, value!.GetType(), options);
}
