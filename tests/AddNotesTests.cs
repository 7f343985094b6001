using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SolidWorksHost;
using Xunit;

namespace DrawingTool.Tests
{
    public class AddNotesTests
    {
        static bool RunProgram()
        {
            var program = typeof(AddNotes.Form1).Assembly.GetType("AddNotes.Program");
            program.Assembly.EntryPoint.Invoke(null, null);
            // The entry point is invoked with no arguments, and the licence result is read back
            // afterwards from the static LicenseCheckPassed property.
            return (bool)program.GetProperty("LicenseCheckPassed").GetValue(null);
        }

        [Fact]
        public void Start_StopsAtTheLicenceGate()
        {
            StandIn.NotRunning();
            Assert.False(RunProgram());
            Assert.Equal(new[] { "SolidWorks is not running." }, MessageBoxes.Shown);

            StandIn.Start("drawing.xml");
            Assert.False(RunProgram());
            Assert.StartsWith("License expired", MessageBoxes.Shown[0]);
            Assert.Equal("License check failed. Please contact support.", MessageBoxes.Shown.Last());
        }

        static void ClickAddNotes()
        {
            using (var form = new AddNotes.Form1())
            {
                form.Show();
                StandIn.Field<Button>(form, "btnAddnotes").PerformClick();
            }
        }

        [Fact]
        public void AddNotes_PutsTheBendNoteInRow1Column2()
        {
            var app = StandIn.Start("drawing.xml");
            ClickAddNotes();

            var note = ((Drawing)app.Active).Current.SheetView.Annotations.OfType<NoteItem>().Single();
            Assert.Contains("Biegeradien  R = 2" + Environment.NewLine, note.Text);
            Assert.Contains("Blechdicke (Thickness) = 1.5 mm", note.Text);
            Assert.Contains("K-Faktor               = 0.5", note.Text);
            // Expected x is the centre of column 2 in a 3 by 3 grid over a usable width of 0.4,
            // moved 0.03 to the left: 0.01 + 0.2667 + 0.0667 − 0.03 ≈ 0.3133. Expected y is the
            // centre of row 1 counted from the top over a height of 0.277: 0.01 + 0.0923 + 0.0462
            // ≈ 0.1485.
            Assert.Equal(0.01 + 2 * 0.4 / 3 + 0.4 / 6 - 0.03, note.Position[0], 6);
            Assert.Equal(0.01 + 0.277 / 3 + 0.277 / 6, note.Position[1], 6);
            Assert.Empty(MessageBoxes.Shown);
        }

        [Fact]
        public void AddNotes_EndsAsTheCodeSaysWhereNothingFits()
        {
            StandIn.NotRunning();
            ClickAddNotes();
            Assert.Equal(new[] { "SolidWorks is not running." }, MessageBoxes.Shown);

            // A missing active document and a part as the active document each give their own
            // single message.
            foreach (var (active, message) in new[] { ((string)null, "No active document found."), (@"C:\Parts\Bracket.SLDPRT", "Please open a drawing document.") })
            {
                var input = StandIn.Sample("drawing.xml");
                input.Root.SetAttributeValue("active", active);
                StandIn.Start(input);
                ClickAddNotes();
                Assert.Equal(new[] { message }, MessageBoxes.Shown);
            }

            var notLoaded = StandIn.Sample("drawing.xml");
            // Without the parts element the host finds no part for the view, so the view's model
            // is null.
            notLoaded.Root.Element("parts").Remove();
            StandIn.Start(notLoaded);
            ClickAddNotes();
            Assert.Equal(new[] { "The model of the first view is not loaded." }, MessageBoxes.Shown);

            var part = StandIn.Sample("part.xml").Root.Element("part");
            // With its SheetMetal features removed, the part gives neither a note nor a message.
            part.Elements("feature").Where(f => (string)f.Attribute("type") == "SheetMetal").Remove();
            var withoutSheetMetal = StandIn.Sample("drawing.xml");
            withoutSheetMetal.Root.Element("parts").ReplaceWith(part);
            var app = StandIn.Start(withoutSheetMetal);
            ClickAddNotes();
            Assert.Empty(((Drawing)app.Active).Current.SheetView.Annotations);
            Assert.Empty(MessageBoxes.Shown);
        }

        [Theory]
        [InlineData(0, 0, 0.01 + 0.4 / 6, 0.01 + 2 * 0.277 / 3 + 0.277 / 6)]
        [InlineData(2, 2, 0.01 + 2 * 0.4 / 3 + 0.4 / 6, 0.01 + 0.277 / 6)]
        public void ComputeMatrixXY_GivesCellCentresCountingRowsFromTheTop(int row, int col, double x, double y)
        {
            using (var form = new AddNotes.Form1())
            {
                var (cellX, cellY) = ((double, double))StandIn.Call(form, "ComputeMatrixXY", 3, 3, row, col, 0.42, 0.297);
                Assert.Equal(x, cellX, 6);
                Assert.Equal(y, cellY, 6);
            }
        }
    }
}
