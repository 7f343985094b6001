using System.Linq;
using Microsoft.Win32;
using MySolidWorksAddin;
using Xunit;

namespace DrawingTool.Tests
{
    // The add-in as SolidWorks drives it: connect, a click on each command, disconnect, and the
    // COM registration functions.
    public class AddinTests
    {
        /// <summary>
        /// Toolbar order. Each name's index is also the item's position, image index and user ID,
        /// and the name is the callback method's name.
        /// </summary>
        static readonly string[] Commands = { "DrawingCreation", "DrawingViewCreation", "DrawingDimensionCreation", "SectionDetailViewCreation", "TitleBlockUpdate", "NotesCreation" };

        [Fact]
        public void Connect_CreatesTheToolbarWithSixCommands_DisconnectRemovesIt()
        {
            var app = StandIn.Start("drawing.xml");
            var addin = new SwAddin();
            // ConnectToSW must return true and hand the add-in itself to the app as its callback
            // object.
            Assert.True(addin.ConnectToSW(app, 7));
            Assert.Same(addin, app.AddinCallbacks);
            var group = app.Commands.Groups[5];
            Assert.Equal("Custom Drawing ToolBar", group.Title);
            Assert.True(group.Active && group.HasToolbar && group.HasMenu);
            // Assert.Equal compares the two sequences item by item, so the order must match as
            // well as the names.
            Assert.Equal(Commands, group.Items.Select(i => i.Name));
            for (int i = 0; i < 6; i++)
            {
                var item = group.Items[i];
                // Item i has position, image index and user ID all equal to i, a callback named
                // after itself, "Enable" as its enable method and menu/toolbar option 3. For
                // example, item 2 is DrawingDimensionCreation at position 2.
                Assert.Equal(new object[] { i, i, i, item.Name, "Enable", 3 }, new object[] { item.Position, item.ImageIndex, item.UserID, item.Callback, item.Enable, item.MenuTBOption });
            }
            Assert.True(addin.DisconnectFromSW());
            Assert.Empty(app.Commands.Groups);
        }

        [Fact]
        public void Commands_WithNoToolAtTheirPath_SayNotFound()
        {
            var app = StandIn.Start("drawing.xml");
            var addin = new SwAddin();
            addin.ConnectToSW(app, 1);
            foreach (var item in app.Commands.Groups[5].Items)
            {
                Assert.Equal(1, typeof(SwAddin).GetMethod(item.Enable).Invoke(addin, null));
                // The enable method answers 1 even though no tool exists, so the callback still
                // runs. It then posts one "not found" message per command, in toolbar order.
                typeof(SwAddin).GetMethod(item.Callback).Invoke(addin, null);
            }
            // The first command's message names "Module.exe" for SolidworksDrawingTool.exe.
            Assert.Equal(new[] { "Module", "CreateDrawing", "GenerateDimensions", "CreateSectionAndDetailViews", "TitleBlockUpdate", "AddNotes" }.Select(n => n + ".exe not found!"), app.Messages);
        }

        [Fact]
        public void Register_WritesAddinAndStartupKeys_UnregisterRemovesThem()
        {
            // Both paths embed the class GUID in braces. The doubled braces in the interpolated
            // string yield the literal "{" and "}" around the GUID. The add-in key is under HKLM
            // and the startup key under HKCU.
            string addinKey = $"SOFTWARE\\SolidWorks\\Addins\\{{{typeof(SwAddin).GUID}}}", startupKey = $"Software\\SolidWorks\\AddInsStartup\\{{{typeof(SwAddin).GUID}}}";
            SwAddin.RegisterFunction(typeof(SwAddin));
            using (var key = Registry.LocalMachine.OpenSubKey(addinKey))
            {
                Assert.Equal("Custom AddIn", key.GetValue("Title"));
                Assert.Equal("Custom AddIns to run the modules", key.GetValue("Description"));
            }
            using (var key = Registry.CurrentUser.OpenSubKey(startupKey))
                Assert.Equal(1, key.GetValue(null));
            SwAddin.UnregisterFunction(typeof(SwAddin));
            // Unregistering deletes both keys, so OpenSubKey returns null for each.
            Assert.Null(Registry.LocalMachine.OpenSubKey(addinKey));
            Assert.Null(Registry.CurrentUser.OpenSubKey(startupKey));
            // Unregistering again finds no key and passes over it.
            SwAddin.UnregisterFunction(typeof(SwAddin));
        }
    }
}
