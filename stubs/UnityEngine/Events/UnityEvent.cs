// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent with runtime and prefab-wired listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Listeners wired in a prefab ("Type.Method"): they survive RemoveAllListeners.
        private readonly List<KeyValuePair<Component, MethodInfo>> persistentCalls = new List<KeyValuePair<Component, MethodInfo>>();
        // Listeners added from code.
        protected readonly List<Delegate> runtimeCalls = new List<Delegate>();

        internal void AddPersistentListener(Component target, MethodInfo method)
        {
            persistentCalls.Add(new KeyValuePair<Component, MethodInfo>(target, method));
        }

        public void RemoveAllListeners()
        {
            runtimeCalls.Clear();
        }

        // Persistent listeners run first, then the runtime ones, as in Unity; a listener added or removed
        // during the call does not change this call.
        protected Delegate[] InvokePersistent(object arg)
        {
            foreach (KeyValuePair<Component, MethodInfo> call in persistentCalls.ToArray())
            {
                if (call.Key != null)
                {
                    object[] args = call.Value.GetParameters().Length == 1 ? new object[] { arg } : null;
                    call.Value.Invoke(call.Key, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
            }
            return runtimeCalls.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            runtimeCalls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistent(null))
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            runtimeCalls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistent(arg0))
            {
                call(arg0);
            }
        }
    }
}
