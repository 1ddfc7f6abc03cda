using System;

namespace COImport
{
    /// <summary>
    /// A parent change order's link to a child change order: the child's id as the export or
    /// the database names it, and the child itself once it is resolved.
    /// </summary>
    public class EPChangeOrderLink
    {
        private String m_id = "";
        private String m_uuid = "";
        private String m_objectId = "";
        private EPChangeOrder.UpdateStateType m_updateState = EPChangeOrder.UpdateStateType.Unknown;
        private EPChangeOrder m_changeOrder;

        public EPChangeOrderLink(EPChangeOrder co)
        {
            setChangeOrder(co);
            if (co != null)
            {
                Id = co.ExternalId;
                Uuid = co.Uuid;
            }
        }

        public EPChangeOrderLink(String id)
        {
            Id = id;
            Uuid = id;
        }

        public String Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public String Uuid
        {
            get { return m_uuid; }
            set { m_uuid = value; }
        }

        public String ObjectId
        {
            get { return m_objectId; }
            set { m_objectId = value; }
        }

        public EPChangeOrder.UpdateStateType UpdateState
        {
            get { return m_updateState; }
            set { m_updateState = value; }
        }

        public EPChangeOrder getChangeOrder()
        {
            return m_changeOrder;
        }

        public void setChangeOrder(EPChangeOrder co)
        {
            m_changeOrder = co;
        }
    }
}
