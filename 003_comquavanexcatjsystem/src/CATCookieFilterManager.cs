/*
 * Keeps registered cookie filters on a stack. Only the most recently registered one is returned by
 * getCookieFilterExit, which CATClientCookies calls on every cookie it receives or sends.
 */
namespace com.quavanex.catjsystem {
    using System.Collections;

    public class CATCookieFilterManager {
        /// <summary>
        /// Created on the first register and null until then.
        /// </summary>
        private static java.util.Stack _exits;

        public static void register(CATICookieFilter iCookieFilterExit) {
            if (_exits == null) _exits = new java.util.Stack();

            // Registering a filter again moves it to the top instead of adding a second copy.
            int exitIndex = _exits.indexOf(iCookieFilterExit);
            if (exitIndex != -1) _exits.removeElementAt(exitIndex);
            _exits.push(iCookieFilterExit);
        }

        public static void unregister(CATICookieFilter iCookieFilterExit) {
            if (_exits == null) return;
            int exitIndex = _exits.indexOf(iCookieFilterExit);
            if (exitIndex != -1) _exits.removeElementAt(exitIndex);
        }

        public static CATICookieFilter getCookieFilterExit() {
            // Returns null when no filter is registered, so cookies pass through unfiltered.
            if (_exits == null || _exits.isEmpty()) return null;
            return (CATICookieFilter) _exits.peek();
        }

        public CATCookieFilterManager() {
        }
    }
}
