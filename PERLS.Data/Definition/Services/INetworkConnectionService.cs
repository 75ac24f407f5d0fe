/*
 * Gives access to a connection's authentication strategy, typed only as object.
 */
namespace PERLS.Data.Definition.Services
{
    public interface INetworkConnectionService
    {
        object AuthStrategy { get; }
    }
}
