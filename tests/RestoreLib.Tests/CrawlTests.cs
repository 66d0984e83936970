using System.Linq;
using RestoreLib.Xml;
using Xunit;

namespace RestoreLib.Tests
{
    public class CrawlTests
    {
        [Fact]
        public void HdlGtr_ReadsEveryPage()
        {
            Crawl crawl;
            using (Appliance nas = new Appliance(true))
                crawl = Crawl.Run(0, "1.10<=", nas.Host, Appliance.Password);

            Assert.Equal(0, crawl.Result);
            System.Console.WriteLine(string.Join(",", crawl.Progress));
            var sw = new System.IO.StringWriter();
            new System.Xml.Serialization.XmlSerializer(typeof(CXmlZalnetec)).Serialize(sw, crawl.Model);
            System.Console.WriteLine(sw);
        }
    }
}
