/*
 * Binds command numbers to protobuf message types and handlers, and holds decoded messages until
 * they are run. Both dictionaries are guarded by the one lock on types, because RegHandle, Receive
 * and Dispatch can be called from different threads; the ConcurrentQueue needs no lock. A command
 * must be registered before it arrives, or Receive drops its body with a warning.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityNetwork
{
    // Handlers of one channel by command number. Messages are decoded on the socket thread (Receive)
    // and handed to their handlers on the main thread (Dispatch).
    public class MessageData
    {
        readonly Dictionary<int, Type> types = new Dictionary<int, Type>();
        readonly Dictionary<int, Action<object>> handlers = new Dictionary<int, Action<object>>();
        readonly ConcurrentQueue<KeyValuePair<int, object>> received = new ConcurrentQueue<KeyValuePair<int, object>>();

        public void RegHandle<T>(int cmd, Action<T> handler)
        {
            lock (types)
            {
                types[cmd] = typeof(T);
                // The wrapper casts back to T, which matches because Receive decodes into that
                // same typeof(T). Registering a command again replaces both entries.
                handlers[cmd] = msg => handler((T)msg);
            }
        }

        public void Receive(int cmd, byte[] buffer, int offset, int count)
        {
            Type type;
            lock (types)
            {
                types.TryGetValue(cmd, out type);
            }
            if (type == null)
            {
                Debug.LogWarning("UnityNetwork: no handler for command " + cmd);
                return;
            }
            // Decoding errors are caught and logged, so one bad body drops only its own message.
            try
            {
                using (var stream = new MemoryStream(buffer, offset, count))
                {
                    received.Enqueue(new KeyValuePair<int, object>(cmd, ProtoBuf.Serializer.NonGeneric.Deserialize(type, stream)));
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("UnityNetwork: bad body of command " + cmd + ": " + e.Message);
            }
        }

        public void Dispatch()
        {
            KeyValuePair<int, object> msg;
            while (received.TryDequeue(out msg))
            {
                Action<object> handler;
                lock (types)
                {
                    // The handler is looked up at dispatch time, so a re-registration made after a
                    // message was queued still receives it.
                    handlers.TryGetValue(msg.Key, out handler);
                }
                // A handler that throws is logged, and the loop goes on with the next message.
                try
                {
                    handler?.Invoke(msg.Value);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>
        /// Drops messages not yet dispatched, while the registrations stay in place.
        /// </summary>
        public void Clear()
        {
            KeyValuePair<int, object> msg;
            while (received.TryDequeue(out msg))
            {
            }
        }
    }
}
