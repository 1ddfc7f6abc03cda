/*
 * Models one change order for an import: its attributes and status, its links to part instances
 * and child change orders, and an optional calc model it hangs under, all backed by a database
 * object handled through the EPIPDObject base. load first reads the stored attributes and
 * relations and reconciles them with links the import has already added: a link found on both
 * sides is dropped from the list, and one found only in the database is added and marked Existing.
 * Afterwards store writes the attributes, link creates the relations still listed and then empties
 * the lists, and removeChildChangeOrders/removePartInstances detach the Existing ones. A per-user
 * registry flag, read through IsCOCreationByOldWay, chooses between the old and the new
 * class/relation name for child orders. The hasMore/getNext/reset methods share one stored cursor
 * per list, so only one pass over each list can be active at a time.
 */
using System;
using System.Collections.Generic;
using ERGOPLANDOIMPLLib;
using Microsoft.Win32;

namespace COImport
{
    /// <summary>
    /// ENOVIAId, Id, ObjectId, m_ipdObject and the
    /// getObject/setObject/loadObject/storeObject/getChildren helpers are not declared in this
    /// class, so they come from EPIPDObject.
    /// </summary>
    public class EPChangeOrder : EPIPDObject
    {
        /// <summary>
        /// Class and relation names used for child change orders when IsCOCreationByOldWay returns
        /// true; the New pair is used otherwise. Within each pair the class name and the relation
        /// name are the same text, so the name used to read and remove children matches the one
        /// used to add them.
        /// </summary>
        public const string ClassName = "mfgchangeorder";
        public const string RelationType = "mfgchangeorder";
        public const string NewClassName = "enoviachangeorder";
        public const string NewRelationType = "enoviachangeorder";
        /// <summary>
        /// Attribute holding the external id: read by the database constructor, by loadAttributes
        /// and for each child in loadChildChangeOrders, and written by store.
        /// </summary>
        public const string IdAttribute = "externalid";
        public const string ProjectAttribute = "dodefaultimpl";

        /// <summary>
        /// Text forms are parsed by getStatus(String) and produced by getStatus(StatusType);
        /// getStatusRelation maps each known value to the relation that link(EPCalcModelProxy) uses
        /// under the calc model.
        /// </summary>
        public enum StatusType
        {
            Unknown = -1,
            InWork,
            Available,
            Incorporated,
            NonIncorporated,
            Obsolete,
            Removed
        };

        /// <summary>
        /// load and its helpers return at once for a New order, so a new order never reads from the
        /// database; links read from the database are marked Existing, which is the only state the
        /// remove methods act on.
        /// </summary>
        public enum UpdateStateType
        {
            Unknown = -1,
            New,
            Existing,
            Delete
        };

        public enum ModifyStateType
        {
            Unknown = -1,
            Invalid,
            Unchanged,
            Update
        };

        private String m_uuid = "";
        private String m_name = "";
        private String m_nameShort = "";
        private String m_description = "";
        private String m_vstatus = "";
        private String m_xmlExportedAt = "";
        private String m_dbExportedAt = "";
        /// <summary>
        /// All three states start as Unknown; an Unknown status makes link(EPCalcModelProxy) do
        /// nothing.
        /// </summary>
        private StatusType m_status = StatusType.Unknown;
        private UpdateStateType m_updateState = UpdateStateType.Unknown;
        private ModifyStateType m_modifyState = ModifyStateType.Unknown;
        private int m_orderNumber;
        /// <summary>
        /// Set by IsCOCreationByOldWay once it sees the registry flag; nothing in this class sets
        /// it back to false.
        /// </summary>
        private bool m_CreateCOInOldWay = false;
        /// <summary>
        /// Extra attribute name/value pairs collected by addMappedAttr and written by store in a
        /// second storeObject call.
        /// </summary>
        private Dictionary<String, String> mapAttr = new Dictionary<String, String>();
        private EPCalcModelProxy m_calcModel;
        /// <summary>
        /// Gate for link(EPCalcModelProxy): false until isLinkedToCalcModel() is called.
        /// </summary>
        private bool m_isLinkedToCalcModel = false;

        private EPChangeOrder m_parentChangeOrder;
        /// <summary>
        /// Both link lists are created on first use, so null means nothing has been added or loaded
        /// yet; every reader here checks for null first.
        /// </summary>
        private List<EPChangeOrderLink> m_childChangeOrders;
        private List<EPPartInstanceLink> m_partInstances;

        /// <summary>
        /// Cursor for hasMorePartInstances/getNextPartInstance; the flag tells whether m_piEnum
        /// holds a started enumerator. List&lt;T&gt;.Enumerator is a struct, and keeping it in a
        /// field lets each MoveNext advance the stored copy.
        /// </summary>
        private List<EPPartInstanceLink>.Enumerator m_piEnum;
        private bool m_piEnumInit;
        /// <summary>
        /// Same cursor arrangement for the child change order list, kept apart from the part
        /// instance cursor.
        /// </summary>
        private List<EPChangeOrderLink>.Enumerator m_coEnum;
        private bool m_coEnumInit;

        #region Constructors

