    /// <summary>
    /// Extension methods that call a OneListener of zero to four type arguments through its Invoke
    /// method, but only when the listener reference is not null. Unlike the Action overloads, they
    /// catch nothing, so an exception thrown by Invoke reaches the caller.
    /// </summary>
    public static class OneListenerExtentions
    {
        public static void SafeInvoke(this OneListener invocationTarget)
        {
            if (invocationTarget == null)
                return;
            invocationTarget.Invoke();
        }
        public static void SafeInvoke<T>(this OneListener<T> invocationTarget, T arg)
        {
            if (invocationTarget == null)
                return;
            invocationTarget.Invoke(arg);
        }
        public static void SafeInvoke<T1, T2>(this OneListener<T1, T2> invocationTarget, T1 arg1, T2 arg2)
        {
            if (invocationTarget == null)
                return;
            invocationTarget.Invoke(arg1, arg2);
        }
        public static void SafeInvoke<T1, T2, T3>(this OneListener<T1, T2, T3> invocationTarget, T1 arg1, T2 arg2, T3 arg3)
        {
            if (invocationTarget == null)
                return;
            invocationTarget.Invoke(arg1, arg2, arg3);
        }
        public static void SafeInvoke<T1, T2, T3, T4>(this OneListener<T1, T2, T3, T4> invocationTarget, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (invocationTarget == null)
                return;
            invocationTarget.Invoke(arg1, arg2, arg3, arg4);
        }
    }
