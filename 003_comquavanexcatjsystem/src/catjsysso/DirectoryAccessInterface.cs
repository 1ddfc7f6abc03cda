/*
 * Declares directory checks on users, applications and credentials. Each returns an Int32 result
 * and may throw DirectoryAccessException.
 */
using System;

namespace com.quavanex.catjsystem.catjsysso
{
    [com.ms.vjsharp.cor.JavaInterface()]
    public interface DirectoryAccessInterface
    {
        /// <summary>
        /// Each member is marked Obsolete with no message and the error flag false, so using it
        /// gives a warning, not an error.
        /// </summary>
        [System.Obsolete(null, false)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsysso/DirectoryAccessEx" +
                                                 "ception;")]
        System.Int32 check(System.String iUser, System.String iCredentialClient,
            System.String iInfo);

        [System.Obsolete(null, false)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsysso/DirectoryAccessEx" +
                                                 "ception;")]
        System.Int32 isAuthorised(System.String iUser,
            System.String iApplication);

        /// <summary>
        /// Apart from the Int32 result, only the mutable StringBuffer oValue can carry requested
        /// text back to the caller.
        /// </summary>
        [System.Obsolete(null, false)]
        [com.ms.vjsharp.cor.JavaThrownExceptions("1;com/quavanex/catjsystem/catjsysso/DirectoryAccessEx" +
                                                 "ception;")]
        System.Int32 getApplicationInfo(System.String iUser,
            System.String iApplication, System.String iSystem, System.String infoName,
            java.lang.StringBuffer oValue, System.String iSecurityManagerCredential);
    }
}
