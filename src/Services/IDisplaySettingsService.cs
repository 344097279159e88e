namespace ValmeRia.Services
{
    /// <summary>
    /// The screen size in pixels; each platform registers its own implementation.
    /// </summary>
    public interface IDisplaySettingsService
    {
        int GetHeight();

        int GetWidth();
    }
}
