/*
 * Holds the groups allowed on a share as name elements. It uses the same root name, grouplist, as
 * CXmlGroupList but a different element type.
 */
using System;
using System.Collections.Generic;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Groups who can access to share root directory via Windows file sharing.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("grouplist")]
    public class CXmlShareGroupList
    {
        [System.Xml.Serialization.XmlElement("group", IsNullable = true)]
        public List<CXmlNameElement> GroupList = new List<CXmlNameElement>();
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlShareGroupList Clone()
		{
			CXmlShareGroupList ret = null;
			
			try {
				ret = new CXmlShareGroupList();
				
				ret.GroupList.Clear();
				
				// Each name is cloned in order. If one Clone throws, the copy keeps only the names
				// before it.
				foreach(CXmlNameElement one in this.GroupList) {
					ret.GroupList.Add(one.Clone());
				}
			} catch (Exception ex) {
			}
			return ret;
		}
    }
}
