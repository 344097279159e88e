/*
 * A Xamarin.Forms Button subclass that adds no members, so it behaves exactly like Button.
 */
using Xamarin.Forms;

namespace ValmeRia.Models
{
    public class ListButton : Button
    {
    }
}
