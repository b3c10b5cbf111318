/*
 * A shopping-list row stored in SQLite, keyed by an auto-incremented ID.
 */
namespace BriroMex.Model {
    using global::SQLite;

    public class LListItem {
        [AutoIncrement, PrimaryKey]
        public int ID { get; set; }
        public string Title { get; set; }
        public bool IsSelected { get; set; }
    }
}
