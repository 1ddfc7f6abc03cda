using System;
using System.Collections.Generic;
using ERGOPLANDOIMPLLib;

namespace COImport
{
    /// <summary>
    /// Base of the objects the import keeps in memory: the database object (m_ipdObject) they
    /// stand for, the external (ENOVIA) id, the database id and the object UUID. Attributes are
    /// loaded and stored through the database object.
    /// </summary>
    public class EPIPDObject
    {
        protected IEP_BaseDataObject m_ipdObject;

        private String m_enoviaId = "";
        private String m_id = "";
        private String m_objectId = "";

        public String ENOVIAId
        {
            get { return m_enoviaId; }
            set { m_enoviaId = value; }
        }

        public String Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public String ObjectId
        {
            get { return m_objectId; }
            set { m_objectId = value; }
        }

        public IEP_BaseDataObject getObject()
        {
            return m_ipdObject;
        }

        public void setObject(IEP_BaseDataObject ipdObj)
        {
            m_ipdObject = ipdObj;
            if (ipdObj != null)
                Id = ipdObj.GetId();
        }

        /// <summary>
        /// Appends the children of the given relation to the list and returns the list's count.
        /// </summary>
        public int getChildren(String relation, ref List<IEP_BaseDataObject> children)
        {
            if (m_ipdObject == null)
                return 0;

            try
            {
                IEnumBaseDataObject query = m_ipdObject.GetChildren(relation);
                IEP_BaseDataObject child = query.GetSingleNext();
                while (child != null)
                {
                    children.Add(child);
                    child = query.GetSingleNext();
                }
            }
            catch (Exception e)
            {
                COLogger.Instance.CriticalError("Exception '" + e.Message + "' occured during fetch of GetChildren(\"" + relation + "\") on object \"" + Id + "\".");
            }
            return children.Count;
        }

        /// <summary>
        /// Reads each named attribute into row i of data: column 0 the name, column 1 the value.
        /// </summary>
        protected void loadObject(Array attributes, ref Array data)
        {
            for (int i = 0; i < attributes.Length; i++)
            {
                String name = (String)attributes.GetValue(i);
                Object value = "";
                try
                {
                    value = m_ipdObject.GetAttribute(name);
                }
                catch (Exception e)
                {
                    COLogger.Instance.CriticalError("Exception '" + e.Message + "' occured during GetAttribute(\"" + name + "\") on object \"" + Id + "\".");
                }
                data.SetValue(name, i, 0);
                data.SetValue(value == null ? "" : value, i, 1);
            }
        }

        /// <summary>
        /// Writes each row of the array: column 0 the attribute name, column 1 its value.
        /// </summary>
        protected void storeObject(Array attributes)
        {
            for (int i = 0; i < attributes.GetLength(0); i++)
            {
                String name = (String)attributes.GetValue(i, 0);
                try
                {
                    m_ipdObject.SetAttribute(name, attributes.GetValue(i, 1));
                }
                catch (Exception e)
                {
                    COLogger.Instance.CriticalError("Exception '" + e.Message + "' occured during SetAttribute(\"" + name + "\") on object \"" + Id + "\".");
                }
            }
        }
    }
}
