/*
 * Lists login outcomes with fixed numeric codes, where Success is zero.
 */
namespace NordaDor;

public enum LoginResult
{
    Success = 0,
    Failure = 1,
    Error = 2,
    NoUsername = 3,
    NoPassword = 4,
    NoRefreshToken = 5,
    RefreshTokenExpired = 6,
    AccessTokenExpired = 7,
    AlreadyLoggedIn = 8
}
