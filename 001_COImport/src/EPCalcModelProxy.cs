/*
 * Holds a calc model that change orders link to, keyed by its external id. It is built either from
 * a bare id or from a database object, whose nameshort attribute gives both the external id and
 * the first name. Name, PRC and Description start empty, and dump logs them.
 */
using System;
using ERGOPLANDOIMPLLib;

namespace COImport
{
    /// <summary>
    /// The calc model that the change orders are linked to, through a relation per status.
    /// </summary>
    public class EPCalcModelProxy : EPIPDObject
    {
        private String m_name = "";
        private String m_prc = "";
        private String m_description = "";

        public EPCalcModelProxy(String calcModelId)
        {
            ENOVIAId = calcModelId;
        }

        public EPCalcModelProxy(IEP_BaseDataObject ipdObj, bool expand)
        {
            ENOVIAId = (String)ipdObj.GetAttribute("nameshort");
            Name = ENOVIAId;
            // With expand the proxy keeps the database object through setObject, which also sets
            // Id; otherwise only the database id is copied and getObject stays null.
            if (expand)
                setObject(ipdObj);
            else
                Id = ipdObj.GetId();
        }

        public String ExternalId
        {
            get { return ENOVIAId; }
            set { ENOVIAId = value; }
        }

        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public String PRC
        {
            get { return m_prc; }
            set { m_prc = value; }
        }

        public String Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public void dump(bool header)
        {
            if (header)
                COLogger.Instance.Log("---- CalcModel (" + ENOVIAId + ") ----");
            COLogger.Instance.Log("    name=" + Name);
            COLogger.Instance.Log("    prc=" + PRC);
            COLogger.Instance.Log("    description=" + Description);
        }
    }
}
