/*
 * A side-menu entry: its keyword, and optionally content such as a URL.
 */
namespace BriroMex.Model {
    public class LMenu {
        public string Keyword { get; set; }
        public string Content { get; set; }
    }
}
