/*
 * Holds a list of clients serialized as repeated <client> elements. Clone makes a new list and
 * fills it with a copy of each client.
 */
using System;
using System.Collections.Generic;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Client list.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("clientlist")]
    public class CXmlNetClientList
    {
        /// <summary>
        /// With IsNullable set, a null entry is written as an element marked xsi:nil instead of
        /// being skipped.
        /// </summary>
        [System.Xml.Serialization.XmlElement("client", IsNullable = true)]
        public List<CXmlNetClient> ClientData = new List<CXmlNetClient>();

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlNetClientList Clone()
        {
            CXmlNetClientList ret = null;

            try
            {
                ret = new CXmlNetClientList();

                ret.ClientData.Clear();

                // Each entry is cloned in order. A null entry throws, and the copy is returned
                // holding the clients before it.
                foreach (CXmlNetClient one in this.ClientData)
                {
                    ret.ClientData.Add(one.Clone());
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
    }
}
