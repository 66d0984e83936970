/*
 * Serializes as a client element with no fields of its own. Clone returns a new empty instance.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// TimeMachineのクライアントを管理します。
    /// </summary>
    [XmlRoot("client")]
    public class CXmlNetClient
    {
        public CXmlNetClient()
        {
        }

        public CXmlNetClient Clone()
        {
            CXmlNetClient copy = null;
            try
            {
                copy = new CXmlNetClient();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
