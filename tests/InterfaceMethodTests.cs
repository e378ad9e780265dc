/*
 * Checks that both GetAllInterfaceMethods implementations, given ISignalIRServer, return exactly
 * the methods of the Contracts types, and throw ArgumentException for a class type.
 */
using NordaDor.Client;

namespace NordaDor.Tests;

/// <summary>
/// GetAllInterfaceMethods on F4P4Client and on ServerCallManager.
/// </summary>
public class InterfaceMethodTests
{
    private static readonly Type[] Contracts =
    {
        typeof(ISignalIRProjectServer), typeof(ISignalIRUserServer), typeof(ISignalIRStoryActionServer),
        typeof(ISignalIRStoryAssetServer), typeof(AssetControllerServer)
    };

    [Fact]
    public void ListsTheMethodsOfEveryInheritedContractAndRefusesAClass()
    {
        var client = new F4P4Client();
        var manager = new F4P4Client.ServerCallManager(client);
        // Both method groups become delegates of one signature, so the same assertions run once
        // for each implementation.
        foreach (var list in new Func<Type, IEnumerable<System.Reflection.MethodInfo>>[] { client.GetAllInterfaceMethods, manager.GetAllInterfaceMethods })
        {
            var methods = list(typeof(ISignalIRServer)).ToList();
            // Both sides are sorted by name, so the order of Contracts and of reflection results
            // does not matter.
            Assert.Equal(Contracts.SelectMany(c => c.GetMethods()).OrderBy(m => m.Name), methods.OrderBy(m => m.Name));
            Assert.Throws<ArgumentException>(() => list(typeof(F4P4Client)));
        }
    }
}
