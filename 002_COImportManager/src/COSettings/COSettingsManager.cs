/*
 * Holds the change-order import settings as one process-wide object, filled from the current
 * user's registry when Instance is first read. The private constructor reads credentials, a
 * creation-mode flag, an optional configuration file path and, when performance mode is on, two
 * comma-separated ignore lists. Registry changes made after that are not seen. The preload,
 * commit, server-call and Setting flags start from field defaults and can be changed at runtime,
 * while most registry-derived properties have setters that discard the value. Each Get method
 * returns the same value as its matching property.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace COSettings
{
    public sealed class COSettingsManager
    {


        #region Singleton
        public static COSettingsManager Instance
        {
            // Reading this the first time starts the initialization of the nested class, which
            // builds the single instance.
            get { return COSettingsManager.SettingsManagerInstance.m_instance; }
        }

        private class SettingsManagerInstance
        {
            /// <summary>
            /// The explicit static constructor stops the runtime from initializing the nested type
            /// early, so the registry is read on first use of Instance. The runtime runs a type's
            /// initialization once, even across threads.
            /// </summary>
            static SettingsManagerInstance() { }
            internal static readonly COSettingsManager m_instance =
              new COSettingsManager();
        }
        #endregion


        /// <summary>
        /// This and the next three flags keep their defaults unless a caller changes them through
        /// their properties.
        /// </summary>
        private bool m_preloadCOs = true;

        private bool m_preloadPIs = true;

        private bool m_setting;

        private bool m_commit = true;

        private bool m_callServerMethods = true;

        private string m_userName = "";
        private string m_password = "";


        private bool m_CreateCOInOldMode = false;

        private bool m_useConfig = false;
        private string coCfgFile = "";
        private bool m_ImproveCOPerfo = false;
        private string[] m_COIgnoreList = null;
        private string[] m_COLinkIgnoreList = null;
        private string m_KeyCOLinkIgnore = "";
        private string m_KeyIgnoreCOUpdate = "";

        private COSettingsManager()
        {
            string RegPath = "HKEY_CURRENT_USER\\Software\\DELMIA\\ergoplan\\PPRLoader\\";
            string local1 = RegPath;
            string local2 = RegPath;
            // Registry.GetValue with a full key path returns the supplied default "" when the
            // named value is absent.
            m_userName = (string)Registry.GetValue(local1, "username", "");
            m_password = (string)Registry.GetValue(local2, "password", "");


            String RegPathCreateCOUnderAFOld = "HKEY_CURRENT_USER\\SOFTWARE\\DELMIA\\ergoplan\\PPRLoader\\";
            // If the key itself is missing, GetValue yields null and Convert.ToString turns that
            // into "", so old mode stays off.
            String MyUserKeyOld = Convert.ToString(Registry.GetValue(
                RegPathCreateCOUnderAFOld,
                "CreateCOUnderActionsFolder",
                ""));
            // Only the exact lowercase strings "1", "true" or "yes" turn old mode on. "True" or
            // "YES" leave it false. A DWORD value is converted to its text, so 1 reads as "1".
            if (MyUserKeyOld == "1" ||
                MyUserKeyOld == "true" ||
                MyUserKeyOld == "yes")
                this.m_CreateCOInOldMode = true;

            RegistryKey userRoot = Registry.CurrentUser;
            // Registry key names are not case sensitive, so this is the same key as RegPath.
            // OpenSubKey opens it read-only and returns null when it does not exist.
            RegistryKey rkCommHandler = userRoot.OpenSubKey(
                "Software\\DELMIA\\ergoplan\\pprloader");
            if (rkCommHandler != null)
            {
                System.Object returnVal =
                    rkCommHandler.GetValue("cocfgfile");

                // Any cocfgfile value, even an empty string, turns useConfig on.
                if (returnVal != null)
                {
                    coCfgFile = returnVal.ToString();
                    useConfig = true;
                }
            }

            String improvePerfoRead = Convert.ToString(Registry.GetValue(
                RegPath,
                "improvecoperfo",
                ""));
            // This uses the same match as old mode: only the lowercase "1", "true" or "yes" turn
            // performance mode on.
            if (improvePerfoRead == "1" ||
                improvePerfoRead == "true" ||
                improvePerfoRead == "yes")
                this.m_ImproveCOPerfo = true;

            // The ignore lists load only in this mode. Otherwise both list properties return null
            // and both raw strings stay "".
            if (this.m_ImproveCOPerfo)
            {
                // Load values for CO filtering
                this.m_KeyIgnoreCOUpdate = (String)Registry.GetValue(
                RegPath,
                "ignorecoupdate",
                "");
                int keyLength = -1;
                keyLength = m_KeyIgnoreCOUpdate.Length;
                if (keyLength > 0)
                {
                    bool test = false;
                    test = m_KeyIgnoreCOUpdate.Contains(",");
                    // Split keeps empty entries and spaces, so "A, B,," gives "A", " B", "" and
                    // "".
                    if (test)
                    {
                        m_COIgnoreList = m_KeyIgnoreCOUpdate.Split(',');
                    }
                    else
                    {
                        // A value with no commas becomes a one-element array, the same result
                        // Split would give.
                        m_COIgnoreList = new string[1];
                        m_COIgnoreList.SetValue(m_KeyIgnoreCOUpdate, 0);
                    }
                }

                // Load values for CO Link filtering
                this.m_KeyCOLinkIgnore = (String)Registry.GetValue(
                RegPath,
                "ignorecopartlinks",
                "");
                keyLength = -1;
                keyLength = m_KeyCOLinkIgnore.Length;
                if (keyLength > 0)
                {
                    bool test = false;
                    test = m_KeyCOLinkIgnore.Contains(",");
                    if (test)
                    {
                        // Link statuses are split by the same rules as the change-order statuses
                        // above.
                        m_COLinkIgnoreList = m_KeyCOLinkIgnore.Split(',');
                    }
                    else
                    {
                        m_COLinkIgnoreList = new string[1];
                        m_COLinkIgnoreList.SetValue(m_KeyCOLinkIgnore, 0);
                    }
                }
            }
        }


        #region Getter Setter Implementatation


        public bool Setting
        {
            set { m_setting = value; }
            get { return m_setting; }
        }

        public bool PreloadChangeOrders
        {
            set { m_preloadCOs = value; }
            get { return m_preloadCOs; }
        }

        public bool PreloadPartInstances
        {
            set { m_preloadPIs = value; }
            get { return m_preloadPIs; }
        }

        public bool CallServerMethods
        {
            set { m_callServerMethods = value; }
            get { return m_callServerMethods; }
        }

        public bool Commit
        {
            set { m_commit = value; }
            get { return m_commit; }
        }

        public string UserName
        {
            get { return this.m_userName; }
            // Assignments are discarded, so the value only ever comes from the registry read in
            // the constructor.
            set { }
        }

        public string Password
        {
            get { return this.m_password; }
            set { }
        }

        public bool CreationOfCOMode
        {
            get { return this.m_CreateCOInOldMode; }
            set { }
        }

        /// <summary>
        /// The constructor also sets this when a cocfgfile value exists, so a caller can override
        /// it afterwards.
        /// </summary>
        public bool useConfig
        {
            set { m_useConfig = value; }
            get { return m_useConfig; }
        }

        /// <summary>
        /// Returns "" when no cocfgfile value was found.
        /// </summary>
        public String GetCOFileName()
        {
            return this.coCfgFile;
        }

        public bool ImproveCOPerfo
        {
            get { return this.m_ImproveCOPerfo; }
            set { }
        }

        /// <summary>
        /// Returns null when ImproveCOPerfo is off or ignorecoupdate is empty. Otherwise each call
        /// returns the same array, so changes to its elements persist.
        /// </summary>
        public string[] StatusValuesToIgnoreCO
        {
            get { return this.m_COIgnoreList; }
            set { }
        }

        /// <summary>
        /// Returns null when ImproveCOPerfo is off or ignorecopartlinks is empty.
        /// </summary>
        public string[] StatusValuesToIgnoreCOLink
        {
            get { return this.m_COLinkIgnoreList; }
            set { }
        }

        public string StrToIgnoreCO
        {
            get { return this.m_KeyIgnoreCOUpdate; }
            set { }
        }

        public string StrToIgnoreCOLink
        {
            get { return this.m_KeyCOLinkIgnore; }
            set { }
        }





        /**
*             Retrieve the UserName used during Change Order Creation
*         */
		public String GetUserName() {
			return UserName;
		}


        /**
*          Retrieve the Password used during Change Order Creation
*         */
        public String GetPassword()
        {
            return Password;
        }


        /**
*           Retrieve the Mode: Yes if we use the Actions Folder
*                   No if we use the Default ones we found
*                   in the NewObject in ChangeOrders doesn't work.
*         */
		public bool GetCOCreationMode() {
			// Returns true only when CreateCOUnderActionsFolder held one of the accepted lowercase
			// strings at construction.
			return CreationOfCOMode;
		}

        /**
    *           Retrieve the Value of ImproveCOPerfo
    */
        public bool GetImproveCOPerfo()
        {
            return ImproveCOPerfo;
        }

        /**
*           Retrieve the Value of str to ignore
*/
        public String GetStrToIgnoreCO()
        {
            // This is the raw comma-separated text before splitting, and "" when performance mode
            // is off.
            return StrToIgnoreCO;
        }

        /**
*           Retrieve the Value of link to ignore
*/
        public String GetStrToIgnoreCOLink()
        {
            return StrToIgnoreCOLink;
        }

        /**
    *           Retrieve the List of values to ignore
    */
        public String[] GetStatusValuesToIgnoreCO()
        {
            // Returns the same array as StatusValuesToIgnoreCO, so callers must handle null.
            return StatusValuesToIgnoreCO;
        }

        /**
*           Retrieve the List of values to ignore in link
*/
        public String[] GetStatusValuesToIgnoreCOLink()
        {
            // Returns the same array as StatusValuesToIgnoreCOLink, so callers must handle null.
            return StatusValuesToIgnoreCOLink;
        }


        #endregion
    }
}
