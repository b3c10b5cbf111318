/*
 * Holds an empty CustomEvent type, a CContains extension that finds a substring under a chosen
 * StringComparison, and WorkerDLL, whose DoWork raises Event1 once with a fixed message and the
 * caller's expand flag packed in MyEvent.
 */
namespace BriroMex.Extensions {
    using System;
    using System.Linq.Expressions;

    public class CustomEvent {
        public CustomEvent() { }
    }

    public static class ExForCaseSensitive {
        /// <summary>
        /// An empty toCheck gives true, since IndexOf returns 0 for it.
        /// </summary>
        public static bool CContains(this string source, string toCheck, StringComparison comp) {
            return source.IndexOf(toCheck, comp) >= 0;
        }
    }

    public class MyEvent : EventArgs {
        public bool Expand { get; set; } //includes bool
        public string message;
    }

    public class WorkerDLL {
        public event MyHandler1 Event1;

        public WorkerDLL() { }

        public void DoWork(bool _expand) {
            FireEvent(@"From Worker: Step 1", _expand);
        } // end DoWork

        private void FireEvent(String _message, bool _expand) {
            MyEvent e = new MyEvent();
            e.message = _message;
            e.Expand = _expand;
            // Skipped when no handler is subscribed, so DoWork then does nothing.
            if(Event1 != null)
                Event1(this, e);
            e = null;
        } // end FireEvent
    }
}
