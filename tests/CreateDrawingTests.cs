using System;
using System.IO;
using System.Linq;
using SolidWorksHost;
using Xunit;

namespace DrawingTool.Tests
{
    public class CreateDrawingTests
    {
        /// <summary>
        /// The entry point is invoked with a null argument array, which only works for a
        /// parameterless Main.
        /// </summary>
        static void RunProgram() => typeof(SWDrawingEngine).Assembly.EntryPoint.Invoke(null, null);

        [Fact]
        public void Start_DrawsTheActivePart()
        {
            var app = StandIn.Start("part.xml");
            RunProgram();

            var drawing = (Drawing)app.Active;
            Assert.EndsWith(@"\Template\LSB A4.slddrt", drawing.Sheets[0].Template);
            // The program adds a second sheet that holds only the flat pattern.
            Assert.Equal(new[] { "Sheet1", "Flat Pattern Sheet" }, drawing.Sheets.Select(s => s.GetName()));
            var views = drawing.Sheets[0].Views;
            Assert.Equal(new[] { "*Front", "unfolded", "unfolded", "*Isometric" }, views.Select(v => v.Orientation));
            Assert.Equal("Isometric", views[3].Name);
            // Positions are fractions of the A4 sheet (0.297 x 0.21). The first unfolded view sits
            // at 20% of the width and 0.65 - 0.2 = 45% of the height (0.0594, 0.0945). The second
            // sits at 55% width and 65% height.
            Assert.Equal(new[] { 0.297 * 0.2, 0.21 * 0.65 - 0.21 * 0.2 }, views[1].Position);
            Assert.Equal(new[] { 0.297 * 0.55, 0.21 * 0.65 }, views[2].Position);
            Assert.Equal("flat pattern", drawing.Sheets[1].Views.Single().Orientation);
            Assert.Equal((int)SolidWorks.Interop.swconst.swDisplayMode_e.swHIDDEN, drawing.Sheets[1].Views[0].DisplayMode);
        }

        [Fact]
        public void Start_WithADrawingActive_AsksForAPart()
        {
            var app = StandIn.Start("drawing.xml");
            RunProgram();
            Assert.Equal(new[] { "Please open a Part file first." }, app.Messages);
            // With a drawing active, nothing is created: the count stays at the sample's two
            // documents.
            Assert.Equal(2, app.Documents.Count);
        }

        /// <summary>
        /// The longest bounding-box side picks the sheet. At the tested values, 0.179 gives A4,
        /// 0.379 gives A3 and 0.55 gives A2, all at scale 1, while 0.551 keeps A2 but halves the
        /// scale.
        /// </summary>
        [Theory]
        [InlineData(0.179, "LSB A4", 1.0)]
        [InlineData(0.379, "LSB A3", 1.0)]
        [InlineData(0.55, "LSB A2", 1.0)]
        [InlineData(0.551, "LSB A2", 0.5)]
        public void GetBestTemplate_ChoosesSizeAndScaleByTheLongestSide(double longest, string template, double scale)
        {
            // The box is 0.01 x longest x 0.02, so the Y extent is always the longest side.
            var part = new Part(new App(), "", "") { BoxMin = new[] { 0.0, 0.0, 0.0 }, BoxMax = new[] { 0.01, longest, 0.02 } };
            string path = new SWDrawingEngine().GetBestTemplate(part, out double suggested);
            Assert.EndsWith(@"\Template\" + template + ".slddrt", path);
            // The returned path must name a template file that actually exists on disk.
            Assert.True(File.Exists(path));
            Assert.Equal(scale, suggested);
        }
    }
}
