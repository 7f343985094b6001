using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SolidWorksHost;
using SW_CreateSectionAndDetailViews_V2;
using Xunit;

namespace DrawingTool.Tests
{
    public class SectionDetailViewTests
    {
        static T Control<T>(InputUI form, string name) => StandIn.Field<T>(form, name);

        static App StartWithPoints(params string[] points)
        {
            var input = StandIn.Sample("drawing.xml");
            // Only picks carrying a point are removed; other pick elements stay.
            input.Root.Elements("pick").Where(p => p.Attribute("point") != null).Remove();
            input.Root.Add(points.Select(p => new XElement("pick", new XAttribute("point", p))));
            return StandIn.Start(input);
        }

        [Fact]
        public void Load_ChecksForADrawing_AndCustomShowsTheRatioBoxes()
        {
            StandIn.NotRunning();
            // swModel is static, so it is reset to null to avoid carrying a document over from an
            // earlier test.
            InputUI.swModel = null; // as at the program's start
            using (var form = new InputUI())
            {
                form.Show();
                // Create with the detail option then ends in an error box, not an exception.
                Control<RadioButton>(form, "radioButton_DetailView").Checked = true;
                Control<Button>(form, "button_Create").PerformClick();
            }
            // The first box comes from showing the form, the second from Create.
            Assert.Equal("SolidWorks is not running.", MessageBoxes.Shown[0]);
            Assert.StartsWith("An error occurred while creating the detail view:", MessageBoxes.Shown[1]);
            MessageBoxes.Clear();

            var input = StandIn.Sample("drawing.xml");
            input.Root.SetAttributeValue("active", @"C:\Parts\Bracket.SLDPRT");
            StandIn.Start(input);
            using (var form = new InputUI()) form.Show();
            // With a part active, showing the form gives only the not-a-drawing message.
            Assert.Equal(new[] { "Active document is not a Drawing." }, MessageBoxes.Shown);

            StandIn.Start("drawing.xml");
            using (var form = new InputUI())
            {
                form.Show();
                Assert.Empty(MessageBoxes.Shown);
                var scale = Control<ComboBox>(form, "comboBox_Scale");
                // Nine scale entries, among them "Custom" and "Same as Parent View".
                Assert.Equal(9, scale.Items.Count);
                // The numerator and denominator boxes are hidden until "Custom" is chosen, and
                // hidden again when another entry is chosen.
                Assert.False(Control<TextBox>(form, "textBox_ScaleN").Visible);
                scale.SelectedItem = "Custom";
                Assert.True(Control<TextBox>(form, "textBox_ScaleN").Visible && Control<TextBox>(form, "textBox_ScaleD").Visible);
                scale.SelectedItem = "1:2";
                Assert.False(Control<TextBox>(form, "textBox_ScaleD").Visible);
            }
        }

        [Fact]
        public void SectionView_FromTwoPicks_TakesTheChosenScale()
        {
            // Each section view takes two picks as the ends of its cutting line: a horizontal
            // line, a vertical one, then a second vertical one.
            var app = StartWithPoints("0.1 0.2 0", "0.14 0.2 0", "0.1 0.1 0", "0.1 0.14 0", "0.2 0.1 0", "0.2 0.2 0");
            var drawing = (Drawing)app.Active;
            using (var form = new InputUI())
            {
                form.Show();
                var scale = Control<ComboBox>(form, "comboBox_Scale");
                scale.SelectedItem = "1:5";
                Control<Button>(form, "button_Create").PerformClick();
                scale.SelectedItem = "Custom";
                Control<TextBox>(form, "textBox_ScaleN").Text = "3";
                Control<TextBox>(form, "textBox_ScaleD").Text = "2";
                Control<Button>(form, "button_Create").PerformClick();
                scale.SelectedItem = "Same as Parent View";
                Control<Button>(form, "button_Create").PerformClick();
            }

            // The sample already has three views, so the new ones follow them.
            var sections = drawing.Current.Views.Skip(3).ToList();
            // The backreference requires the same letter on both sides, as in "Section View A-A".
            Assert.All(sections, v => Assert.Matches("^Section View ([A-Z])-\\1$", v.Name));
            // The third view takes its parent's 1:2.
            Assert.Equal(new[] { "1:5", "3:2", "1:2" }, sections.Select(v => App.Ratio(v.Ratio)));
            // The view sits at the midpoint of its cutting line. The horizontal line from (0.1,
            // 0.2) to (0.14, 0.2) gives (0.12, 0.2), and the vertical line gives (0.1, 0.12).
            // Coordinates are rounded to 9 places to drop float noise.
            Assert.Equal(new[] { 0.12, 0.2 }, sections[0].Position.Select(c => System.Math.Round(c, 9)));
            Assert.Equal(new[] { 0.1, 0.12 }, sections[1].Position.Select(c => System.Math.Round(c, 9)));
            var line = drawing.Current.Views[0].Sketch.Segments[0];
            // The first cutting line is kept in the parent view's sketch with the exact picked
            // endpoints.
            Assert.Equal(new[] { 0.1, 0.2, 0, 0.14, 0.2, 0 }, line.Curve.P0.Concat(line.Curve.P1));
            Assert.Equal(Enumerable.Repeat("Section view created.", 3), MessageBoxes.Shown);
        }

