/*
 * Holds a list of groups serialized as repeated <group> elements. Clone copies each group through
 * its own Clone into a new list.
 */
using System;
using System.Collections.Generic;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Group list.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("grouplist")]
    public class CXmlGroupList
    {
        [System.Xml.Serialization.XmlElement("group")]
        public List<CXmlGroup> GroupList = new List<CXmlGroup>();
		
		/// <summary>
		/// Clone
		/// </summary>
        /// <returns></returns>
		public CXmlGroupList Clone()
		{
			CXmlGroupList ret = null;
			
			try {
				ret = new CXmlGroupList();
				
				// The new instance's list starts empty, so after the loop the copy holds exactly
				// this list's groups, in order.
				ret.GroupList.Clear();
				
				foreach(CXmlGroup one in this.GroupList) {
					// If an element's Clone throws, the copy is returned with only the groups
					// added so far.
					ret.GroupList.Add(one.Clone());
				}
			} catch (Exception ex) {
			}
			return ret;
		}
    }
}
