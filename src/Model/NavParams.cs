/*
 * Keeps one static ID readable and writable from anywhere in the process.
 */
namespace BriroMex.Model {
    public static class NavParams{
        public static int ID { get; set; }
    }
}