        [Fact]
        public void DetailView_FromTheOnePick_SitsBelowIt()
        {
            // The second pick is a later click, which the detail view does not wait for.
            var app = StartWithPoints("0.2 0.15 0", "0.22 0.16 0");
            var drawing = (Drawing)app.Active;
            using (var form = new InputUI())
            {
                form.Show();
                Control<RadioButton>(form, "radioButton_DetailView").Checked = true;
                Control<ComboBox>(form, "comboBox_Scale").SelectedItem = "2:1";
                Control<Button>(form, "button_Create").PerformClick();
            }

            var detail = drawing.Current.Views.Last();
            Assert.Matches("^Detail View [A-Z]$", detail.Name);
            Assert.Equal("2:1", App.Ratio(detail.Ratio));
            // The view is placed 0.05 below the pick: 0.15 - 0.05 = 0.1.
            Assert.Equal(new[] { 0.2, 0.1 }, detail.Position.Select(c => System.Math.Round(c, 9)));
            var circle = drawing.Current.Views[0].Sketch.Segments.Single();
            // The only sketch segment is the detail circle, centred on the pick with a radius of
            // 0.01.
            Assert.Equal(new[] { 0.2, 0.15, 0 }, circle.Curve.Center);
            Assert.Equal(0.01, circle.Curve.Radius);
            Assert.Equal(new[] { "Detail view created." }, MessageBoxes.Shown);
        }

        /// <summary>
        /// Cases: "1:5" reads directly; "Same as Parent View" gives 1:1 and sets the flag; Custom
        /// with empty boxes gives 0:1; a zero denominator, typed or in "5:0", becomes 1; three
        /// parts give 1:1.
        /// </summary>
        [Theory]
        [InlineData("1:5", "", "", 1, 5, false)]
        [InlineData("Same as Parent View", "", "", 1, 1, true)]
        [InlineData("Custom", "", "", 0, 1, false)]
        [InlineData("Custom", "3", "0", 3, 1, false)]
        [InlineData("5:0", "", "", 5, 1, false)]
        [InlineData("1:2:3", "", "", 1, 1, false)]
        public void GetSelectedScale_ReadsTheScaleText(string text, string n, string d, double numerator, double denominator, bool sameAsParent)
        {
            StandIn.Start("drawing.xml");
            using (var form = new InputUI())
            {
                form.Show();
                var scale = Control<ComboBox>(form, "comboBox_Scale");
                // Clearing the selection first lets Text hold strings that are not list entries,
                // such as "5:0".
                scale.SelectedIndex = -1;
                scale.Text = text;
                Control<TextBox>(form, "textBox_ScaleN").Text = n;
                Control<TextBox>(form, "textBox_ScaleD").Text = d;
                var args = new object[3];
                // Invoke copies the three out values back into args.
                StandIn.Call(form, "GetSelectedScale", args);
                Assert.Equal(new object[] { numerator, denominator, sameAsParent }, args);
            }
        }
    }
}
