/*
 * Lists registration outcomes with fixed codes: Success 0, Failure 1, Error 2.
 */
namespace NordaDor;

public enum RegistrationResult
{
    Success = 0,
    Failure = 1,
    Error = 2
}
