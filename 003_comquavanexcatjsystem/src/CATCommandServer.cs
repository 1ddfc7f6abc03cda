/*
 * Sends numbered command requests to the queue named after the server plus queueSuffix, then waits
 * for the reply on a queue named after the server, a dot and the request id. Ids come from a
 * counter shared by all execute calls on the instance.
 */
namespace com.quavanex.catjsystem {

    using System;

    using com.quavanex.catjsystem.catjsymsg;

    public class CATCommandServer {
        public const System.String queueSuffix = ".Commands";

        private CATMessageQueue _commands;
        private System.String _name;
        /// <summary>
        /// Starts at 1 and is read and incremented under lock, so concurrent execute calls get
        /// distinct ids.
        /// </summary>
        private int _id;

        public CATCommandServer(System.String iName) {
            _id = 1;
            _name = iName;
            _commands = CATMessageQueue.getQueue(_name + queueSuffix);
        }

        public CATCommandServer(System.String iName, CATMessageQueue iQueue) {
            _id = 1;
            _name = iName;
            // The given queue must carry the name execute sends to, or requests would go to a
            // different queue.
            if (!iQueue.getName().Equals(_name + queueSuffix)) throw new java.lang.IllegalArgumentException("CATMessageQueue should be named " + _name + queueSuffix + " instead of " + iQueue.getName());
            _commands = iQueue;
            CATMessageQueue.registerQueue(_commands);
        }

        public virtual System.SByte[][] execute(System.String iCommand, System.SByte[][] iArgs, System.Object iAffinity, int iTimeOut) {
            System.String id = null;
            lock (this) {
                id = _id.ToString();
                _id++;
            }

            CATCommandRequest request = new CATCommandRequest(id, iCommand, _name, iAffinity, iArgs);
            _commands.sendMessage(request);
            CATMessageQueue message = CATMessageQueue.getQueue(_name + "." + id);
            // iTimeOut is given in seconds and converted to milliseconds. The reply queue is
            // closed either way, and a null response gives a null result.
            CATCommandRespons respons = (CATCommandRespons) message.waitMessage(iTimeOut * 1000);
            message.close();
            if (respons == null) return null;
            return respons._bytes;
        }
    }
}
