/*
 * Names the kinds of credentials used at login, with fixed values starting at zero.
 */
namespace NordaDor;

public enum LoginCredentials
{
    RefreshToken = 0,
    Username = 1,
    Password = 2,
}