        public EPChangeOrder(String enoviaId)
        {
            ENOVIAId = enoviaId;
            // m_uuid starts as an empty string, so here Uuid takes the ENOVIA id.
            if (Uuid == "")
                Uuid = enoviaId;
        }

        public EPChangeOrder(String enoviaId, EPChangeOrder parentCO, StatusType st)
        {
            ENOVIAId = enoviaId;
            if (Uuid == "")
                Uuid = enoviaId;

            // Only this side is set: the parent's child list is not updated.
            setParentChangeOrder(parentCO);
            m_status = st;
        }

        /// <summary>
        /// Builds an order from a database object; with a null ipdObj every field keeps its default
        /// and the id stays unset.
        /// </summary>
        public EPChangeOrder(IEP_BaseDataObject ipdObj, bool expand)
        {
            if (ipdObj != null)
            {
                try
                {
                    // A failed attribute read is logged, ENOVIAId stays unset and construction
                    // continues.
                    ENOVIAId = (string)ipdObj.GetAttribute(IdAttribute);
                }
                catch (Exception e)
                {
                    String logMsg = "Exception '" + e.Message +
                        "' occured in C'tor EPChangeOrder(\"" + ipdObj.ToString() + "\").";
                    COLogger.Instance.Log(logMsg);
                }

                // With expand the whole object goes to setObject; without it only the database id
                // is kept.
                if (expand)
                {
                    setObject(ipdObj);
                }
                else
                {
                    Id = ipdObj.GetId();
                }
            }
        }

        #endregion

        #region Properties

        public String Uuid
        {
            get { return m_uuid; }
            set { m_uuid = value; }
        }

        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public String NameShort
        {
            get { return m_nameShort; }
            set { m_nameShort = value; }
        }

        public String ExternalId
        {
            // Alias for ENOVIAId; both names read and write the same value.
            get { return ENOVIAId; }
            set { ENOVIAId = value; }
        }

        public String Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public String VStatus
        {
            get { return m_vstatus; }
            set { m_vstatus = value; }
        }

        public StatusType Status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public UpdateStateType UpdateState
        {
            get { return m_updateState; }
            set { m_updateState = value; }
        }

        public ModifyStateType ModifyState
        {
            get { return m_modifyState; }
            set { m_modifyState = value; }
        }

        /// <summary>
        /// Written to the export_at attribute by store, while loadAttributes reads that attribute
        /// into dbExportedAt instead, so the two properties keep the outgoing and the stored time
        /// apart.
        /// </summary>
        public String xmlExportedAt
        {
            get { return m_xmlExportedAt; }
            set { m_xmlExportedAt = value; }
        }

        public String dbExportedAt
        {
            get { return m_dbExportedAt; }
            set { m_dbExportedAt = value; }
        }

        #endregion

        /// <summary>
        /// Sets, rather than reports, the flag that lets link(EPCalcModelProxy) run; there is no
        /// call here to clear it.
        /// </summary>
        public void isLinkedToCalcModel()
        {
            m_isLinkedToCalcModel = true;
        }

        public bool IsCOCreationByOldWay()
        {
            String keyName = @"HKEY_CURRENT_USER\SOFTWARE\DELMIA\ergoplan\PPRLoader\";
            // Registry.GetValue returns null when the key is missing, and Convert.ToString turns
            // that into an empty string; a missing value gives the default "". The match is
            // case-sensitive, so "True" or "YES" do not count.
            String val = Convert.ToString(Registry.GetValue(keyName, "CreateCOUnderActionsFolder", ""));
            if (val == "1" || val == "true" || val == "yes")
            {
                m_CreateCOInOldWay = true;
            }

            // The registry is read again on every call, but once the flag has been seen the result
            // stays true even if the value is later cleared.
            return m_CreateCOInOldWay;
        }

        /// <summary>
        /// Parses the text, stores the result and returns it; unknown text sets the status to
        /// Unknown.
        /// </summary>
        public StatusType setStatus(String status)
        {
            return m_status = getStatus(status);
        }

        /// <summary>
        /// Case-insensitive through ToLower; a null argument throws NullReferenceException.
        /// Example: "In Work" becomes "in work" and gives InWork, "NonIncorporated" gives
        /// NonIncorporated, and "done" gives Unknown.
        /// </summary>
        public static StatusType getStatus(String status)
        {
            String lowerC = status.ToLower();

            if (lowerC.Equals("inwork") || lowerC.Equals("in work"))
                return StatusType.InWork;

            if (lowerC.Equals("available"))
                return StatusType.Available;

            if (lowerC.Equals("incorporated"))
                return StatusType.Incorporated;

            if (lowerC.Equals("non-incorporated") || lowerC.Equals("nonincorporated"))
                return StatusType.NonIncorporated;

            if (lowerC.Equals("obsolete"))
                return StatusType.Obsolete;

            if (lowerC.Equals("removed"))
                return StatusType.Removed;

            return StatusType.Unknown;
        }

