/*
 * Button subclass adding no members; only its distinct type differs.
 */
namespace BriroMex.CustomRenderers {
    using Xamarin.Forms;

    public class IconFor_Filter : Button {
        public IconFor_Filter() { }
    }
}
