/*
 * Holds the frame size as a size element. Being a uint value type, it is always written, and it
 * reads as 0 when the element is missing from the input.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定のフレームを管理します。
    /// </summary>
    [XmlRoot("frame")]
    public class CXmlNetTcpipFrame
    {
        /// <summary>
        /// フレームサイズ(MTU)。
        /// </summary>
        [XmlElement("size")]
        public uint FrameSize;

        public CXmlNetTcpipFrame()
        {
        }

        /// <summary>
        /// Clone copies the single value field, so the copy is fully independent.
        /// </summary>
        public CXmlNetTcpipFrame Clone()
        {
            CXmlNetTcpipFrame copy = null;
            try
            {
                copy = new CXmlNetTcpipFrame();
                copy.FrameSize = this.FrameSize;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