        /// <summary>
        /// Inverse of the text parser: InWork gives "in work", which getStatus(String) maps back to
        /// InWork.
        /// </summary>
        public static String getStatus(StatusType status)
        {
            switch (status)
            {
                case StatusType.InWork:
                    return "in work";

                case StatusType.Available:
                    return "available";

                case StatusType.Incorporated:
                    return "incorporated";

                case StatusType.NonIncorporated:
                    return "non-incorporated";

                case StatusType.Obsolete:
                    return "obsolete";

                case StatusType.Removed:
                    return "removed";

                // Also catches numeric values outside the enum, which give "" like Unknown.
                default:
                case StatusType.Unknown:
                    return "";
            }
        }

        public StatusType getStatus()
        {
            return m_status;
        }

        public UpdateStateType setUpdateState(String updateStateString)
        {
            return m_updateState = getUpdateState(updateStateString);
        }

        /// <summary>
        /// "update" and "unchanged" both fold into Existing, and getUpdateState(Existing) returns
        /// "", so text to enum and back is not a round trip: "update" comes back as "".
        /// </summary>
        public static UpdateStateType getUpdateState(String updateStateString)
        {
            String lowerC = updateStateString.ToLower();

            if (lowerC.Equals("new"))
                return UpdateStateType.New;

            if (lowerC.Equals("delete"))
                return UpdateStateType.Delete;

            if (lowerC.Equals("existing") || lowerC.Equals("update") || lowerC.Equals("unchanged"))
                return UpdateStateType.Existing;

            return UpdateStateType.Unknown;
        }

        public static String getUpdateState(UpdateStateType updateState)
        {
            switch (updateState)
            {
                case UpdateStateType.New:
                    return "new";

                case UpdateStateType.Delete:
                    return "delete";

                case UpdateStateType.Existing:
                    return "";

                default:
                case UpdateStateType.Unknown:
                    return "";
            }
        }

        public UpdateStateType getUpdateState()
        {
            return m_updateState;
        }

        public int getOrderNumber()
        {
            return m_orderNumber;
        }

        /// <summary>
        /// No duplicate check: adding the same order twice gives two links, and link() would then
        /// call AddChild for both.
        /// </summary>
        public void addChildChangeOrder(EPChangeOrder co)
        {
            if (co == null)
                return;

            if (m_childChangeOrders == null)
                m_childChangeOrders = new List<EPChangeOrderLink>();

            EPChangeOrderLink ccol = new EPChangeOrderLink(co);

            m_childChangeOrders.Add(ccol);
        }

        public void addChildChangeOrder(EPChangeOrderLink col)
        {
            if (col == null)
                return;

            if (m_childChangeOrders == null)
                m_childChangeOrders = new List<EPChangeOrderLink>();

            m_childChangeOrders.Add(col);
        }

        /// <summary>
        /// Only the empty string is filtered out; a null id passes the check and is wrapped in a
        /// link.
        /// </summary>
        public void addChildChangeOrder(String id)
        {
            if (id == "")
                return;

            if (m_childChangeOrders == null)
                m_childChangeOrders = new List<EPChangeOrderLink>();

            EPChangeOrderLink ccol = new EPChangeOrderLink(id);

            m_childChangeOrders.Add(ccol);
        }

        /// <summary>
        /// Returns the first link whose Id equals ccoId by ordinal string comparison, or null when
        /// the list was never created or nothing matches.
        /// </summary>
        public EPChangeOrderLink getChildChangeOrder(String ccoId)
        {
            if (m_childChangeOrders == null)
                return null;

            IdMatch obj = new IdMatch(ccoId);
            Predicate<EPChangeOrderLink> match = obj.Compare;
            return m_childChangeOrders.Find(match);
        }

        /// <summary>
        /// Removes the first entry equal to ccol; returns false when it is absent or the list was
        /// never created.
        /// </summary>
        public bool deleteChildChangeOrder(EPChangeOrderLink ccol)
        {
            if (m_childChangeOrders == null)
                return false;

            return m_childChangeOrders.Remove(ccol);
        }

        /// <summary>
        /// Detaches in the database every child link marked Existing and returns how many
        /// RemoveChild calls succeeded; returns 0 when there is no list or no database object for
        /// this order.
        /// </summary>
        public int removeChildChangeOrders()
        {
            if (m_childChangeOrders == null)
                return 0;

            IEP_BaseDataObject ipdObj = getObject();
            if (ipdObj == null)
                return 0;

            int removeCount = 0;
            foreach (EPChangeOrderLink ccol in m_childChangeOrders)
            {
                // Existing marks a child that was found in the database by loadChildChangeOrders
                // and had no matching link from the import.
                if (ccol.UpdateState == UpdateStateType.Existing)
                {
                    EPChangeOrder childCO = ccol.getChangeOrder();
                    if (childCO != null)
                    {
                        IEP_BaseDataObject coIPD = childCO.getObject();
                        if (coIPD != null)
                        {
                            try
                            {
                                // Picks the class name on every child, so it matches the name that
                                // loadChildChangeOrders used to find the child.
                                if(IsCOCreationByOldWay())
                                {
                                    ipdObj.RemoveChild(ClassName, coIPD);
                                    removeCount++;
                                    COLogger.Instance.Trace("Change order '" + childCO.Name + "' removed from parent change order '" + ExternalId + "'.", "links");
                                }
                                else
                                {
                                    ipdObj.RemoveChild(NewClassName, coIPD);
                                    removeCount++;
                                    COLogger.Instance.Trace("Change order '" + childCO.Name + "' removed from parent change order '" + ExternalId + "'.", "links");
                                }
                            }
                            catch (Exception e)
                            {
                                // A failure is logged as critical, is not counted, and the loop
                                // goes on with the next child.
                                String logMsg = "";
                                if (IsCOCreationByOldWay())
                                {
                                    logMsg = "Exception '" + e.Message +
                                       "' occured during execution of RemoveChild(\"" + ClassName + "\", [CO] " + childCO.Id +
                                       ") on change order '" + ExternalId + "'.";
                                }
                                else
                                {
                                    logMsg = "Exception '" + e.Message +
                                      "' occured during execution of RemoveChild(\"" + NewClassName + "\", [CO] " + childCO.Id +
                                      ") on change order '" + ExternalId + "'.";
                                }

                                COLogger.Instance.CriticalError(logMsg);
                            }
                        }
                    }
                }
            }

            // The links stay in the list after removal; only the database relations change.
            return removeCount;
        }

