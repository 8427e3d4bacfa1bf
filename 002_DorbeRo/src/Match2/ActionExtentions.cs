/*
 * Provides extension methods that call an Action delegate of zero to four arguments only when the
 * delegate is not null, so callers can fire an optional callback or event field without checking
 * it first. A second group of overloads, for zero to three arguments, also catches any exception
 * the delegate throws and passes it to a handler supplied by the caller, instead of letting it
 * reach the caller.
 */
using System;

    public static class ActionExtentions
    {
        /// <summary>
        /// With a null target this returns without doing anything, so an event that has no
        /// subscribers is skipped quietly; an exception thrown by the target still reaches the
        /// caller.
        /// </summary>
        public static void SafeInvoke(this Action invocationTarget)
        {
            if (invocationTarget == null)
                return;
            invocationTarget();
        }

        public static void SafeInvoke<T>(this Action<T> invocationTarget, T arg)
        {
            if (invocationTarget == null)
                return;
            invocationTarget(arg);
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> invocationTarget,
            T1 arg1, T2 arg2)
        {
            if (invocationTarget == null)
                return;
            invocationTarget(arg1, arg2);
        }

        public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> invocationTarget,
            T1 arg1, T2 arg2, T3 arg3)
        {
            if (invocationTarget == null)
                return;
            invocationTarget(arg1, arg2, arg3);
        }

        public static void SafeInvoke<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> invocationTarget,
            T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (invocationTarget == null)
                return;
            invocationTarget(arg1, arg2, arg3, arg4);
        }

        /// <summary>
        /// Only a non-null target is run; an exception from it goes to exceptionAction, and the
        /// call then returns normally.
        /// </summary>
        public static void SafeInvoke(this Action invocationTarget,
            Action<Exception> exceptionAction)
        {
            if (invocationTarget == null)
                return;
            try
            {
                invocationTarget();
            }
            catch (Exception ex)
            {
                // The handler is called as it is given, so an exception thrown inside the handler
                // itself does reach the caller.
                exceptionAction(ex);
            }
        }

        public static void SafeInvoke<T>(this Action<T> invocationTarget, T arg,
            Action<Exception> exceptionAction)
        {
            if (invocationTarget == null)
                return;
            try
            {
                invocationTarget(arg);
            }
            catch (Exception ex)
            {
                exceptionAction(ex);
            }
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> invocationTarget, T1 arg1,
            T2 arg2, Action<Exception> exceptionAction)
        {
            if (invocationTarget == null)
                return;
            try
            {
                invocationTarget(arg1, arg2);
            }
            catch (Exception ex)
            {
                exceptionAction(ex);
            }
        }

        public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> invocationTarget, T1 arg1,
            T2 arg2, T3 arg3,
            Action<Exception> exceptionAction)
        {
            if (invocationTarget == null)
                return;
            try
            {
                invocationTarget(arg1, arg2, arg3);
            }
            catch (Exception ex)
            {
                exceptionAction(ex);
            }
        }
    }
