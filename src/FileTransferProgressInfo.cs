namespace NordaDor;

/// <summary>
/// One progress report of a transfer; TotalBytes is null where the stream cannot seek.
/// </summary>
public class FileTransferProgressInfo
{
    public FileTransferStatus Status { get; set; }
    public long BytesTransferred { get; set; }
    public long? TotalBytes { get; set; }
}
