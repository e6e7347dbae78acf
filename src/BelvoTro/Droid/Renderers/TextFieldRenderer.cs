/*
 * Android renderer for myEntry that colors the native text field's text lime.
 */
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BelvoTro.myEntry), typeof(BelvoTro.Droid.Renderers.TextFieldRenderer))]

namespace BelvoTro.Droid.Renderers
{
    class TextFieldRenderer : EntryRenderer
    {
        public TextFieldRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control can be null during OnElementChanged, so the color is set only once a native
            // view exists.
            if (Control != null)
            {
                Control.SetTextColor(Android.Graphics.Color.Lime);
            }
        }
    }
}
