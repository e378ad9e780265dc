/*
 * Lists the states a file transfer can report, from started to canceled.
 */
namespace NordaDor;
public enum FileTransferStatus
{
    Started,
    Pending,
    Failed,
    Completed,
    Canceled
}
