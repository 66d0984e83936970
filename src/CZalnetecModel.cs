/*
 * Chooses the crawler class from the model name stored in the settings. The name is compared after
 * ToUpper, so case does not matter. An unknown name returns null, which the caller has to handle.
 */
using System;
using RestoreLib.Xml;
using RestoreLib.Crawler;

namespace RestoreLib
{
    /// <summary>
    /// Zalnetec テンプレートモデル管理クラス
    /// </summary>
    public class CZalnetecModel
    {
        internal static CCrawlerBase GetCrawler(CXmlZalnetec zalnetecinfo)
        {
            // InternalInfo and ModelName must not be null here, or ToUpper throws.
            if (zalnetecinfo.InternalInfo.ModelName.ToUpper().Equals("ZALNETEC"))
            {
                return new CCrawlerHDLGT();
            }
            else if (zalnetecinfo.InternalInfo.ModelName.ToUpper().Equals("LX-WS TYPE HO"))
            {
                return new CCrawlerTSX();
            }
            else
            {
                return null;
            }
        }
    }
}
