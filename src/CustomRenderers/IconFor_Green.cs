/*
 * Label subclass adding no members; only its distinct type differs.
 */
namespace BriroMex.CustomRenderers {
    using Xamarin.Forms;

    public class IconFor_Green : Label {
        public IconFor_Green() { }
    }
}
