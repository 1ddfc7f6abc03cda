using System;
using System.Collections.Generic;

namespace COImport
{
    /// <summary>
    /// The part instances the change orders of one import link to, one proxy per instance id.
    /// </summary>
    public sealed class EPPartInstanceProxyCache
    {
        private static readonly EPPartInstanceProxyCache m_instance = new EPPartInstanceProxyCache();

        private Dictionary<String, EPPartInstanceProxy> m_partInstances = new Dictionary<String, EPPartInstanceProxy>();
        private List<String> m_unloadedIds = new List<String>();

        public static EPPartInstanceProxyCache Instance
        {
            get { return m_instance; }
        }

        public EPPartInstanceProxy getPartInstance(String id)
        {
            EPPartInstanceProxy pi;
            m_partInstances.TryGetValue(id, out pi);
            return pi;
        }

        public EPPartInstanceProxy newPartInstance(String id)
        {
            EPPartInstanceProxy pi = new EPPartInstanceProxy(id);
            m_partInstances[id] = pi;
            return pi;
        }

        public void addUnloadedPartInstanceId(String id)
        {
            if (id != "" && !m_unloadedIds.Contains(id))
                m_unloadedIds.Add(id);
        }

        /// <summary>
        /// Logs the part instances named by the export; with loaded, only those found in the
        /// database.
        /// </summary>
        public void dump(bool loaded)
        {
            COLogger.Instance.Log("---- Part instances ----");
            foreach (String id in m_unloadedIds)
            {
                EPPartInstanceProxy pi = getPartInstance(id);
                if (!loaded || (pi != null && pi.getObject() != null))
                    COLogger.Instance.Log("    [PI] " + id);
            }
        }
    }
}
