/*
 * Label subclass adding no members; only its distinct type differs.
 */
namespace BriroMex.CustomRenderers {
    using Xamarin.Forms;

    public class IconFor_MenuItem : Label {
        public IconFor_MenuItem() { }
    }
}
