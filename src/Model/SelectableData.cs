/*
 * Wraps a value of any type with a boolean flag marking it selected.
 */
namespace BriroMex.Model {
    public class SelectableData<T> {
        public T Data { get; set; }
        public bool Selected { get; set; }
    }
}
