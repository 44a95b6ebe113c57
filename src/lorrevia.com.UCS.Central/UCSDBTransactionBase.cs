/*
 * Wraps a SqlTransaction started on the given connection and records whether it was committed or
 * rolled back. The constructor registers Release with the base class's SetRelease; Release rolls
 * back a transaction left in neither state and then disposes it, so work not explicitly committed
 * is undone.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public class UCSDBTransactionBase : DisposeBase
    {
        private       Boolean        m_IsCommited;
        private       Boolean        m_IsRollbacked;
        private       SqlTransaction m_Transaction;
        public UCSDBTransactionBase(SqlConnection inConnection, IsolationLevel inIsolationLevel)
        {
            m_IsCommited = false;
            m_IsRollbacked = false;
            // BeginTransaction runs here, so the connection must already be open when this object
            // is built.
            m_Transaction = inConnection.BeginTransaction(inIsolationLevel);
            SetRelease();
        }
        public Boolean IsCommited
        {
            get {return m_IsCommited;}
        }
        public Boolean IsRollbacked
        {
            get {return m_IsRollbacked;}
        }
        public SqlConnection Connection
        {
            get {return this.m_Transaction.Connection;}
        }
        public SqlTransaction Transaction
        {
            get {return this.m_Transaction;}
        }
        public void Commit()
        {
            this.m_Transaction.Commit();
            // Set only after Commit returns; a failed commit leaves it false, so Release still
            // attempts a rollback.
            m_IsCommited = true;
        }
        public void Rollback()
        {
            try {
                // An InvalidOperationException, such as from an already completed transaction, is
                // swallowed and the flag is still set; any other exception is rethrown and leaves
                // it false.
                this.m_Transaction.Rollback();
            }
            catch (System.InvalidOperationException) {
            }
            catch (Exception) {
                throw;
            }
            m_IsRollbacked = true;
        }
        private void SetRelease()
        {
            base.SetRelease(new ReleaseMethod(this.Release));
        }
        private void Release()
        {
            if (m_Transaction == null) {return;}
            if (!m_IsCommited && !m_IsRollbacked) {
                this.Rollback();
            }
            try {
                this.m_Transaction.Dispose();
            }
            catch (System.InvalidOperationException) {
            }
            catch (Exception) {
                throw;
            }
            // Nulling the field makes any later Release call return at the first check.
            this.m_Transaction = null;
        }
    }
}