        /// <summary>
        /// Call before each getNextChildChangeOrder. The first call after construction or a reset
        /// starts a fresh enumerator; once the end is reached it keeps returning false until
        /// resetChildChangeOrders. Adding or removing links while a pass is active makes MoveNext
        /// throw InvalidOperationException.
        /// </summary>
        public bool hasMoreChildChangeOrders()
        {
            if (m_childChangeOrders == null)
                return false;

            if (!m_coEnumInit)
            {
                m_coEnum = m_childChangeOrders.GetEnumerator();
                m_coEnumInit = true;
            }

            return m_coEnum.MoveNext();
        }

        /// <summary>
        /// Returns the element the last hasMoreChildChangeOrders call moved to, without advancing.
        /// </summary>
        public EPChangeOrderLink getNextChildChangeOrder()
        {
            if (m_childChangeOrders == null)
                return null;

            return m_coEnum.Current;
        }

        /// <summary>
        /// Only drops the flag; the next hasMoreChildChangeOrders call starts again from the first
        /// link.
        /// </summary>
        public void resetChildChangeOrders()
        {
            m_coEnumInit = false;
        }

        /// <summary>
        /// Returns the live list, which can be null; changes made by the caller affect this order.
        /// </summary>
        public List<EPChangeOrderLink> getChildChangeOrders()
        {
            return m_childChangeOrders;
        }

        public EPChangeOrder getParentChangeOrder()
        {
            return m_parentChangeOrder;
        }

        public void setParentChangeOrder(EPChangeOrder co)
        {
            m_parentChangeOrder = co;
        }

        public EPCalcModelProxy getCalcModel()
        {
            return m_calcModel;
        }

        public void setCalcModel(EPCalcModelProxy cm)
        {
            m_calcModel = cm;
        }

        /// <summary>
        /// 0 when the list was never created.
        /// </summary>
        public int countPartInstances()
        {
            if (m_partInstances == null)
                return 0;

            return m_partInstances.Count;
        }

        /// <summary>
        /// Rejects only an Unknown operation and returns the new link so the caller can fill in
        /// more fields; the same id and operation can be added more than once.
        /// </summary>
        public EPPartInstanceLink addPartInstance(String piId, EPPartInstanceLink.OperationType op)
        {
            if (op == EPPartInstanceLink.OperationType.Unknown)
                return null;

            if (m_partInstances == null)
                m_partInstances = new List<EPPartInstanceLink>();

            if (m_partInstances != null)
            {
                EPPartInstanceLink pil = new EPPartInstanceLink(piId, op);
                m_partInstances.Add(pil);
                return pil;
            }

            return null;
        }

        /// <summary>
        /// Returns -1 for null, otherwise the list size after the add, e.g. 3 when two links were
        /// already present.
        /// </summary>
        public int addPartInstance(EPPartInstanceLink pil)
        {
            if (pil == null)
                return -1;

            if (m_partInstances == null)
                m_partInstances = new List<EPPartInstanceLink>();

            if (m_partInstances != null)
            {
                m_partInstances.Add(pil);
            }

            return m_partInstances.Count;
        }

        /// <summary>
        /// With op Unknown the match compares ids only, so a link with any operation is returned.
        /// </summary>
        public EPPartInstanceLink getPartInstance(String piId, EPPartInstanceLink.OperationType op)
        {
            if (m_partInstances == null)
                return null;

            IdMatch obj = new IdMatch(piId, op);
            Predicate<EPPartInstanceLink> match = obj.Compare;
            return m_partInstances.Find(match);
        }

        /// <summary>
        /// Same matching as getPartInstance, but only reports whether a match exists.
        /// </summary>
        public bool usesPartInstance(String piId, EPPartInstanceLink.OperationType op)
        {
            if (m_partInstances == null)
                return false;

            IdMatch obj = new IdMatch(piId, op);
            Predicate<EPPartInstanceLink> match = obj.Compare;
            return m_partInstances.Exists(match);
        }

