// Stand-in for UnityEngine.Events: UnityAction, UnityEvent and UnityEvent<T0>. Persistent listeners
// (added by the host, as the editor would) are serialized, so Instantiate copies them with their
// targets pointed at the clones; runtime listeners (AddListener) are not copied.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        private class PersistentCall
        {
            public Object target;
            public string methodName;
        }

        [SerializeField]
        private List<PersistentCall> _persistentCalls = new List<PersistentCall>();

        // The public method methodName of target, taking the event's argument or nothing; a
        // destroyed target is skipped.
        public void AddPersistentListener(Object target, string methodName)
        {
            _persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        protected void InvokePersistent(params object[] args)
        {
            foreach (var call in _persistentCalls.ToArray())
            {
                if (call.target == null) continue;
                var method = call.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Where(m => m.Name == call.methodName && m.GetParameters().Length <= args.Length)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault()
                    ?? throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try
                {
                    method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveListener(UnityAction call) => _calls.Remove(call);
        public void RemoveAllListeners() => _calls.Clear();

        public void Invoke()
        {
            InvokePersistent();
            foreach (var call in _calls.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _calls.Remove(call);
        public void RemoveAllListeners() => _calls.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var call in _calls.ToArray()) call(arg0);
        }
    }
}
