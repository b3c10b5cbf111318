/*
 * Button subclass adding no members; only its distinct type differs.
 */
namespace BriroMex.CustomRenderers {
    using Xamarin.Forms;

    public class IconFor_Bag : Button {
        public IconFor_Bag() { }
    }
}
