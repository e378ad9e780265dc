using NordaDor.Models.DTO;

namespace NordaDor;

/// <summary>
/// User hub methods; each is dispatched by name and its return type decides whether the call waits
/// for a result.
/// </summary>
public interface ISignalIRUserServer
{
    /// <summary>
    /// Get the user ID for the currently connected user.
    /// </summary>
    /// <returns>The user ID.</returns>
    /// <remarks>
    /// This method will throw an exception if the user is not connected.
    /// </remarks>
    Task<int> GetUserID();

    /// <summary>
    /// Get the username for the currently connected user.
    /// </summary>
    /// <returns>The username.</returns>
    /// <remarks>
    /// This method will throw an exception if the user is not connected.
    /// </remarks>
    Task<string> GetUsername();

    /// <summary>
    /// Get the bio for the currently connected user.
    /// </summary>
    /// <returns>The user's bio.</returns>
    /// <remarks>
    /// This method will throw an exception if the user is not connected.
    /// </remarks>
    Task<string> GetBio();

    /// <summary>
    /// Get the information for the currently connected user.
    /// </summary>
    /// <returns>The user's info.</returns>
    /// <remarks>
    /// This method will throw an exception if the user is not connected.
    /// </remarks>
    Task<UserInfoDto?> GetCurrentUserInfo();

    /// <summary>
    /// Get the information for a user with the specified ID.
    /// </summary>
    /// <param name="userId">The ID of the user to get information for.</param>
    /// <returns>The user's info.</returns>
    Task<UserInfoDto?> GetUser(int userId);

    /// <summary>
    /// Set the bio for the currently connected user.
    /// </summary>
    /// <param name="bio">The new bio for the user.</param>
    /// <returns>True if the bio was set successfully, otherwise false.</returns>
    /// <remarks>
    /// This method will throw an exception if the user is not connected.
    /// </remarks>
    Task<bool> SetBio(string bio);

    /// <summary>
    /// Update the username for the currently connected user.
    /// </summary>
    /// <param name="currentPassword">The user's current password, required for this action.</param>
    /// <param name="newUsername">The new username to set for the user.</param>
    /// <returns>The updated username if successful, otherwise an empty string.</returns>
    /// <remarks>
    /// This method will throw an exception if the user is not connected.
    /// </remarks>
    /// <exception cref="UnauthorizedAccessException">Thrown if the current password is incorrect.</exception>
    Task<string> UpdateUsername(string currentPassword, string newUsername);

    /// <summary>
    /// Update the password for the currently connected user.
    /// </summary>
    /// <param name="currentPassword">The user's current password, required for this action.</param>
    /// <param name="newPassword">The new password to set for the user.</param>
    /// <param name="LogOutAll">If true, the user will be logged out from all devices.</param>
    /// <returns>True if the password was updated successfully, otherwise false.</returns>
    /// <remarks>
    /// This method will throw an exception if the user is not connected.
    /// </remarks>
    /// <exception cref="UnauthorizedAccessException">Thrown if the current password is incorrect.</exception>
    Task<bool> UpdatePassword(string currentPassword, string newPassword, bool LogOutAll = false);


}
