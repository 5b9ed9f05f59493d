// Stand-in for the Unity community Messenger (global namespace): string events without arguments.
using System.Collections.Generic;

public delegate void Callback();

public static class Messenger
{
    private static readonly Dictionary<string, Callback> EventTable = new Dictionary<string, Callback>();

    public static void AddListener(string eventType, Callback handler)
    {
        EventTable.TryGetValue(eventType, out var callback);
        EventTable[eventType] = callback + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        if (!EventTable.TryGetValue(eventType, out var callback)) return;
        callback -= handler;
        if (callback == null) EventTable.Remove(eventType);
        else EventTable[eventType] = callback;
    }

    // Without a listener nothing happens.
    public static void Broadcast(string eventType)
    {
        if (EventTable.TryGetValue(eventType, out var callback)) callback();
    }

    // For tests: drop every listener.
    public static void Cleanup() => EventTable.Clear();
}
