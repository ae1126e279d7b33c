// Stand-in for the host's automation library (torneTec.Common.Automation, torneTec.Common.Types.Automation):
// STA marshalling of automation calls, the per-thread automation flag and the HRESULT values.
using System;
using System.Collections;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Runs automation calls on an STA thread.
    /// </summary>
    public class STAInvoker
    {
        public delegate T STACallWrapper<T>();
        public delegate T STACallWrapper<T, A>(A argument);
        public delegate void STACallWrapperVoid();
        public delegate void STACallWrapperVoid<A>(A argument);

        /// <summary>
        /// True when the current thread is not an STA thread.
        /// </summary>
        public bool InvokeRequired
        {
            get { return Thread.CurrentThread.GetApartmentState() != ApartmentState.STA; }
        }

        public T Call<T>(STACallWrapper<T> call)
        {
            T result = default(T);
            Run(delegate { result = call(); });
            return result;
        }

        public T Call<T, A>(STACallWrapper<T, A> call, A argument)
        {
            T result = default(T);
            Run(delegate { result = call(argument); });
            return result;
        }

        public void Call(STACallWrapperVoid call)
        {
            Run(delegate { call(); });
        }

        public void Call<A>(STACallWrapperVoid<A> call, A argument)
        {
            Run(delegate { call(argument); });
        }

        /// <summary>
        /// Runs the action on a new STA thread, waits for it and rethrows its exception on the caller.
        /// </summary>
        private static void Run(ThreadStart action)
        {
            Exception error = null;
            Thread thread = new Thread(delegate ()
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }

    /// <summary>
    /// Marks the current thread as running an automation call until disposed.
    /// </summary>
    public class AutomationFlag : IDisposable
    {
        [ThreadStatic]
        private static bool s_IsAutomated;
        private readonly bool m_Previous;

        public AutomationFlag(bool isAutomated)
        {
            m_Previous = s_IsAutomated;
            s_IsAutomated = isAutomated;
        }

        /// <summary>
        /// True while an automation call runs on the current thread.
        /// </summary>
        public static bool IsAutomated
        {
            get { return s_IsAutomated; }
        }

        public void Dispose()
        {
            s_IsAutomated = m_Previous;
        }
    }

    /// <summary>
    /// HRESULT values returned to the host.
    /// </summary>
    public static class HRESULT
    {
        public const int S_OK = 0;
    }
}

namespace torneTec.Common.Types.Automation
{
    /// <summary>
    /// Hands an enumerator to automation clients as an object they can hold.
    /// </summary>
    public class GenericEnumeratorWrapper : IEnumerator
    {
        private readonly IEnumerator m_Enumerator;

        public GenericEnumeratorWrapper(IEnumerator enumerator)
        {
            m_Enumerator = enumerator;
        }

        public object Current
        {
            get { return m_Enumerator.Current; }
        }

        public bool MoveNext()
        {
            return m_Enumerator.MoveNext();
        }

        public void Reset()
        {
            m_Enumerator.Reset();
        }
    }
}
