/*
 * Checks the files that describe multi-ECU inputs and the dialogs that make them. MECU_FileCreator
 * writes a .mecu list of extracts, MultiConfigDefFile writes an .imc identity file, and the
 * definition dialogs are driven through ProcedureTests.Show as a user would click them. The long
 * test runs from the input-files panel of the settings window, through the definition and progress
 * windows, to Apply. It then opens the created project for update and reads the .imc that project
 * names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Forms.MultiConfig;
using DVProjectAssistant.Forms.MultiConfig.Misc;
using DVProjectAssistant.Forms.MultiConfig.Model;
using DVProjectAssistant.Misc;
using DVProjectAssistant.SettingsPanels;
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
            // NewProject names the project Multi, which the .mecu takes as its ECU name.
            StubSystem.NewProject("Multi");
            string file = Path.Combine(StubSystem.NewFolder(), "Multi.mecu");
            // The master is the second argument but is written first, ahead of the merging
            // extracts in their given order: a, then b, then c.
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
            // Model is a shared singleton; resetting it keeps out identities left by other tests.
            Model.Instance.Reset();
            InputFile input = new InputFile("system.arxml");
            Identity one = new Identity("One");
            one.Clusters.Add(new Cluster("CAN1", input));
            Identity two = new Identity("Two");
            two.Clusters.Add(new Cluster("CAN2", input));
            two.Clusters.Add(new Cluster("LIN1", input));
            string file = Path.Combine(StubSystem.NewFolder(), "Multi.imc");

            // Each identity is paired with the file name of its own extract.
            MultiConfigDefFile.CreateDefFile(new Dictionary<Identity, string> { { one, "one.arxml" }, { two, "two.arxml" } }, file);

            string text = File.ReadAllText(file);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            Assert.Equal(new[] { "One", "Two" }, doc.SelectNodes("/IdentityConfig/Identities/Identity").Cast<XmlElement>().Select(e => e.GetAttribute("name")));
            // Each cluster name is followed by a space, so two clusters read "CAN2 LIN1 ".
            Assert.Contains("following clusters: CAN1 ", text);
            Assert.Contains("following clusters: CAN2 LIN1 ", text);
        }

        /// <summary>
        /// Whether a button lies wholly within the window's client area. Its client rectangle is
        /// turned into screen and then form-client coordinates and tested with Contains, so a
        /// control cut off by a window that is too small fails.
        /// </summary>
        private static bool Inside(Form form, string button)
        {
            Control control = form.Controls.Find(button, true).Single();
            return form.ClientRectangle.Contains(form.RectangleToClient(control.RectangleToScreen(control.ClientRectangle)));
        }

        [Fact]
        public void IdentitiesAddedInTheDefinitionWindowOpenedAgainAreWrittenWithAnAutosar3SipAndApplyCreatesTheProject()
        {
            string folder = StubSystem.NewFolder();
            string system = Path.Combine(folder, "Gateway.arxml");
            // One ECU instance and two CAN clusters; the clusters give the two grid rows that the
            // identities are ticked in.
            File.WriteAllText(system, "<AUTOSAR xmlns=\"http://autosar.org/schema/r4.0\"><ECU-INSTANCE><SHORT-NAME>Gateway</SHORT-NAME></ECU-INSTANCE><CAN-CLUSTER><SHORT-NAME>CAN_Body</SHORT-NAME></CAN-CLUSTER>" +
                "<CAN-CLUSTER><SHORT-NAME>CAN_Chassis</SHORT-NAME></CAN-CLUSTER></AUTOSAR>");
            string[] identities = { "Variant1", "Variant2", "Removed" };
            bool inside = false;
            // Steps run in list order through ProcedureTests.Show. A step that returns false
            // because its window is not open yet is tried again.
            List<Func<bool>> steps = new List<Func<bool>>();
            foreach (string name in identities)
            {
                // Each foreach pass has its own name variable, so each closure keeps its own
                // identity. inside is overwritten at every opening, so only the last opening of
                // the creator is asserted.
                steps.Add(() =>
                {
                    FrmMultiConfigDefCreator creator = ProcedureTests.Open<FrmMultiConfigDefCreator>();
                    if (creator == null)
                        return false;
                    inside = Inside(creator, "btnAddID") && Inside(creator, "btnRemID");
                    ProcedureTests.Click(creator, "btnAddID");
                    return true;
                });
                steps.Add(() =>
                {
                    FrmMultiConfigDefID id = ProcedureTests.Open<FrmMultiConfigDefID>();
                    if (id == null)
                        return false;
                    id.ID = name;
                    ProcedureTests.Click(id, "btnOK");
                    return true;
                });
            }
            Project.ResetProject();
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                form.OpMode = OperationMode.Create;
                // Create mode on the built-in defaults; each panel is then filled as a user would
                // fill it.
                form.LoadProjectXml(Properties.Resources.Defaults, true);
                form.SettingsPanels.OfType<UcSetPrjFolder>().Single().Path = Path.Combine(folder, "Multi");
                UcSetSIP sip = form.SettingsPanels.OfType<UcSetSIP>().Single();
                // An AUTOSAR 3 SIP, so the generation has to convert the AUTOSAR 4 system
                // description.
                sip.Path = StubSystem.Asr3Sip();
                sip.Controller = "Tricore";
                sip.Compiler = "Tasking";
                sip.Derivative = "TC277";
                // This run makes no start menu entries.
                form.SettingsPanels.OfType<UcSetStartmenu>().Single().CreateEntries = false;
                UcSetInputFiles input = form.SettingsPanels.OfType<UcSetInputFiles>().Single();
                ((RadioButton)input.Controls.Find("radMultiConfig", true).Single()).Checked = true;
                input.AddFilesByHandleExtrAdd(new[] { system });

                // The window is opened, cancelled and opened again.
                steps.InsertRange(0, new Func<bool>[]
                {
                    () => { ProcedureTests.Click(input, "btnNewDef"); return true; },
                    () =>
                    {
                        FrmMultiConfigDefCreator creator = ProcedureTests.Open<FrmMultiConfigDefCreator>();
                        if (creator == null)
                            return false;
                        ProcedureTests.Click(creator, "btnCancel");
                        return true;
                    },
                    () => { ProcedureTests.Click(input, "btnNewDef"); return true; },
                });
                steps.Add(() =>
                {
                    FrmMultiConfigDefCreator creator = ProcedureTests.Open<FrmMultiConfigDefCreator>();
                    DataGridView grid = (DataGridView)creator.Controls.Find("grdIDs", true).Single();
                    // The user ticks each identity's box in the row of its cluster, and removes
                    // the last identity after ticking it.
                    for (int i = 0; i < identities.Length; i++)
                    {
                        // i % 2 alternates the rows: Variant1 goes in row 0, Variant2 in row 1 and
                        // Removed in row 0. Setting CurrentCell first leaves the Removed column
                        // current.
                        grid.CurrentCell = grid.Rows[i % 2].Cells[identities[i]];
                        grid.CurrentCell.Value = true;
                    }
                    // The current cell lies in the Removed column, so that identity is the one
                    // removed, as the final assertions check.
                    ProcedureTests.Click(creator, "btnRemID");
                    ProcedureTests.Click(creator, "btnOK");
                    return true;
                });
                steps.Add(() =>
                {
                    FrmProgressMultiConfigDefGeneration progress = ProcedureTests.Open<FrmProgressMultiConfigDefGeneration>();
                    // The progress window counts as ready only once its OK button is enabled, so
                    // this step is retried until generation ends.
                    if (progress == null || !progress.Controls.Find("btnOK", true).Single().Enabled)
                        return false;
                    ProcedureTests.Click(progress, "btnOK");
                    return true;
                });
                steps.Add(() =>
                {
                    // Apply is clicked only after the creator window has gone.
                    if (ProcedureTests.Open<FrmMultiConfigDefCreator>() != null)
                        return false;
                    ProcedureTests.Click(form, "btnApply");
                    return true;
                });
                // Show answers Abort if the steps run out while the window is still open, so OK
                // here means Apply closed it.
                Assert.Equal(DialogResult.OK, ProcedureTests.Show(form, steps.ToArray()));
            }
            Assert.True(inside);
            // The generation converted the extract for the AUTOSAR 3 SIP.
            Assert.False(Helper.IsASR4(Project.Instance.Input.ConvertedFilesMap[system]));
            string dpa = Path.Combine(folder, "Multi", "NewProject.dpa");
            Project.ResetProject();
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                form.OpMode = OperationMode.Update;
                // A new settings window in Update mode reads the written project file back.
                Assert.True(form.LoadProjectFile(dpa, false));
                // The definition file the project names, as its update shows it, holds the identities.
                string imc = File.ReadAllText(form.SettingsPanels.OfType<UcSetInputFiles>().Single().Imc);
                Assert.Contains("<Identity name=\"Variant1\"", imc);
                Assert.Contains("<Identity name=\"Variant2\"", imc);
                Assert.DoesNotContain("Removed", imc);
            }
        }

        [Fact]
        public void ASecondIdentityOfAKnownNameIsRefused()
        {
            using (FrmMultiConfigDefID dialog = new FrmMultiConfigDefID(new[] { "Files", "Variant1" }))
            {
                // A known name that differs only in case is still refused; a name not in the list
                // passes.
                dialog.ID = "variant1";
                Assert.False(dialog.CheckID());
                dialog.ID = "Variant2";
                Assert.True(dialog.CheckID());
            }
        }
    }
}
