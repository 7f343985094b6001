using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidWorksHost;
using SolidworksDrawingTool;
using App = SolidWorksHost.App;
using Xunit;

namespace DrawingTool.Tests
{
    // The DrawingTool's drawing input window, through its cls_drawing: "Create Drawing", "Add View"
    // and "Add Dimensions".
    public class DrawingToolTests
    {
        /// <summary>
        /// An A3 template from the output folder, matching the 0.42 x 0.297 grid that AssertAt
        /// assumes.
        /// </summary>
        static readonly string Template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "A3.slddrt");

        // The centre of a cell of the n x n grid on an A3 sheet (0.42 x 0.297, 0.01 margins).
        static void AssertAt(int row, int col, double[] position, int n = 3, double dx = 0)
        {
            // Usable width is 0.42 minus two margins = 0.4. With n=3 and col=1, x = 0.01 + 1.5 *
            // 0.4 / 3 = 0.21, plus any dx shift.
            Assert.Equal(0.01 + (col + 0.5) * 0.4 / n + dx, position[0], 6);
            // Rows count from the top, so row 0 has the largest y. With n=3 and row 0, y = 0.01 +
            // 2.5 * 0.277 / 3 ≈ 0.240833, compared to 6 decimal places.
            Assert.Equal(0.01 + (n - 1 - row + 0.5) * 0.277 / n, position[1], 6);
        }

        // The sheets as btnSubmit_Click reads them from the tabs: the first as the "Add View"
        // dialog gives it, the last with the flat pattern only (no base view reads as "").
        static Drawing Create(App app, cls_drawing helper, params SheetInfo[] sheets)
        {
            // The sample's active document must be the part; the cast throws otherwise.
            var part = (Part)app.Active;
            var config = new UserDrawingConfig { TemplateFile = Template, SheetCount = sheets.Length };
            config.Sheets.AddRange(sheets);
            string note = "";
            bool ok = false;
            // The note is filled by ref and passed on to the drawing; the ok flag is not checked.
            helper.ExtractBendingParameters(part, part, ref note, ref ok);
            // Keys carry the label's trailing colon; the properties checked later are stored under
            // the names without it.
            var attributes = new Dictionary<string, string> { ["Material:"] = "AISI 304", ["Drawn By:"] = "QA" };
            helper.DrawingCreationFor_Part(app, part, config, attributes, note);
            // SingleOrDefault gives null when no drawing was made and throws if more than one
            // exists.
            return app.Documents.OfType<Drawing>().SingleOrDefault();
        }

        /// <summary>
        /// Every sheet uses the same A3 template. The defaults are no projected views, empty scale
        /// text and no rotation.
        /// </summary>
        static SheetInfo Sheet(int n, string baseView, int views = 0, string scale = "", double rotation = 0, bool iso = false, bool flat = false) =>
            new SheetInfo { SheetName = "Sheet" + n, SheetTemplate = Template, BaseViewName = baseView, ViewCount = views, Scale = scale, Rotation = rotation, IsIsometric = iso, IsFlatpattern = flat };

        /// <summary>
        /// Sheet 1 has a "Front View" base plus three views at 1:2, rotated 90 degrees, with an
        /// isometric. Sheet 2 has no base view and only the flat pattern.
        /// </summary>
        static Drawing CreateTwoSheets(App app, cls_drawing helper) =>
            Create(app, helper, Sheet(1, "Front View", 3, "1:2", 90, iso: true), Sheet(2, "", flat: true));

        [Fact]
        public void CreateDrawing_BuildsBothSheets()
        {
            var app = StandIn.Start("part.xml");
            var drawing = CreateTwoSheets(app, new cls_drawing());
            Assert.Empty(MessageBoxes.Shown);
            Assert.Same(drawing, app.Active);
            Assert.Equal(new[] { "Sheet1", "Sheet2" }, drawing.Sheets.Select(s => s.GetName()));
            var views = drawing.Sheets[0].Views;
            Assert.Equal(new[] { "*Front", "unfolded", "unfolded", "unfolded" }, views.Select(v => v.Orientation));
            // The scale text "1:2" becomes the ratio {1, 2}, and the 90 degree rotation is stored
            // as π/2 radians.
            Assert.Equal(new[] { 1.0, 2 }, views[0].Ratio);
            Assert.Equal(Math.PI / 2, views[0].Angle, 6);
            // Base view at top centre, first projection at centre, second at top left, and the
            // isometric at bottom left.
            AssertAt(0, 1, views[0].Position);
            AssertAt(1, 1, views[1].Position);
            AssertAt(0, 0, views[2].Position);
            AssertAt(2, 0, views[3].Position);
            // The isometric gets 1:3 while the base keeps 1:2.
            Assert.Equal(new[] { 1.0, 3 }, views[3].Ratio);
            var note = (NoteItem)Assert.Single(drawing.Sheets[0].SheetView.Annotations);
            Assert.Contains("Biegeradien  R = 2", note.Text);
            // The bend note is the sheet view's only annotation, placed in the centre-right cell
            // and shifted 0.03 left.
            AssertAt(1, 2, note.Position, dx: -0.03);
            var flat = Assert.Single(drawing.Sheets[1].Views);
            Assert.Equal("flat pattern", flat.Orientation);
            AssertAt(1, 1, flat.Position, dx: -0.03);
            foreach (var sheet in new[] { "Sheet1", "Sheet2" })
                Assert.Equal(new[] { "AISI 304", "QA" }, new[] { "Material", "Drawn By" }.Select(k => drawing.Properties[sheet].Values[k]));
        }

