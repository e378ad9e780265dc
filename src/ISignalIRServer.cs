namespace NordaDor;

/// <summary>
/// The whole hub contract; on the client it is implemented by the proxy that F4P4Client creates.
/// </summary>
public interface ISignalIRServer : ISignalIRProjectServer, ISignalIRUserServer, ISignalIRStoryActionServer,
    ISignalIRStoryAssetServer, AssetControllerServer
{
}
