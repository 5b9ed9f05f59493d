// Stand-in for the Unity community Messenger (global namespace): string events without arguments.
using System.Collections.Generic;

public delegate void Callback();

public static class Messenger
{
    private static readonly Dictionary<string, Callback> EventTable = new Dictionary<string, Callback>();

    public static void AddListener(string eventType, Callback handler) => EventTable[eventType] = EventTable.GetValueOrDefault(eventType) + handler;

    public static void RemoveListener(string eventType, Callback handler) => EventTable[eventType] = EventTable.GetValueOrDefault(eventType) - handler;

    // Without a listener nothing happens.
    public static void Broadcast(string eventType) => EventTable.GetValueOrDefault(eventType)?.Invoke();

    // For tests: drop every listener.
    public static void Cleanup() => EventTable.Clear();
}
