// Stand-in for UnityEngine.Events: UnityAction, UnityEvent (persistent and runtime listeners) and
// UnityEvent<T0> (persistent listeners). Persistent listeners (added by the host, as the editor
// would) are serialized, so Instantiate copies them with their targets pointed at the clones;
// runtime listeners (AddListener) are not copied.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        private List<PersistentCall> _persistentCalls = new List<PersistentCall>();

        // The public method methodName of target, taking the event's arguments; a destroyed
        // target is skipped.
        public void AddPersistentListener(Object target, string methodName)
        {
            _persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public int GetPersistentEventCount() => _persistentCalls.Count;

        public Object GetPersistentTarget(int index) => _persistentCalls[index].target;

        public string GetPersistentMethodName(int index) => _persistentCalls[index].methodName;

        protected void InvokePersistent(params object[] args)
        {
            foreach (var call in _persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                var method = call.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == call.methodName && m.GetParameters().Length == args.Length)
                    ?? throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => _calls.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in _calls.ToArray()) call();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(arg0);
    }
}
