using System;
using System.Collections.Generic;

namespace COImport
{
    /// <summary>
    /// The change orders of one export, in the order the export names them. It is filled
    /// while the export is read: getChangeOrder adds an order the first time its id is seen.
    /// Cursor protocol: hasMoreChangeOrders first, then getNextChangeOrder, then
    /// resetChangeOrders after the loop.
    /// </summary>
    public sealed class EPChangeOrderCache
    {
        private static readonly EPChangeOrderCache m_instance = new EPChangeOrderCache();

        private List<EPChangeOrder> m_changeOrders = new List<EPChangeOrder>();
        private List<String> m_unloadedIds = new List<String>();
        private List<EPChangeOrder>.Enumerator m_coEnum;
        private bool m_coEnumInit;

        public static EPChangeOrderCache Instance
        {
            get { return m_instance; }
        }

        public EPChangeOrder getChangeOrder(String id)
        {
            if (id == "")
                return null;

            EPChangeOrder co = m_changeOrders.Find(delegate(EPChangeOrder c) { return c.Uuid == id; });
            if (co == null)
            {
                co = new EPChangeOrder(id);
                m_changeOrders.Add(co);
            }
            return co;
        }

        /// <summary>
        /// Looks an order up by its export id or its external id; null when not cached.
        /// </summary>
        public EPChangeOrder findChangeOrder(String id)
        {
            return m_changeOrders.Find(delegate(EPChangeOrder c) { return c.Uuid == id || c.ExternalId == id; });
        }

        public void addUnloadedChangeOrderId(String id)
        {
            if (!m_unloadedIds.Contains(id))
                m_unloadedIds.Add(id);
        }

        public bool hasMoreChangeOrders()
        {
            if (!m_coEnumInit)
            {
                m_coEnum = m_changeOrders.GetEnumerator();
                m_coEnumInit = true;
            }
            return m_coEnum.MoveNext();
        }

        public EPChangeOrder getNextChangeOrder()
        {
            return m_coEnum.Current;
        }

        public void resetChangeOrders()
        {
            m_coEnumInit = false;
        }

        public void dump()
        {
            foreach (EPChangeOrder co in m_changeOrders)
                co.dump(true);
        }

        public void ResetCOCache()
        {
            m_changeOrders.Clear();
            m_unloadedIds.Clear();
            m_coEnumInit = false;
        }
    }
}
