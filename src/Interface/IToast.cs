namespace ValmeRia.Interface
{
    /// <summary>
    /// A short message shown by the platform; resolved through DependencyService.
    /// </summary>
    public interface IToast
    {
        void MakeToast(string message);
    }
}
