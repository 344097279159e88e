// Stand-in for Prism.Forms: the container of the running application, for the view model locator
// (an attached property set from XAML has no other way to reach it).
namespace Prism.Ioc
{
    internal static class ContainerLocator
    {
        internal static IContainerProvider Container { get; set; }
    }
}
