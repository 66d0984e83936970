/*
 * Holds the serializable USB volume node, which carries no settings of its own. Clone therefore
 * just returns a new empty instance, because there is no field to copy.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// USBディスクのボリューム設定を管理します。
    /// </summary>
    [XmlRoot("usb")]
    public class CXmlVolUSB
    {
        public CXmlVolUSB()
        {
        }

        public CXmlVolUSB Clone()
        {
            CXmlVolUSB copy = null;
            try
            {
                copy = new CXmlVolUSB();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
