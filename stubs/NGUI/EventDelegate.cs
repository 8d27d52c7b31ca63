// Stand-in for NGUI: only the members this game calls.
using System.Collections.Generic;

/// A callback kept in a list, as NGUI's tweens keep their onFinished.
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    /// Adds the callback once; adding the same one again returns the entry already there.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
        {
            if (del.mCallback == callback) return del;
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// Runs every entry; the list may change while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            del.Execute();
        }
    }
}
