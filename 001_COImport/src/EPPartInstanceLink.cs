/*
 * Describes one link from a change order to a part instance: the instance's id, the operation that
 * links it, and whether the link is new, existing or removed, plus the resolved proxy once it is
 * set. The static helpers map an operation to the name the export uses, and to the change order's
 * relation, which is that name in lower case.
 */
using System;

namespace COImport
{
    /// <summary>
    /// A change order's link to a part instance under one operation (add, cut, extend or
    /// remove). Each operation is a relation of its own on the change order.
    /// </summary>
    public class EPPartInstanceLink
    {
        /// <summary>
        /// Unknown is -1, so Add, Cut, Extend and Remove take the values 0 to 3.
        /// </summary>
        public enum OperationType
        {
            Unknown = -1,
            Add,
            Cut,
            Extend,
            Remove
        };

        public enum UpdateStateType
        {
            Unknown = -1,
            New,
            Existing,
            Removed
        };

        private String m_id = "";
        private String m_uuid = "";
        private String m_linkUuid = "";
        private String m_objectId = "";
        private OperationType m_operation = OperationType.Unknown;
        private UpdateStateType m_updateState = UpdateStateType.Unknown;
        private EPPartInstanceProxy m_partInstance;

        /// <summary>
        /// Id and Uuid both start as the given id, while Operation and UpdateState stay Unknown
        /// until they are set.
        /// </summary>
        public EPPartInstanceLink(String id)
        {
            Id = id;
            Uuid = id;
        }

        /// <summary>
        /// A link built with an operation counts as New.
        /// </summary>
        public EPPartInstanceLink(String id, OperationType op)
            : this(id)
        {
            Operation = op;
            UpdateState = UpdateStateType.New;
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

        public String LinkUuid
        {
            get { return m_linkUuid; }
            set { m_linkUuid = value; }
        }

        public String ObjectId
        {
            get { return m_objectId; }
            set { m_objectId = value; }
        }

        public OperationType Operation
        {
            get { return m_operation; }
            set { m_operation = value; }
        }

        public UpdateStateType UpdateState
        {
            get { return m_updateState; }
            set { m_updateState = value; }
        }

        /// <summary>
        /// Returns the same value as the Operation getter; the static getOperation overload instead
        /// takes an OperationType and returns its export name.
        /// </summary>
        public OperationType getOperation()
        {
            return m_operation;
        }

        public EPPartInstanceProxy getPartInstance()
        {
            return m_partInstance;
        }

        public void setPartInstance(EPPartInstanceProxy pi)
        {
            m_partInstance = pi;
        }

        /// <summary>
        /// The operation as the export names it.
        /// </summary>
        public static String getOperation(OperationType op)
        {
            switch (op)
            {
                case OperationType.Add:
                    return "AddII";
                case OperationType.Cut:
                    return "CutII";
                case OperationType.Extend:
                    return "ExtII";
                case OperationType.Remove:
                    return "RemoveII";
                // Any value outside the four operations, Unknown included, gives an empty string.
                default:
                    return "";
            }
        }

        /// <summary>
        /// The change order's relation for the operation; "" for Unknown.
        /// </summary>
        public static String getOperationRelation(OperationType op)
        {
            // For example, Extend maps to "ExtII" and so to the relation "extii".
            return getOperation(op).ToLower();
        }
    }
}
