/*
 * Button subclass adding no members; only its distinct type differs.
 */
namespace BriroMex.CustomRenderers {
    using Xamarin.Forms;

    public class BtnFor_Settings : Button {
        public BtnFor_Settings() { }
    }
}
