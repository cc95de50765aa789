/*
 * Maps observer numbers to lists of listeners. Send calls OnMessage on every listener registered
 * for that number.
 */
using System.Collections.Generic;

// 客戶端事件通知：依觀察編號通知已註冊的 IGameListener
public class ClientListener
{
    private Dictionary<int, List<IGameListener>> _listeners = new Dictionary<int, List<IGameListener>>();

    public void AddListener(IGameListener listener, ClientObserver observer)
    {
        AddListener(listener, (int)observer);
    }

    public void AddListener(IGameListener listener, int observer)
    {
        List<IGameListener> list;
        if (!_listeners.TryGetValue(observer, out list))
        {
            list = new List<IGameListener>();
            _listeners.Add(observer, list);
        }
        // Duplicate registrations are ignored, so a listener gets each message once per observer.
        if (!list.Contains(listener))
        {
            list.Add(listener);
        }
    }

    public void RemoveListener(IGameListener listener, ClientObserver observer)
    {
        RemoveListener(listener, (int)observer);
    }

    public void RemoveListener(IGameListener listener, int observer)
    {
        List<IGameListener> list;
        if (_listeners.TryGetValue(observer, out list))
        {
            // Removing an unknown listener or observer does nothing; empty lists stay in the map.
            list.Remove(listener);
        }
    }

    // 通知時複製名單，接收者可在 OnMessage 中註冊或移除
    public void Send(ClientObserver observer)
    {
        List<IGameListener> list;
        if (!_listeners.TryGetValue((int)observer, out list))
        {
            return;
        }

        // Iterates over a snapshot array, so adding or removing listeners during OnMessage cannot
        // break the loop. Such changes take effect from the next Send.
        foreach (IGameListener listener in list.ToArray())
        {
            listener.OnMessage((int)observer);
        }
    }
}
