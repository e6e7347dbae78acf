/*
 * Declares an Entry subclass that adds nothing to the base control.
 */
using Xamarin.Forms;

namespace BelvoTro
{
    class myEntry : Entry
    {
        public myEntry()
        {
        }
    }
}
