/*
 * Lists game client token kinds with fixed values, from Debug 0 to Release 3.
 */
namespace NordaDor;

public enum GameClientTokenType
{
    Debug = 0,
    Alpha = 1,
    Beta = 2,
    Release = 3
}
