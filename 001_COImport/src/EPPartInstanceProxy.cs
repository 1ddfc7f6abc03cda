using System;

namespace COImport
{
    /// <summary>
    /// A part instance of the database, named by its instance id (vpm_instanceid2).
    /// </summary>
    public class EPPartInstanceProxy : EPIPDObject
    {
        private String m_name = "";
        private String m_number = "";

        public EPPartInstanceProxy(String instanceId)
        {
            ENOVIAId = instanceId;
        }

        public String InstanceId
        {
            get { return ENOVIAId; }
        }

        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public String Number
        {
            get { return m_number; }
            set { m_number = value; }
        }
    }
}
