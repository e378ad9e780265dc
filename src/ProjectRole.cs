/*
 * Orders project roles by value, from None at -1 up to Owner at 4.
 */
namespace NordaDor;

public enum ProjectRole
{
    None = -1,
    Viewer = 0,
    Editor = 1,
    CoLeader = 2,
    Leader = 3,
    Owner = 4,
}
