/*
 * Label subclass adding no members; only its distinct type differs.
 */
namespace BriroMex.CustomRenderers {
    using Xamarin.Forms;

    public class CustomLabel : Label {
        public CustomLabel() { }
    }
}
