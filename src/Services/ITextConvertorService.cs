/*
 * Converts text through one method, BBCodeToHTML, which takes a string and returns a string.
 */
namespace ValmeRia.Services
{
    public interface ITextConvertorService
    {
        string BBCodeToHTML(string text);
    }
}
