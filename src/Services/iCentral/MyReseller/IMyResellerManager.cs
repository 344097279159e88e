/*
 * Declares one async lookup that returns reseller information for a token.
 */
namespace ValmeRia.Services.iCentral.MyReseller
{
    using System.Threading.Tasks;
    using ValmeRia.Models.iCentral.MyReseller;

    public interface IMyResellerManager
    {
        Task<MyResellerInformation> GetMyResellerAsync(string token);
    }
}