        [Fact]
        public void CreateDrawing_OneSheet_BaseViewOnly_KeepsSheetScaleForAnUnreadableScale_FlatPatternInTheRightColumn()
        {
            var app = StandIn.Start("part.xml");
            // "half" is not readable as a ratio, so the base keeps 1:1. No rotation gives an angle
            // of 0.
            var drawing = Create(app, new cls_drawing(), Sheet(1, "Back View", 1, "half", flat: true));
            var views = drawing.Sheets[0].Views;
            Assert.Equal(new[] { "*Back", "flat pattern" }, views.Select(v => v.Orientation));
            Assert.Equal(new[] { 1.0, 1 }, views[0].Ratio);
            Assert.Equal(0, views[0].Angle);
            // With the flat pattern on the same sheet, a 4 x 4 grid is used and the flat pattern
            // lands in its last column, second row, shifted 0.03 left.
            AssertAt(1, 3, views[1].Position, 4, -0.03);
        }

        [Fact]
        public void CreateDrawing_WithoutTemplate_Stops_WithAnUnmappedBaseView_BuildsTheOtherSheets()
        {
            var app = StandIn.Start("part.xml");
            var helper = new cls_drawing();
            // A missing template makes the call return false and create no drawing.
            Assert.False(helper.DrawingCreationFor_Part(app, app.Active, new UserDrawingConfig { TemplateFile = "A3-missing.slddrt" }, null, ""));
            Assert.Empty(app.Documents.OfType<Drawing>());
            // The base view names of the dialog before it offered the names the map knows: no base
            // view, so no view is projected from it, and the next sheet is still built.
            var drawing = Create(app, helper, Sheet(1, "*Front", 3, "1:2", iso: true), Sheet(2, "", flat: true));
            // The message order is exact: the template failure, the unmapped base view, then one
            // failure per projected view. The isometric adds no message of its own.
            Assert.Equal(new[] { "Failed to create drawing from template: A3-missing.slddrt", "View '*Front' is not supported in mapping dictionary.", "Failed to create view: Top View", "Failed to create view: Left View" }, MessageBoxes.Shown);
            Assert.Empty(drawing.Sheets[0].Views);
            Assert.Equal("flat pattern", Assert.Single(drawing.Sheets[1].Views).Orientation);
        }

        [Fact]
        public void AddView_SectionFromTheHighestNumberedLine_DetailFromTheHighestNumberedArc()
        {
            var app = StandIn.Start("drawing.xml");
            var drawing = (Drawing)app.Active;
            var helper = new cls_drawing();
            // Both views come from the part's Sketch1 into Drawing View1, labelled 'A' and 'B'.
            helper.CreateSectionView(app, drawing, drawing, "Drawing View1", 'A', "Sketch1");
            helper.CreateDetailView(app, drawing, drawing, "Drawing View1", 'B', "Sketch1");
            // Each call converts Sketch1 (Line1..Line4, Arc1) into the view's sketch again.
            var section = drawing.Current.Views.Single(v => v.Name == "Section View A-A");
            var detail = drawing.Current.Views.Single(v => v.Name == "Detail View B");
            // The first conversion yields Line1..Line4 and Arc1, so the section takes Line4. The
            // second conversion numbers its arc Arc2, and the detail takes that one.
            Assert.Equal(new[] { "Line4", "Arc2" }, new[] { section.Profile.Name, detail.Profile.Name });
            // Both new views land in the left cell of the middle row.
            AssertAt(1, 0, section.Position);
            AssertAt(1, 0, detail.Position);
            // A view that is not there fails, so the window shows no success and keeps the label.
            foreach (var add in new Action[] { () => helper.CreateSectionView(app, drawing, drawing, "Drawing View9", 'C', "Sketch1"), () => helper.CreateDetailView(app, drawing, drawing, "Drawing View9", 'C', "Sketch1") })
                Assert.Equal("Failed to find view: Drawing View9", Assert.Throws<InvalidOperationException>(add).Message);
        }

        [Fact]
        public void AddView_FromASketchWithoutALine_OrWithoutAnArc_FailsWithItsMessage()
        {
            foreach (var kind in new[] { "Line", "Arc" })
            {
                var app = StandIn.Start("drawing.xml");
                var drawing = (Drawing)app.Active;
                // Only the first feature with a sketch is stripped of that segment kind.
                app.Documents.OfType<Part>().Single().Features.First(f => f.Sketch != null).Sketch.Segments.RemoveAll(s => s.Kind == kind);
                var helper = new cls_drawing();
                Action add = () => { if (kind == "Line") helper.CreateSectionView(app, drawing, drawing, "Drawing View1", 'A', "Sketch1"); else helper.CreateDetailView(app, drawing, drawing, "Drawing View1", 'B', "Sketch1"); };
                Assert.Equal($"No {kind.ToLower()} found in sketch: Sketch1", Assert.Throws<InvalidOperationException>(add).Message);
                // The failure adds nothing, leaving the sample's three views.
                Assert.Equal(3, drawing.Current.Views.Count);
            }
        }

        [Fact]
        public void AddDimensions_OnePerDistinctLineLength_InEachViewButTheIsometric()
        {
            var app = StandIn.Start("part.xml");
            var helper = new cls_drawing();
            var drawing = CreateTwoSheets(app, helper);
            drawing.ActivateSheet("Sheet1");
            // Dimensions go on the sheet that is active, so Sheet1 is activated first.
            helper.CreateDimensions(drawing, drawing);
            var views = drawing.Sheets[0].Views;
            foreach (var view in views.Take(3))
                Assert.Equal(new[] { 0.0015, 0.04, 0.0405, 0.08, 0.12 }, view.Annotations.OfType<DimensionItem>().Select(d => Math.Round(d.Value, 5)).OrderBy(v => v));
            Assert.Empty(views[3].Annotations);
            Assert.Empty(MessageBoxes.Shown);
        }
    }
}
