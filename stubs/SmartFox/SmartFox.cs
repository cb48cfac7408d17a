// Stand-in for the SmartFoxServer 2X C# client API (Sfs2X), written for this project: only the members
// NetworkUtility calls. Send hands each request to the in-process game server stand-in (GameServer);
// its answers come back as events on the next ProcessEvents().
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Server;
using UnityEngine;

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private List<BaseEvent> events = new List<BaseEvent>();

        public bool IsConnected { get; private set; }

        public void AddEventListener(string type, EventListenerDelegate listener)
        {
            // Each event type holds one listener here, so adding another for the same type
            // replaces the first, whereas the Sfs2X client keeps every listener added for a type.
            listeners[type] = listener;
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        /// <summary>
        /// Only the server stand-in on this machine can be reached, and only while the internet is.
        /// </summary>
        public void Connect(string host, int port)
        {
            IsConnected = (host == "127.0.0.1" || host == "localhost") && port == GameServer.Port
                && GameServer.Instance != null && Application.internetReachability != NetworkReachability.NotReachable;
            Receive(SFSEvent.CONNECTION, "success", IsConnected);
        }

        public void Disconnect()
        {
            if (IsConnected)
            {
                IsConnected = false;
                GameServer.Instance.Disconnect(this);
                Receive(SFSEvent.CONNECTION_LOST, "reason", "manual");
            }
        }

        public void Send(IRequest request)
        {
            if (IsConnected)
            {
                GameServer.Instance.Handle(this, request);
            }
        }

        /// <summary>
        /// Lets the server's clock run, notices a lost network, then dispatches the events queued so far.
        /// Events queued by the listeners wait for the next call.
        /// </summary>
        public void ProcessEvents()
        {
            if (IsConnected && Application.internetReachability == NetworkReachability.NotReachable)
            {
                IsConnected = false;
                GameServer.Instance.Disconnect(this);
                Receive(SFSEvent.CONNECTION_LOST, "reason", "idle");
            }
            if (IsConnected)
            {
                GameServer.Instance.Tick(Time.unscaledTime);
            }
            List<BaseEvent> ready = events;
            events = new List<BaseEvent>();
            foreach (BaseEvent evt in ready)
            {
                EventListenerDelegate listener;
                if (listeners.TryGetValue(evt.Type, out listener))
                {
                    listener(evt);
                }
            }
        }

        internal void Receive(string type, string key, object value, string key2 = null, object value2 = null)
        {
            BaseEvent evt = new BaseEvent(type);
            evt.Params[key] = value;
            if (key2 != null)
            {
                evt.Params[key2] = value2;
            }
            events.Add(evt);
        }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public string Type;
        public Dictionary<string, object> Params = new Dictionary<string, object>();

        public BaseEvent(string type)
        {
            Type = type;
        }
    }

    public class SFSEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGOUT = "logout";
        public const string EXTENSION_RESPONSE = "extensionResponse";
    }
}

namespace Sfs2X.Requests
{
    using Sfs2X.Entities.Data;

    public interface IRequest
    {
    }

    public class LoginRequest : IRequest
    {
        public string UserName, Password, ZoneName;

        public LoginRequest(string userName, string password, string zoneName)
        {
            UserName = userName;
            Password = password;
            ZoneName = zoneName;
        }
    }

    public class LogoutRequest : IRequest
    {
    }

    public class ExtensionRequest : IRequest
    {
        public string ExtCmd;
        public SFSObject Params;

        public ExtensionRequest(string extCmd, SFSObject parameters)
        {
            ExtCmd = extCmd;
            Params = parameters;
        }
    }
}

namespace Sfs2X.Entities.Data
{
    public class SFSObject
    {
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public static SFSObject NewInstance()
        {
            return new SFSObject();
        }

        public bool ContainsKey(string key) { return data.ContainsKey(key); }
        public void PutUtfString(string key, string value) { data[key] = value; }
        public void PutInt(string key, int value) { data[key] = value; }
        public void PutUtfStringArray(string key, string[] value) { data[key] = value; }
        public void PutSFSArray(string key, SFSArray value) { data[key] = value; }
        public string GetUtfString(string key) { return data.ContainsKey(key) ? (string)data[key] : null; }
        public int GetInt(string key) { return data.ContainsKey(key) ? (int)data[key] : 0; }
        public string[] GetUtfStringArray(string key) { return data.ContainsKey(key) ? (string[])data[key] : null; }
        public SFSArray GetSFSArray(string key) { return data.ContainsKey(key) ? (SFSArray)data[key] : null; }
    }

    public class SFSArray
    {
        private readonly List<SFSObject> items = new List<SFSObject>();

        public static SFSArray NewInstance()
        {
            return new SFSArray();
        }

        public void AddSFSObject(SFSObject value) { items.Add(value); }
        public SFSObject GetSFSObject(int index) { return items[index]; }
        public int Size() { return items.Count; }
    }
}
