// Stand-in for Prism.Forms: a container that both takes registrations and resolves; supplied by
// the container-specific application class.
namespace Prism.Ioc
{
    public interface IContainerExtension : IContainerProvider, IContainerRegistry
    {
    }
}
