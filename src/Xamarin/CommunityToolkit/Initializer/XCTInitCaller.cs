/*
 * Calls XCT.Init through the internal instance method CallInit.
 */
using Xamarin.CommunityToolkit.Helpers;


namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller {
        public void CallInit()  {
            XCT.Init();
        }
    }
}
