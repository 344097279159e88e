/*
 * Platform services that report and apply the device's current culture.
 */
using System.Globalization;

namespace ValmeRia.Localization
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}
