using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Forms.MultiConfig.Misc;
using DVProjectAssistant.Forms.MultiConfig.Model;
using DVProjectAssistant.Misc;
using Xunit;

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The definition files the input-file dialogs write, and the identity names they take.
    /// </summary>
    public class MultiConfigTests
    {
        [Fact]
        public void AMecuFileHoldsTheMasterAndTheMergingExtractsInOrder()
        {
            StubSystem.NewProject("Multi");
            string file = Path.Combine(StubSystem.NewFolder(), "Multi.mecu");
            MECU_FileCreator.FilesToMecu(new[] { "b.arxml", "c.arxml" }, "a.arxml", file);

            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Assert.Equal(new[] { "a.arxml", "b.arxml", "c.arxml" },
                doc.SelectSingleNode("/DVMultiECUConfiguration/SourceECUExtracts").ChildNodes.Cast<XmlNode>().Select(n => n.InnerText));
            Assert.Equal("Multi", doc.SelectSingleNode("/DVMultiECUConfiguration/ECUName").InnerText);
        }

        [Fact]
        public void AnImcFileHoldsBothIdentitiesWithTheirClusters()
        {
            Model.Instance.Reset();
            InputFile input = new InputFile("system.arxml");
            Identity one = new Identity("One");
            one.Clusters.Add(new Cluster("CAN1", input));
            Identity two = new Identity("Two");
            two.Clusters.Add(new Cluster("CAN2", input));
            two.Clusters.Add(new Cluster("LIN1", input));
            string file = Path.Combine(StubSystem.NewFolder(), "Multi.imc");

            MultiConfigDefFile.CreateDefFile(new Dictionary<Identity, string> { { one, "one.arxml" }, { two, "two.arxml" } }, file);

            string text = File.ReadAllText(file);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            Assert.Equal(new[] { "One", "Two" }, doc.SelectNodes("/IdentityConfig/Identities/Identity").Cast<XmlElement>().Select(e => e.GetAttribute("name")));
            Assert.Contains("following clusters: CAN1 ", text);
            Assert.Contains("following clusters: CAN2 LIN1 ", text);
        }

        [Fact]
        public void ASecondIdentityOfAKnownNameIsRefused()
        {
            using (FrmMultiConfigDefID dialog = new FrmMultiConfigDefID(new[] { "Files", "Variant1" }))
            {
                dialog.ID = "variant1";
                Assert.False(dialog.CheckID());
                dialog.ID = "Variant2";
                Assert.True(dialog.CheckID());
            }
        }
    }
}
