namespace NordaDor;

// Enum for activity types
public enum ActivityType
{
    AddStoryAction,
    RemoveStoryAction,
    UpdateStoryAction,
    AddStoryAsset,
    RemoveStoryAsset,
    UpdateStoryAsset
}