        public bool deletePartInstance(EPPartInstanceLink pil)
        {
            if (m_partInstances == null)
                return false;

            return m_partInstances.Remove(pil);
        }

        /// <summary>
        /// Detaches every part instance link marked Existing and returns how many RemoveChild calls
        /// succeeded; returns 0 when there is no list or no database object for this order.
        /// </summary>
        public int removePartInstances(EPPartInstanceLink.OperationType op)
        {
            if (m_partInstances == null)
                return 0;

            IEP_BaseDataObject ipdObj = getObject();
            if (ipdObj == null)
                return 0;

            int removeCount = 0;
            foreach (EPPartInstanceLink pil in m_partInstances)
            {
                if (pil.UpdateState == EPPartInstanceLink.UpdateStateType.Existing)
                {
                    EPPartInstanceProxy pip = pil.getPartInstance();
                    if (pip != null)
                    {
                        IEP_BaseDataObject piIPD = pip.getObject();
                        if (piIPD != null)
                        {
                            // The relation name comes from the op argument for every link,
                            // whatever Operation the link itself records, so the caller picks the
                            // relation RemoveChild targets.
                            String classNameRel = EPPartInstanceLink.getOperationRelation(op);
                            try
                            {
                                ipdObj.RemoveChild(classNameRel, piIPD);
                                removeCount++;
                                COLogger.Instance.Trace("Change order '" + Name + "' removed from part instance '" + pip.InstanceId + "'.", "links");
                            }
                            catch (Exception e)
                            {
                                // A failure is logged as critical, is not counted, and the loop
                                // goes on.
                                String logMsg = "Exception '" + e.Message +
                                    "' occured during execution of RemoveChild(\"" + classNameRel + "\", [PI] " + pip.InstanceId +
                                    ") on change order '" + ExternalId + "'.";
                                COLogger.Instance.CriticalError(logMsg);
                            }
                        }
                    }
                }
            }

            return removeCount;
        }

        /// <summary>
        /// Same cursor protocol as hasMoreChildChangeOrders, with its own enumerator, so a pass
        /// over part instances and one over child orders can run side by side.
        /// </summary>
        public bool hasMorePartInstances()
        {
            if (m_partInstances == null)
                return false;

            if (!m_piEnumInit)
            {
                m_piEnum = m_partInstances.GetEnumerator();
                m_piEnumInit = true;
            }

            return m_piEnum.MoveNext();
        }

        public EPPartInstanceLink getNextPartInstance()
        {
            if (m_partInstances == null)
                return null;

            return m_piEnum.Current;
        }

        public void resetPartInstances()
        {
            m_piEnumInit = false;
        }

        public List<EPPartInstanceLink> getPartInstances()
        {
            return m_partInstances;
        }

        /// <summary>
        /// Returns a new list of the links with that operation: empty when none match, null when
        /// the list was never created.
        /// </summary>
        public List<EPPartInstanceLink> getPartInstances(EPPartInstanceLink.OperationType op)
        {
            if (m_partInstances == null)
                return null;

            return m_partInstances.FindAll(pil => pil.Operation == op);
        }

        /// <summary>
        /// Carries a search id, and optionally an operation, into a Predicate for List.Find and
        /// List.Exists.
        /// </summary>
        private class IdMatch
        {
            private String m_id;
            private EPPartInstanceLink.OperationType m_operation;

            public IdMatch(String id)
            {
                m_id = id;
                m_operation = EPPartInstanceLink.OperationType.Unknown;
            }

            public IdMatch(String id, EPPartInstanceLink.OperationType op)
            {
                m_id = id;
                m_operation = op;
            }

            /// <summary>
            /// Example: built with ("A", Unknown) it matches A/Add and A/Remove; built with ("A",
            /// Add) it matches only A/Add.
            /// </summary>
            public Boolean Compare(EPPartInstanceLink pil)
            {
                if (m_operation == EPPartInstanceLink.OperationType.Unknown)
                {
                    if (pil.Id == m_id)
                        return true;
                    else
                        return false;
                }

                if ((pil.Id == m_id) && (pil.Operation == m_operation))
                    return true;

                return false;
            }

            /// <summary>
            /// The operation is ignored here; child orders match by id alone.
            /// </summary>
            public Boolean Compare(EPChangeOrderLink ccol)
            {
                if (ccol.Id == m_id)
                    return true;

                return false;
            }
        }

        #region load/store data from/to database

        /// <summary>
        /// Reads attributes, then part instance relations, then child orders; does nothing for an
        /// order marked New.
        /// </summary>
        public void load()
        {
            if (UpdateState == UpdateStateType.New)
                return;

            loadAttributes();
            // Walks every OperationType value from Add through Remove in numeric order;
            // loadPartInstances returns at once for a value with no relation name.
            for (EPPartInstanceLink.OperationType op = EPPartInstanceLink.OperationType.Add; op <= EPPartInstanceLink.OperationType.Remove; op++)
            {
                loadPartInstances(op);
            }
            loadChildChangeOrders();
        }

