/*
 * A synchronous broadcaster: LogEvent calls OnEvent on every registered listener, in the order the
 * listeners were added.
 */
using System.Collections.Generic;

public class EventManager {
    public interface IEventListener {
        void OnEvent(BrasarixEvent evnt);
    }

    List<IEventListener> listeners = new List<IEventListener>();

    public void LogEvent(BrasarixEvent evnt) {
        // Listeners must not add or remove listeners from inside OnEvent, because changing the
        // list during this foreach makes it throw.
        foreach (var listener in listeners) {
            listener.OnEvent(evnt);
        }
    }
    public void AddListener(IEventListener listener) {
        // Duplicates are allowed, so a listener added twice is called twice per event, and each
        // Remove takes out only one occurrence.
        listeners.Add(listener);
    }
    public void RemoveListener(IEventListener listener) {
        listeners.Remove(listener);
    }

}
