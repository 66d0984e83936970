/*
 * Pairs the user list and group list allowed on a share, and Clone copies each through its own
 * Clone.
 */
using System;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Who can access to share root directory via Windows file sharing.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("members")]
    public class CXmlShareMembers
    {
        [System.Xml.Serialization.XmlElement("userlist")]
        public CXmlShareUserList UserList = new CXmlShareUserList();
        [System.Xml.Serialization.XmlElement("grouplist")]
        public CXmlShareGroupList GroupList = new CXmlShareGroupList();
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlShareMembers Clone()
		{
			CXmlShareMembers ret = null;
			
			try {
				ret = new CXmlShareMembers();
				
				// Both lists are replaced by clones, so the copy shares no list with this
				// instance. If either Clone throws, the new instance's empty defaults are kept.
				ret.UserList = this.UserList.Clone();
				ret.GroupList = this.GroupList.Clone();
			} catch (Exception ex) {
			}
			return ret;
		}
    }
    
}
