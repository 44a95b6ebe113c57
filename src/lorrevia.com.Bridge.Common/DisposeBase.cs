/*
 * Collects release methods during the object's life and runs them on Dispose in reverse order of
 * registration, so what was set up last is released first.
 */
using System;
using System.Collections.Generic;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Base class that calls its registered release methods once on Dispose (last registered first)
    /// </summary>
    public abstract class DisposeBase : IDisposable
    {
        private List<ReleaseMethod> m_ReleaseMethods = new List<ReleaseMethod>();
        private bool m_Disposed = false;

        protected void AddRelease(ReleaseMethod inReleaseMethod)
        {
            m_ReleaseMethods.Add(inReleaseMethod);
        }

        /// <summary>
        /// This replaces every release registered so far with this one.
        /// </summary>
        protected void SetRelease(ReleaseMethod inReleaseMethod)
        {
            m_ReleaseMethods.Clear();
            m_ReleaseMethods.Add(inReleaseMethod);
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            // The flag is set before any release runs, so a second Dispose, including one made
            // from inside a release method, does nothing.
            m_Disposed = true;

            for (int i = m_ReleaseMethods.Count - 1; i >= 0; i--)
            {
                m_ReleaseMethods[i]();
            }
            GC.SuppressFinalize(this);
        }
    }
}