        public void loadAttributes()
        {
            if (UpdateState == UpdateStateType.New)
                return;

            if (m_ipdObject == null)
                return;

            // Names and results share row indexes: row i of data holds the value for attributes[i]
            // in column 1, so the assignments below must keep the order of the names.
            Array attributes = Array.CreateInstance(typeof(String), 6);
            Array data = Array.CreateInstance(typeof(Object), 6, 2);

            attributes.SetValue("note", 0);
            attributes.SetValue(IdAttribute, 1);
            attributes.SetValue("name", 2);
            attributes.SetValue("nameshort", 3);
            attributes.SetValue("objectuuid", 4);
            attributes.SetValue("export_at", 5);

            // Each value is converted with ToString, so a cell left null here would throw
            // NullReferenceException.
            loadObject(attributes, ref data);
            Description = data.GetValue(0, 1).ToString();
            ENOVIAId = data.GetValue(1, 1).ToString();
            Name = data.GetValue(2, 1).ToString();
            NameShort = data.GetValue(3, 1).ToString();
            // The objectuuid attribute goes into ObjectId, and note goes into Description.
            ObjectId = data.GetValue(4, 1).ToString();
            dbExportedAt = data.GetValue(5, 1).ToString();
        }

        /// <summary>
        /// Reconciles the links already in the list with the relations stored under this operation;
        /// does nothing for a New order, without a database object, or for an operation with no
        /// relation name.
        /// </summary>
        public void loadPartInstances(EPPartInstanceLink.OperationType op)
        {
            if (UpdateState == UpdateStateType.New)
                return;

            if (m_ipdObject == null)
                return;

            if (m_partInstances == null)
                m_partInstances = new List<EPPartInstanceLink>();

            String relType = EPPartInstanceLink.getOperationRelation(op);
            if (relType == "")
                return;

            // getChildren fills the list with the related objects and returns their count.
            List<IEP_BaseDataObject> children = new List<IEP_BaseDataObject>();
            int count = getChildren(relType, ref children);
            if (count > 0)
            {
                foreach (IEP_BaseDataObject obj in children)
                {
                    String piObjectId;
                    String piId;

                    // A child whose id or attribute cannot be read gets an empty id and is skipped
                    // below.
                    try
                    {
                        piObjectId = obj.GetId();
                        piId = (String)obj.GetAttribute("vpm_instanceid2");
                    }
                    catch
                    {
                        piObjectId = "";
                        piId = "";
                    }
                    if (piId != "")
                    {
                        // Example: the import added A/Add and the database also has A under Add,
                        // so the link is found and removed because nothing needs creating. A
                        // database child B with no link is added as Existing for
                        // removePartInstances. Two database children with the same id and
                        // operation cancel out: the first adds a link and the second removes it.
                        EPPartInstanceLink pil = getPartInstance(piId, op);
                        if (pil == null)
                        {
                            pil = new EPPartInstanceLink(piId);
                            pil.ObjectId = piObjectId;
                            pil.Operation = op;
                            pil.UpdateState = EPPartInstanceLink.UpdateStateType.Existing;
                            addPartInstance(pil);
                        }
                        else
                        {
                            deletePartInstance(pil);
                        }
                    }
                }
            }
            children.Clear();
        }

        /// <summary>
        /// Same reconciliation as loadPartInstances, for child change orders: a matched link is
        /// dropped and an unmatched database child is added as Existing.
        /// </summary>
        public void loadChildChangeOrders()
        {
            if (UpdateState == UpdateStateType.New)
                return;

            if (m_ipdObject == null)
                return;

            if (m_childChangeOrders == null)
                m_childChangeOrders = new List<EPChangeOrderLink>();

            List<IEP_BaseDataObject> children = new List<IEP_BaseDataObject>();
            int count = 0;
            // Reads under the same name that link(EPChangeOrder) uses to add children, so the
            // orders it finds are those this code links.
            if (IsCOCreationByOldWay())
            {
                count = getChildren(ClassName, ref children);
            }
            else
            {
                count = getChildren(NewClassName, ref children);
            }

            if (count > 0)
            {
                foreach (IEP_BaseDataObject obj in children)
                {
                    String coObjectId;
                    String ccoId;

                    try
                    {
                        coObjectId = obj.GetId();
                        ccoId = (String)obj.GetAttribute(IdAttribute);
                    }
                    catch
                    {
                        coObjectId = "";
                        ccoId = "";
                    }
                    if (ccoId != "")
                    {
                        EPChangeOrderLink ccol = getChildChangeOrder(ccoId);
                        if (ccol == null)
                        {
                            // Built with expand set, so the child's constructor passes obj to
                            // setObject instead of keeping only its id.
                            EPChangeOrder ccLoad = new EPChangeOrder(obj, true);
                            ccol = new EPChangeOrderLink(ccLoad);
                            ccol.ObjectId = coObjectId;
                            // The link's Id is the external id, not the database id, because
                            // getChildChangeOrder matches on external ids.
                            ccol.Id = ccoId;
                            ccol.UpdateState = UpdateStateType.Existing;
                            addChildChangeOrder(ccol);
                        }
                        else
                        {
                            // The database already has this child, so the import's link is dropped
                            // and link() will not add it again.
                            deleteChildChangeOrder(ccol);
                        }
                    }
                }
            }
            children.Clear();
        }

