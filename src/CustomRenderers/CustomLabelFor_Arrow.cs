/*
 * Label subclass adding no members; only its distinct type differs.
 */
namespace BriroMex.CustomRenderers {
    using Xamarin.Forms;

    public class CustomLabelFor_Arrow : Label {
        public CustomLabelFor_Arrow() { }
    }
}
