/*
 * Opens a ReadCommitted transaction on an owner connection and caches that connection's owner
 * record, owner code and shared-database flag. ChangeOwner switches to another shared owner with
 * the same OwnerDB_FQDN, updating the cached values and the connection wrapper together.
 */
using System.Data;

using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Common.Logger;

namespace lorrevia.com.UCS.Central
{
    public class UCSDBTransactionOwner : UCSDBTransactionBase
    {
        private UCSDBConnectOwner m_UCSDBConnectOwner;
        private TBLOwner m_TBLOwner;
        private string m_OwnerCD;
        private bool m_IsSharedOwnerDB;
        public void ChangeOwner(TBLOwner inNewTBLOwner)
        {
            // All three checks throw before any field changes, so a rejected owner leaves this
            // transaction and the connection as they were.
            if (!inNewTBLOwner.IsSharedOwnerDB) {
                throw new Bridge.DB.DBUserException("Not Shared DB/UCSDBTransactionOwner.ChangeTBLOwner");
            }
            if (m_TBLOwner == null) {
                throw new Bridge.DB.DBUserException("Not Shared DB/UCSDBConnectOwner.ChangeTBLOwner");
            }
            if (inNewTBLOwner.OwnerDB_FQDN != m_TBLOwner.OwnerDB_FQDN) {
                throw new Bridge.DB.DBUserException("DB FQDN Not Equal/UCSDBTransactionOwner.ChangeTBLOwner");
            }
            m_TBLOwner = inNewTBLOwner;
            m_OwnerCD = inNewTBLOwner.OwnerCD;
            m_UCSDBConnectOwner.ChangeOwner(inNewTBLOwner);
        }
        public UCSDBConnectOwner UCSDBConnectOwner
        {
            get {return m_UCSDBConnectOwner;}
        }
        public TBLOwner TBLOwner
        {
            get {return m_TBLOwner;}
        }
        public string OwnerCD
        {
            get {return m_OwnerCD;}
        }
        public bool IsSharedOwnerDB
        {
            get {return m_IsSharedOwnerDB;}
        }
        public UCSDBTransactionOwner(UCSDBConnectOwner inUCSDBConnectOwner)
            : base(inUCSDBConnectOwner.SQLConnection, IsolationLevel.ReadCommitted)
        {
            m_UCSDBConnectOwner = inUCSDBConnectOwner;
            // These are snapshots taken at construction; afterwards only ChangeOwner updates the
            // owner record and code.
            m_TBLOwner = m_UCSDBConnectOwner.TBLOwner;
            m_OwnerCD = m_TBLOwner.OwnerCD;
            m_IsSharedOwnerDB = m_TBLOwner.IsSharedOwnerDB;
        }
    }
}
