/*
 * Drives GenerateDimensions.Form1 as a user would: it shows the form, optionally picks a dimension
 * mode, clicks Generate, and pumps WinForms messages until the closing message box is recorded.
 * The result is then read from the form's private status label, log box, button and progress bar,
 * and from the dimensions now in each view of the active drawing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MaterialSkin.Controls;
using SolidWorksHost;
using Xunit;

namespace DrawingTool.Tests
{
    public class GenerateDimensionsTests
    {
        // Clicks GENERATE DIMENSIONS and pumps the form's messages until the closing message box.
        static (string status, string log, bool buttonEnabled, int progress, int maximum) Generate(string mode)
        {
            using (var form = new GenerateDimensions.Form1())
            {
                form.Show();
                // A null mode leaves the combo box at the form's own default.
                if (mode != null) StandIn.Field<MaterialComboBox>(form, "cmbDimensionType").SelectedItem = mode;
                var button = StandIn.Field<MaterialButton>(form, "btnGenerate");
                button.PerformClick();
                var clock = Stopwatch.StartNew();
                // The work finishes after PerformClick returns, so messages are pumped until the
                // first box is recorded, up to 30 seconds.
                while (MessageBoxes.Shown.Count == 0 && clock.Elapsed.TotalSeconds < 30)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                // Ten more rounds let updates queued after the box run before the controls are
                // read.
                for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(10); }
                var bar = StandIn.Field<MaterialProgressBar>(form, "progressBar1");
                return (StandIn.Field<MaterialLabel>(form, "lblStatus").Text, StandIn.Field<MaterialMultiLineTextBox>(form, "txtLog").Text, button.Enabled, bar.Value, bar.Maximum);
            }
        }

        static List<double> Dimensions(App app, string view) =>
            ((Drawing)app.Active).Current.Views.Single(v => v.Name == view).Annotations.OfType<DimensionItem>().Select(d => Math.Round(d.Value, 4)).ToList();

        [Theory]
        [InlineData(null, 10, "0.12 0.08 0.0405 0.04 0.01")]
        [InlineData("Model Dimensions", 1, "0.12 0.08")]
        [InlineData("Both", 11, "0.12 0.08 0.12 0.08 0.0405 0.04 0.01")]
        public void Generate_DimensionsEveryViewButTheIsometric(string mode, int added, string inFirstView)
        {
            var app = StandIn.Start("drawing.xml");
            var result = Generate(mode);

            // The dimension count depends on the mode: 10 by default, 1 for model dimensions, 11
            // for both.
            Assert.Equal($"Status: Completed! Views: 2, Dimensions: {added}", result.status);
            Assert.Equal($"Dimension generation completed successfully!\n\nViews Processed: 2\nDimensions Added: {added}", MessageBoxes.Shown.Single());
            Assert.Equal(inFirstView, string.Join(" ", Dimensions(app, "Drawing View1")));
            // The two non-isometric views receive identical dimensions.
            Assert.Equal(Dimensions(app, "Drawing View1"), Dimensions(app, "Drawing View2"));
            Assert.Contains("Skipped (isometric view)", result.log);
            // The progress bar ends full at 3 of 3, the skipped isometric view included.
            Assert.Equal((3, 3), (result.progress, result.maximum));
            // After success the button stays disabled; only the error path enables it again.
            Assert.False(result.buttonEnabled);
        }

        [Fact]
        public void Generate_EdgeMode_SkipsDuplicatesAndShortLines()
        {
            var app = StandIn.Start("drawing.xml");
            var log = Generate("Edge Dimensions").log;
            // A second 0.12 edge in a view is logged and skipped, while 0.04 occurs only once. The
            // 0.0015 line gets no dimension at all.
            Assert.Contains("Duplicate dimension 0.12 already in this view", log);
            Assert.DoesNotContain("Duplicate dimension 0.04 already in this view", log);
            Assert.DoesNotContain(0.0015, Dimensions(app, "Drawing View1"));
        }

        [Fact]
        public void Generate_WithoutADrawing_LogsTheErrorAndEnablesTheButtonAgain()
        {
            var input = StandIn.Sample("drawing.xml");
            // Pointing "active" at a part file makes the active document a non-drawing.
            input.Root.SetAttributeValue("active", @"C:\Parts\Bracket.SLDPRT");
            StandIn.Start(input);
            var result = Generate(null);
            Assert.Contains("✗ CRITICAL ERROR: Active document is not a drawing.", result.log);
            Assert.Equal("Status: ERROR - See log for details", result.status);
            Assert.StartsWith("Error during dimension generation", MessageBoxes.Shown.Single());
            Assert.True(result.buttonEnabled);
        }

        /// <summary>
        /// The candidate is in metres and the list in millimetres. 0.040001 m is 40.001 mm, which
        /// rounds to 40.00 and counts as a duplicate, while 0.0405 m is 40.5 mm and does not.
        /// </summary>
        [Theory]
        [InlineData(0.040001, true)]
        [InlineData(0.0405, false)]
        public void DimensionAlreadyInView_ComparesMillimetresRoundedToTwoPlaces(double value, bool duplicate)
        {
            using (var form = new GenerateDimensions.Form1())
                Assert.Equal(duplicate, StandIn.Call(form, "DimensionAlreadyInView", value, new List<double> { 40 }));
        }
    }
}
