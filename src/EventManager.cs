using System.Collections.Generic;

/// <summary>
/// Sends every game event to every registered listener.
/// </summary>
public class EventManager
{
    private static EventManager instance = null;
    public static EventManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new EventManager();
            }
            return instance;
        }
    }

    List<IEventListener> listeners = new List<IEventListener>();

    public void AddEventListener(IEventListener listener)
    {
        listeners.Add(listener);
    }

    public void RemoveEventListener(IEventListener listener)
    {
        listeners.Remove(listener);
    }

    /// <summary>
    /// Walks a copy of the list, so a listener may add or remove listeners while it handles the
    /// event; one removed before its turn is skipped, one added now gets the next event.
    /// </summary>
    public void SendGameEvent(GameEventType gameEventType, params object[] args)
    {
        IEventListener[] targets = listeners.ToArray();
        for (int i = 0; i < targets.Length; i++)
        {
            if (listeners.Contains(targets[i]))
            {
                targets[i].OnHandleEvent(gameEventType, args);
            }
        }
    }
}

/// <summary>
/// Imported by some UI files; it holds nothing.
/// </summary>
namespace EventSystem
{
}
