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

        #region Property
        protected string OwnerCD { get; private set; }

        protected BRGLogWriter BRGLogWriter { get; private set; }
        #endregion

        #region Method
        public void Initialize(string inOwnerCD, BRGLogWriter inBRGLogWriter)
        {
            OwnerCD = inOwnerCD;
            BRGLogWriter = inBRGLogWriter;
        }

        public void Finally()
        {
            OwnerCD = null;
            BRGLogWriter = null;
        }

        public MonitorResult Monitor(MNTBase[] inMNTBases)
        {
            if (OwnerCD == null)
            {
                throw new UserException("Agent is not initialized");
            }
            return doMonitor(inMNTBases);
        }

        /// <summary>
        /// Hands the records on
        /// </summary>
        protected abstract MonitorResult doMonitor(MNTBase[] inMNTBases);
        #endregion
    }
}
