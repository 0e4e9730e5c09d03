/*
 * Bootstrap takes a controller Alias, a Node and dsk bytes, returning BasicResult.BootstrapS2.
 */
namespace Zats.Services
{
    public interface ISecurityS2
    {
        BasicResult.BootstrapS2 Bootstrap(Alias controller, Node nodeId, byte[] dsk);
    }
}
