using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Agent
{
    /// <summary>
    /// Base of an agent that hands monitor records on for an owner: Initialize, Monitor, Finally
    /// </summary>
    public abstract class AGTBase
    {
        /// <summary>
        /// How handing the records on ended
        /// </summary>
        public enum MonitorResult
        {
            OK,
            NG_ReadTimeOut,
            NG_ServerSystemError,
            NG_OtherError,
        }

        private readonly object m_Lock = new object();
        /// <summary>
        /// Counts Initialize calls not yet matched by Finally; the owner is cleared only when the
        /// count returns to zero.
        /// </summary>
        private int m_InitializeCount = 0;
        private string m_OwnerCD;

        #region Method
        /// <summary>
        /// Starts a use of the agent for the owner (one agent may be shared: each Initialize has its Finally)
        /// </summary>
        public void Initialize(string inOwnerCD, BRGLogWriter inBRGLogWriter)
        {
            lock (m_Lock)
            {
                // Each Initialize replaces the owner, so on a shared agent Monitor uses the owner
                // of the latest Initialize.
                m_OwnerCD = inOwnerCD;
                m_InitializeCount++;
            }
        }

        public void Finally()
        {
            lock (m_Lock)
            {
                // A Finally with the count already at zero is ignored, so the count never goes
                // negative.
                if (m_InitializeCount > 0 && --m_InitializeCount == 0)
                {
                    m_OwnerCD = null;
                }
            }
        }

        public MonitorResult Monitor(MNTBase[] inMNTBases)
        {
            string tmpOwnerCD;
            lock (m_Lock)
            {
                // The owner is read under the lock but doMonitor runs outside it, so a concurrent
                // Finally does not wait for monitoring to end.
                tmpOwnerCD = m_OwnerCD;
            }
            if (tmpOwnerCD == null)
            {
                throw new UserException("Agent is not initialized");
            }
            return doMonitor(tmpOwnerCD, inMNTBases);
        }

        /// <summary>
        /// Hands the records of the owner on
        /// </summary>
        protected abstract MonitorResult doMonitor(string inOwnerCD, MNTBase[] inMNTBases);
        #endregion
    }
}
