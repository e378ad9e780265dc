using F4P4StoryLib.StoryLibExternal.Action.Interfaces;
namespace NordaDor;
/// <summary>
/// Story action hub methods; every call is scoped to a project ID.
/// </summary>
public interface ISignalIRStoryActionServer
{
    /*
    *  The reason these take in a projectID is because the server will be managing multiple projects and we need to know which one to check against
    */

    Task<int> AddStoryAction(int projectID, string actionPath = "root");
    /// <summary>
    /// The action travels as a serialized byte array rather than a typed object.
    /// </summary>
    Task UpdateStoryAction(int projectID, byte[] action);
    Task DeleteStoryAction(int projectID, int actionId);
    /// <summary>
    /// Begin and end bracket an edit so others receive StoryActionEditBegan and
    /// StoryActionEditEnded.
    /// </summary>
    Task StoryActionEditBegin(int projectID, int actionId);
    Task StoryActionEditEnd(int projectID, int actionId);
    //Retrieval
    Task<List<IStoryAction>?> GetAllActions(int projectID);
    Task<List<IStoryAction>?> GetActions(int projectID, int startActionId, int count);
    /// <summary>
    /// Keyset paging: pass the last action id received.
    /// </summary>
    Task<List<IStoryAction>?> GetActionsAfter(int projectID, int lastSeenActionId, int count);

    /// <summary>
    /// Get actions with pagination support.
    /// </summary>
    /// <param name="projectID">The project ID to get actions from.</param>
    /// <param name="pageNumber">The page number to get less than 0 executes like count = 0 and start at 0.</param>
    /// <param name="countPerPage">The number of actions per page less than 0 executes like count = 0 and start at 0.</param>
    /// <returns>The list of actions for the specified page & page size.</returns>
    Task<List<IStoryAction>?> GetActionsPaged(int projectID, int pageNumber, int countPerPage);
    Task<IStoryAction?> GetActionByID(int projectID, int actionId);
}
/// <summary>
/// Callbacks for story action changes; the user argument may be null.
/// </summary>
public interface ISignalIRStoryActionClient
{
    Task StoryActionAdded(Entities.ProjectUserEntity? user, byte[] action);
    Task StoryActionUpdated(Entities.ProjectUserEntity? user, byte[] action);
    Task StoryActionDeleted(Entities.ProjectUserEntity? user, int actionId);

    Task StoryActionEditBegan(Entities.ProjectUserEntity? user, int actionId);
    Task StoryActionEditEnded(Entities.ProjectUserEntity? user, int actionId);
}
