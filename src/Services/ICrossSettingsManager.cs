/*
 * Read-write settings: a metric-units flag, a user name and a dark-theme flag.
 */
namespace ValmeRia.Services
{
    public interface ICrossSettingsManager
    {
        bool IsMetric { get; set; }

        string UserName { get; set; }

        bool IsDarkThemeEnabled { get; set; }
    }
}
