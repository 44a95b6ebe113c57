/*
 * Starts a ReadCommitted transaction on a UCSDBConnectCommon's SqlConnection and keeps that
 * wrapper for callers; commit, rollback and release behaviour come from UCSDBTransactionBase.
 */
using System.Data;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public class UCSDBTransactionCommon : UCSDBTransactionBase
    {
        private UCSDBConnectCommon m_UCSDBConnectCommon;
        public UCSDBConnectCommon UCSDBConnectCommon
        {
            get {return m_UCSDBConnectCommon;}
        }
        public UCSDBTransactionCommon(UCSDBConnectCommon inUCSDBConnectCommon)
            : base(inUCSDBConnectCommon.SQLConnection, IsolationLevel.ReadCommitted)
        {
            m_UCSDBConnectCommon = inUCSDBConnectCommon;
        }
    }
}