        /// <summary>
        /// Writes the fixed attributes and then the mapped ones; does nothing without a database
        /// object.
        /// </summary>
        public void store()
        {
            if (m_ipdObject == null)
                return;

            // Column 0 holds attribute names and column 1 their values, one row per attribute.
            Array attributes = Array.CreateInstance(typeof(Object), 5, 2);

            attributes.SetValue("note", 0, 0);
            attributes.SetValue(IdAttribute, 1, 0);
            attributes.SetValue("name", 2, 0);
            attributes.SetValue("nameshort", 3, 0);
            // objectuuid is read by loadAttributes but not written back here.
            attributes.SetValue("export_at", 4, 0);

            attributes.SetValue(Description, 0, 1);
            attributes.SetValue(ENOVIAId, 1, 1);
            attributes.SetValue(Name, 2, 1);
            attributes.SetValue(NameShort, 3, 1);
            attributes.SetValue(xmlExportedAt, 4, 1);

            storeObject(attributes);

            // Mapped attributes go in a separate storeObject call, only when at least one has been
            // added.
            int attCount = mapAttr.Count;
            int i = 0;

            if (attCount > 0)
            {
                Array mapAttributes = Array.CreateInstance(typeof(Object), attCount, 2);
                IEnumerator<KeyValuePair<String, String>> iter = mapAttr.GetEnumerator();

                // Runs exactly Count times while the dictionary stays unchanged, so each MoveNext
                // lands on an entry.
                while (i < attCount)
                {
                    iter.MoveNext();
                    mapAttributes.SetValue(iter.Current.Key, i, 0);
                    mapAttributes.SetValue(iter.Current.Value, i, 1);
                    i++;
                }
                storeObject(mapAttributes);
            }
        }

        #endregion

        #region link objects

        /// <summary>
        /// Links the calculation model, then every part instance, then every child order. Each list
        /// is cleared after linking, so a second call links nothing. A list not created yet holds
        /// nothing to link.
        /// </summary>
        public void link()
        {
            // Does nothing unless isLinkedToCalcModel() was called, the status is known and a calc
            // model is set.
            link(m_calcModel);

            if (m_partInstances != null)
            {
                foreach (EPPartInstanceLink pil in m_partInstances)
                {
                    link(pil.getPartInstance(), pil.Operation);
                }
                // Cleared whether or not each AddChild succeeded; failures are only logged.
                m_partInstances.Clear();
            }

            if (m_childChangeOrders != null)
            {
                foreach (EPChangeOrderLink ccol in m_childChangeOrders)
                {
                    link(ccol.getChangeOrder());
                }
                m_childChangeOrders.Clear();
            }
        }

