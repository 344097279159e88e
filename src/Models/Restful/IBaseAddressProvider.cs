namespace ValmeRia.Models.Restful
{
    /// <summary>
    /// The base address that a client's relative request paths are resolved against.
    /// </summary>
    public interface IBaseAddressProvider
    {
        string BaseAddress { get; }
    }
}
