using System;
using System.Collections.Generic;

/// <summary>Message names and their handlers; the server's replies arrive through it.</summary>
public static class EventMsgMgr
{
    static readonly Dictionary<string, List<Action<object[]>>> events = new Dictionary<string, List<Action<object[]>>>();

    /// <summary>A handler already registered for the name is not added twice.</summary>
    public static void RegisterEvent(string name, Action<object[]> handler)
    {
        if (!events.TryGetValue(name, out List<Action<object[]>> handlers))
        {
            events[name] = handlers = new List<Action<object[]>>();
        }
        if (!handlers.Contains(handler))
        {
            handlers.Add(handler);
        }
    }

    public static void UnRegisterEvent(string name, Action<object[]> handler)
    {
        events.GetValueOrDefault(name)?.Remove(handler);
    }

    public static void SendEvent(string name, object[] args)
    {
        if (events.TryGetValue(name, out List<Action<object[]>> handlers))
        {
            foreach (Action<object[]> handler in handlers.ToArray())
            {
                handler(args);
            }
        }
    }
}
