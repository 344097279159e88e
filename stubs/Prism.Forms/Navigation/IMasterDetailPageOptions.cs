// Stand-in for Prism.Forms: a MasterDetailPage implementing this says whether its menu stays open
// after navigation sets its Detail.
namespace Prism.Navigation
{
    public interface IMasterDetailPageOptions
    {
        bool IsPresentedAfterNavigation { get; }
    }
}
