/*
 * Turns a fixed set of BBCode tags into HTML-like markup by running plain string replacements, in
 * a set order, over the whole text. Each Replace call is ordinal and case-sensitive, so only the
 * exact lowercase spellings listed are recognised and "[B]" passes through unchanged. Tags are not
 * checked for pairing or nesting.
 */
using System;
using System.Linq;

namespace ValmeRia.Services
{
    /// <summary>
    ///   Provides a class to convert text from BBCode to HTML.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.ITextConvertorService" />
    /// <inheritdoc cref="ValmeRia.Services.ITextConvertorService" />
    public class TextConvertorService : ITextConvertorService
    {
        /// <summary>
        ///   Converts the BBCode to HTML.
        /// </summary>
        /// <param name="text">The text to convert to HTML.</param>
        /// <returns>The provided text converted to HTML.</returns>
        public string BBCodeToHTML(string text)
        {
            // Null and empty input are returned as given, so null stays null rather than becoming
            // an empty string.
            if (string.IsNullOrEmpty(text))
            {
                return (text);
            }

            var result = text;

            try
            {
                result = result.Replace(@"[b]", @"<b>");
                result = result.Replace(@"[/b]", @"</b>");
                result = result.Replace(@"[hr]", @"<hr/>");
                result = result.Replace(@"[i]", @"<i>");
                result = result.Replace(@"[/i]", @"</i>");
                result = result.Replace(@"[u]", @"<u>");
                result = result.Replace(@"[/u]", @"</u>");
                result = result.Replace(@"[quote]", @"<blockquote>");
                result = result.Replace(@"[/quote]", @"</blockquote>");
                result = result.Replace(@"[email]", @"<email>");
                result = result.Replace(@"[/email]", @"</email>");
                result = result.Replace(@"[url]", @"<url>");
                result = result.Replace(@"[/url]", @"</url>");
                result = result.Replace(@"[list]", @"<list>");
                result = result.Replace(@"[/list]", @"</list>");
                // Image tags wrap the URL in an attribute: "[img]a.png[/img]" becomes <img
                // src="a.png"/> after this line and the next.
                result = result.Replace(@"[img]", @"<img src=""");
                result = result.Replace(@"[/img]", @"""/>");
                result = result.Replace("[code language=\"c#\"]", "<code language=\"c#\">");
                result = result.Replace(@"[code]", @"<code>");
                result = result.Replace(@"[/code]", @"</code>");
                // This pass rewrites every quote followed by a closing angle bracket anywhere in
                // the text, including any that were already in the input.
                result = result.Replace("\">", "\"/>");

                return (result);
            }
            catch
            {
                // Any exception discards all replacements and returns the input unchanged.
                return (text);
            }
        }
    }
}