        /// <summary>
        /// Adds this order as a child of the calc model's object, under the relation that matches
        /// its status.
        /// </summary>
        public void link(EPCalcModelProxy cm)
        {
            if (m_ipdObject == null)
                return;

            if (Status == StatusType.Unknown)
                return;

            if (m_isLinkedToCalcModel == false)
                return;

            if (cm != null)
            {
                IEP_BaseDataObject cmObj = cm.getObject();
                if (cmObj != null)
                {
                    String classNameRel = getStatusRelation(Status);
                    if (classNameRel != "")
                    {
                        try
                        {
                            // The direction is calc model to change order, the reverse of the
                            // other two link overloads.
                            cmObj.AddChild(classNameRel, m_ipdObject);
                        }
                        catch (Exception e)
                        {
                            // A failure whose message ends with this code is dropped without any
                            // log; any other failure is logged as critical and not rethrown.
                            if (!e.Message.EndsWith("0x8004085E"))
                            {
                                String logMsg = "Exception '" + e.Message +
                                    "' occured during execution of AddChild(\"" + classNameRel + "\", [CO] " + ENOVIAId +
                                    ") on calc model '" + cm.ExternalId + "'.";
                                COLogger.Instance.CriticalError(logMsg);
                            }
                        }
                    }
                    else
                    {
                        // Unknown already returned above, so this branch is reached only for
                        // values outside the enum.
                        String logMsg = "Unknown status/relation type '" + Status + "' for change order '" + ENOVIAId + "'.";
                        COLogger.Instance.CriticalError(logMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the part instance as a child of this order under the relation for op; does nothing
        /// without a database object on either side.
        /// </summary>
        public void link(EPPartInstanceProxy pi, EPPartInstanceLink.OperationType op)
        {
            if (m_ipdObject == null)
                return;

            if (pi != null)
            {
                IEP_BaseDataObject piObj = pi.getObject();
                if (piObj != null)
                {
                    String classNameRel = EPPartInstanceLink.getOperationRelation(op);
                    if (classNameRel != "")
                    {
                        try
                        {
                            m_ipdObject.AddChild(classNameRel, piObj);
                            COLogger.Instance.Trace("Change order '" + Name + "' linked '" + EPPartInstanceLink.getOperation(op) + "' to part instance '" + pi.InstanceId + "'.", "links");
                        }
                        catch (Exception e)
                        {
                            // Failures with the same message code are logged as a trace rather
                            // than a critical error.
                            if (!e.Message.EndsWith("0x8004085E"))
                            {
                                String logMsg = "Exception '" + e.Message +
                                    "' occured during execution of AddChild(\"" + classNameRel + "\", [PI] " + pi.InstanceId +
                                    ") on change order '" + ENOVIAId + "'.";
                                COLogger.Instance.CriticalError(logMsg);
                            }
                            else
                            {
                                COLogger.Instance.Trace("Change order '" + Name + "' already linked '" + EPPartInstanceLink.getOperation(op) + "' to part instance '" + pi.InstanceId + "'.", "links");
                            }
                        }
                    }
                    else
                    {
                        String logMsg = "Unknown operation/relation type '" + op + "' for part instance '" + pi.InstanceId + "' on change order '" + ENOVIAId + "'.";
                        COLogger.Instance.CriticalError(logMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Makes co a child of this order, using the relation name that loadChildChangeOrders reads
        /// under.
        /// </summary>
        public void link(EPChangeOrder co)
        {
            if (m_ipdObject == null)
                return;

            if (co != null)
            {
                IEP_BaseDataObject coObj = co.getObject();
                if (coObj != null)
                {
                    String _relationType = "";
                    if (IsCOCreationByOldWay())
                    {
                        _relationType = RelationType;
                    }
                    else
                    {
                        _relationType = NewRelationType;
                    }

                    try
                    {
                        m_ipdObject.AddChild(_relationType, coObj);
                        COLogger.Instance.Trace("Change order '" + co.Name + "' linked to parent change order '" + ExternalId + "'.", "links");
                    }
                    catch (Exception e)
                    {
                        if (!e.Message.EndsWith("0x8004085E"))
                        {
                            String logMsg = "Exception '" + e.Message +
                                "' occured during execution of AddChild(\""
                                + _relationType + "\", [CO] " + co.ExternalId +
                                ") on change order '"
                                + ExternalId + "'.";
                            COLogger.Instance.CriticalError(logMsg);
                        }
                        else
                        {
                            COLogger.Instance.Trace("Change order '" + co.Name + "' already linked to parent change order '" + ExternalId + "'.", "links");
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Maps a status to the relation name used under the calc model; for example
        /// NonIncorporated gives "sb_notincorporated", spelled differently from the status text.
        /// </summary>
        public static String getStatusRelation(StatusType status)
        {
            switch (status)
            {
                case StatusType.Available:
                    return "sb_available";

                case StatusType.Incorporated:
                    return "sb_incorporated";

                case StatusType.InWork:
                    return "sb_inwork";

                case StatusType.NonIncorporated:
                    return "sb_notincorporated";

                case StatusType.Obsolete:
                    return "sb_obsolete";

                case StatusType.Removed:
                    return "sb_removed";

                default:
                case StatusType.Unknown:
                    return "";
            }
        }

        /// <summary>
        /// Logs the order, its status and each linked child order and part instance, optionally
        /// under a header line.
        /// </summary>
        public void dump(bool header)
        {
            String dumpString;

            if (header)
            {
                dumpString = "---- ChangeOrder (" + ENOVIAId + ") ----";
                COLogger.Instance.Log(dumpString);
            }
            dumpString = Uuid + " ";
            dumpString += Name;
            COLogger.Instance.Log(dumpString);

            if (Status != StatusType.Unknown)
            {
                dumpString = "    status=";
                dumpString += getStatus(Status);
                COLogger.Instance.Log(dumpString);
            }

            // Uses the shared cursor, so it goes on from wherever an unfinished pass left it; the
            // reset after the loop leaves the cursor ready for the next full pass.
            while (hasMoreChildChangeOrders())
            {
                EPChangeOrderLink ccol = getNextChildChangeOrder();
                dumpString = "    -> [CO] ";
                dumpString += ccol.Uuid;
                EPChangeOrder ccLink = ccol.getChangeOrder();
                if (ccLink != null)
                {
                    dumpString += "  ";
                    dumpString += ccLink.Name;
                }
                COLogger.Instance.Log(dumpString);
            }
            resetChildChangeOrders();

            while (hasMorePartInstances())
            {
                EPPartInstanceLink pil = getNextPartInstance();
                dumpString = "    -> [";
                // The label comes from the link's own operation, e.g. an Add link prints its
                // operation name in brackets.
                dumpString += EPPartInstanceLink.getOperation(pil.getOperation()) + "] ";
                dumpString += pil.Uuid;
                EPPartInstanceProxy piLink = pil.getPartInstance();
                if (piLink != null)
                {
                    dumpString += "  ";
                    dumpString += piLink.Name;
                }
                COLogger.Instance.Log(dumpString);
            }
            resetPartInstances();
        }

        /// <summary>
        /// Empty keys or values are skipped. A duplicate key makes Dictionary.Add throw
        /// ArgumentException, and a null key passes the check and throws ArgumentNullException.
        /// </summary>
        public void addMappedAttr(String key, String value)
        {
            if (key != "" && value != "")
                mapAttr.Add(key, value);
        }
    }
}
