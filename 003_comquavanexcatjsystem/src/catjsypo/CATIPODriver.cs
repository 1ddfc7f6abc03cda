/*
 * Declares user lookup by login or ID, plus Enumeration results for all users, all groups, or one
 * login's groups.
 */
using System;
namespace com.quavanex.catjsystem.catjsypo
{

	[com.ms.vjsharp.cor.JavaInterface]
	public interface CATIPODriver
	{
		CATIUser getUserFromLogin(System.String iLogin);
		CATIUser getUserFromID(System.String iID);
		java.util.Enumeration getUsers();
		java.util.Enumeration getGroups();
		java.util.Enumeration getGroupsFromLogin(System.String iLogin);
	}
}
