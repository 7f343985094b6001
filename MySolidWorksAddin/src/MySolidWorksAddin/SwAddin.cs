using System;
using System.Collections.Generic;
using System.IO;                        // For MemoryStream, FileStream, etc.
using System.Linq;
using System.Reflection;               // For loading embedded resources
using System.Runtime.InteropServices;  // To `[ComVisible(true)]` and such
using Microsoft.Win32;                 // For registry editing

using SolidWorks.Interop.sldworks;   
using SolidWorks.Interop.swconst;      
using SolidWorks.Interop.swpublished;  

namespace MySolidWorksAddin
{
    // -------------------------------------------------------------------------
    //  HELPER FOR HANDLING BITMAPS
    //  This reads your .png (or .gif/.bmp) resource, writes to %TEMP%, returns path
    // -------------------------------------------------------------------------
    internal class BitmapHandler
    {
        /// <summary>
        /// Extracts the embedded resource (e.g. "MySolidWorksAddin.somebitmap.png")
        /// to a temp file on disk, so SolidWorks can load it via IconList.
        /// </summary>
        public string CreateFileFromResourceBitmap(string resourceName, Assembly assembly)
        {
            // Rejecting an empty name up front keeps the resource lookup from running with nothing
            // to find.
            if (string.IsNullOrEmpty(resourceName))
                throw new ArgumentException("resourceName must be provided", nameof(resourceName));

            // Default to the current assembly if none is provided
            if (assembly == null)
                assembly = Assembly.GetExecutingAssembly();

            // The resource stream is disposed when this block ends, after the copy to disk has
            // finished.
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            {
                // GetManifestResourceStream returns null rather than throwing when the name does
                // not match, so the miss is turned into an exception that names both resource and
                // assembly.
                if (stream == null)
                    throw new FileNotFoundException(
                        $"Resource '{resourceName}' was not found in assembly '{assembly.FullName}'.");

                // Extract the file extension from the resource name (e.g. ".png")
                var extension = Path.GetExtension(resourceName);
                // A resource name without an extension still gets ".png", so the temp file always
                // carries an image extension.
                if (string.IsNullOrEmpty(extension))
                    extension = ".png";

                // Write it to a temp folder with a random name & correct extension
                var tempPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);

                // FileMode.Create overwrites any file of the same name; with a fresh GUID the name
                // will in practice not already exist. The temp file is never deleted here, so each
                // call leaves one file behind in %TEMP%.
                using (var file = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    stream.CopyTo(file);
                }
                // The caller receives a path to a file that now exists on disk; removing it is
                // left to the caller.
                return tempPath;
            }
        }
    }

    // -------------------------------------------------------------------------
    //  MAIN ADD-IN CLASS
    //  This class implements ISwAddin and creates a command group with buttons.
    // -------------------------------------------------------------------------
    [ComVisible(true)]
    [Guid("35C3F968-A8C3-4AF0-89F8-977ED57076D1")] // fixed GUID so your DLL is registered properly
    [System.ComponentModel.DisplayName("Custom AddIn")]
    [System.ComponentModel.Description("Custom AddIns to run the modules")]
    public class SwAddin : ISwAddin
    {
        // SolidWorks application object
        private SldWorks _swApp;

        // "Cookie" given by SolidWorks for this add-in
        private int _addinID;

        // Command Group ID you choose (used to create your toolbar)
        private const int cmdGroupID = 5;

        // Registry key templates and value names
        private const string ADDIN_KEY_TEMPLATE = "SOFTWARE\\SolidWorks\\Addins\\{{{0}}}";
        /// <summary>
        /// Unlike the Addins key, this template is opened under HKEY_CURRENT_USER, so the startup
        /// flag is per user while the add-in entry is per machine.
        /// </summary>
        private const string ADDIN_STARTUP_KEY_TEMPLATE = "Software\\SolidWorks\\AddInsStartup\\{{{0}}}";
        /// <summary>
        /// These constants serve as registry value names, not key paths: the Title and Description
        /// values are written under them.
        /// </summary>
        private const string ADD_IN_TITLE_REG_KEY_NAME = "Title";
        private const string ADD_IN_DESCRIPTION_REG_KEY_NAME = "Description";

        // ---------------------------------------------------------------------
        //  ISwAddin Implementation
        // ---------------------------------------------------------------------
        public bool ConnectToSW(object ThisSW, int cookie)
        {
            // The cast throws if the host object is not SldWorks, and the connection then fails
            // before any command is created.
            _swApp = (SldWorks)ThisSW;
            _addinID = cookie;

            // Tell SolidWorks what "callback object" is handling our init/close:
            _swApp.SetAddinCallbackInfo2(0, this, _addinID);

            // Create our toolbars/commands
            AddCommandManager();

            // Returning true tells SolidWorks the connection succeeded; no failure path is
            // reported here.
            return true;
        }

        public bool DisconnectFromSW()
        {
            // The group must be removed with the same cookie and cmdGroupID that were used to
            // create it.
            var cmdMgr = _swApp.GetCommandManager(_addinID);
            cmdMgr.RemoveCommandGroup(cmdGroupID);
            return true;
        }

        // ---------------------------------------------------------------------
        //  CREATE TOOLBAR & COMMANDS
        //  We create one command group, then one command item per module.
        // ---------------------------------------------------------------------
        private void AddCommandManager()
        {
            // Removing the group first makes a reconnect replace the group instead of adding a
            // duplicate under the same ID.
            var cmdMgr = _swApp.GetCommandManager(_addinID);

            // Remove old group if it exists
            cmdMgr.RemoveCommandGroup(cmdGroupID);

            // CreateCommandGroup2 fills in errors through the ref parameter; the value is not read
            // afterwards.
            int errors = 0;

            // Create a command group. The signature of CreateCommandGroup2:
            //   (UserID, Title, ToolTip, Hint, Position, IgnorePreviousVersion, ref Errors)

            CommandGroup cmdGroup = cmdMgr.CreateCommandGroup2(
                UserID: cmdGroupID,
                Title: "Custom Drawing ToolBar",
                ToolTip: "Create Drawing Automatically",
                Hint: "",
                Position: -1,
                IgnorePreviousVersion: true,
                ref errors
            );

            // Configure icons from fixed image file paths.
            cmdGroup.IconList = new[] { @"C:\CustomDrawingGenerationTool\DrawingTool\Images\iconimage_40.png" };
            // Both lists hold a single strip file; each command's image index (0 to 5) selects an
            // icon within that strip, so the strip needs at least six images.
            cmdGroup.MainIconList = new[] { @"C:\CustomDrawingGenerationTool\DrawingTool\Images\iconimage_64.png" };
            // Add commands: each entry holds the callback name and the tooltip.

            var commandList = new List<Tuple<string, string>>
            {
                Tuple.Create("DrawingCreation", "Automatic Drawing Creator"),
                Tuple.Create("DrawingViewCreation", "Drawing View Creator"),
                Tuple.Create("DrawingDimensionCreation", "Dimensions Creator"),
 Tuple.Create("SectionDetailViewCreation", "Section Detail View Creator"),
Tuple.Create("TitleBlockUpdate", "Title Block Updator"),
Tuple.Create("NotesCreation", "Notes Creator")

            };

            // The list position i serves as user data, image index and menu position alike, so
            // reordering the list moves icon and menu slot together.
            for (int i = 0; i < commandList.Count; i++)
            {
                // The callback name is Item1, which has to match a public parameterless method on
                // this class, or the button does nothing.
                cmdGroup.AddCommandItem2(
                    commandList[i].Item1,  // name
                    i,                     // user data (0,1,2,...)
                    "Click to execute",    // hint
                    commandList[i].Item2,  // tool tip
                    i,                     // image list index (0,1,2,...)
                    commandList[i].Item1,  // callback method name (C# event or not, but must be non-empty)
                    "Enable",              // enable method name
                    i,                     // menu position
                    (int)(swCommandItemType_e.swMenuItem | swCommandItemType_e.swToolbarItem)
                );
            }

            // Make it visible
            cmdGroup.HasToolbar = true;
            // Activate must come after HasToolbar and HasMenu are set, or the group is shown
            // without those settings.
            cmdGroup.HasMenu = true;
            cmdGroup.Activate();
        }

        // Keep "Enable" returning 1 so the commands are always enabled.
        public int Enable()
        {
            // SolidWorks calls this by the name "Enable" for every command; returning a constant
            // means no command is ever greyed out.
            return 1; // 1 = enabled, 0 = disabled
        }
        // -------------------------------------------------------------------------
        // Command callbacks (names match the command list above)
        // -------------------------------------------------------------------------
        public void DrawingCreation()
        {
            // Every exception is caught because an error escaping a COM callback would reach
            // SolidWorks; the user sees only the message.
            try
            {
                string exePath = @"C:\CustomDrawingGenerationTool\DrawingTool\SolidworksDrawingTool.exe";
                // The existence check gives a clearer message than the exception Process.Start
                // would throw for a missing file.
                if (!System.IO.File.Exists(exePath))
                {
                    // This message names Module.exe, not the file at exePath.
                    _swApp.SendMsgToUser("Module.exe not found!");
                    return;
                }
                // The tool is started as a separate process and not awaited, so SolidWorks stays
                // responsive while the tool runs.
                System.Diagnostics.Process.Start(exePath);
            }
            catch (Exception ex)
            {
                _swApp.SendMsgToUser("Error launching EXE: " + ex.Message);
            }
        }

        public void DrawingViewCreation()
        {
            try
            {
                string exePath = @"C:\CustomDrawingGenerationTool\DrawingTool\CreateDrawing.exe";
                if (!System.IO.File.Exists(exePath))
                {
                    _swApp.SendMsgToUser("CreateDrawing.exe not found!");
                    return;
                }
                System.Diagnostics.Process.Start(exePath);
            }
            catch (Exception ex)
            {
                _swApp.SendMsgToUser("Error launching EXE: " + ex.Message);
            }
        }
        public void DrawingDimensionCreation()
        {
            try
            {
                string exePath = @"C:\CustomDrawingGenerationTool\DrawingTool\GenerateDimensions.exe";
                if (!System.IO.File.Exists(exePath))
                {
                    _swApp.SendMsgToUser("GenerateDimensions.exe not found!");
                    return;
                }
                System.Diagnostics.Process.Start(exePath);
            }
            catch (Exception ex)
            {
                _swApp.SendMsgToUser("Error launching EXE: " + ex.Message);
            }
        }
 public void SectionDetailViewCreation()
        {
            try
            {
                string exePath = @"C:\CustomDrawingGenerationTool\DrawingTool\CreateSectionAndDetailViews.exe";
                if (!System.IO.File.Exists(exePath))
                {
                    _swApp.SendMsgToUser("CreateSectionAndDetailViews.exe not found!");
                    return;
                }
                System.Diagnostics.Process.Start(exePath);
            }
            catch (Exception ex)
            {
                _swApp.SendMsgToUser("Error launching EXE: " + ex.Message);
            }
        }    
 public void TitleBlockUpdate()
        {
            try
            {
                string exePath = @"C:\CustomDrawingGenerationTool\DrawingTool\TitleBlockUpdate.exe";
                if (!System.IO.File.Exists(exePath))
                {
                    _swApp.SendMsgToUser("TitleBlockUpdate.exe not found!");
                    return;
                }
                System.Diagnostics.Process.Start(exePath);
            }
            catch (Exception ex)
            {
                _swApp.SendMsgToUser("Error launching EXE: " + ex.Message);
            }
        }   
 public void NotesCreation()
        {
            try
            {
                string exePath = @"C:\CustomDrawingGenerationTool\DrawingTool\AddNotes.exe";
                if (!System.IO.File.Exists(exePath))
                {
                    _swApp.SendMsgToUser("AddNotes.exe not found!");
                    return;
                }
                System.Diagnostics.Process.Start(exePath);
            }
            catch (Exception ex)
            {
                _swApp.SendMsgToUser("Error launching EXE: " + ex.Message);
            }
        }

        /// <summary>
        /// This performs the same removal as DisconnectFromSW.
        /// </summary>
        private void RemoveCommandManager()
        {
            var cmdMgr = _swApp.GetCommandManager(_addinID);
            cmdMgr.RemoveCommandGroup(cmdGroupID);
        }

        // ---------------------------------------------------------------------
        //  COM REGISTRATION
        //  We create registry entries for your .dll to be recognized as an add-in:
        //    1) HKLM\Software\SolidWorks\Addins\{AddIn GUID}
        //         (Set Title, Description, etc.)
        //    2) HKCU\Software\SolidWorks\AddInsStartup\{AddIn GUID}
        //         (Value = 1 => load at startup)
        // ---------------------------------------------------------------------
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
            try
            {
                // The fallback title is overwritten on both branches below; with no DisplayName
                // attribute the type name is used instead.
                string addInTitle = ADD_IN_DESCRIPTION_REG_KEY_NAME;
                bool startUp = true;
                string addInDescription = "";

                // Retrieve [DisplayName] and [Description] attributes if available
                var displayNameAttribute = t.GetCustomAttributes(false)
                    .OfType<System.ComponentModel.DisplayNameAttribute>()
                    .FirstOrDefault();
                // Type attributes are read with inherit false, so attributes set only on a base
                // class are ignored.
                if (displayNameAttribute != null)
                    addInTitle = displayNameAttribute.DisplayName;
                else
                    addInTitle = t.ToString();

                var descriptionAttribute = t.GetCustomAttributes(false)
                    .OfType<System.ComponentModel.DescriptionAttribute>()
                    .FirstOrDefault();
                if (descriptionAttribute != null)
                    addInDescription = descriptionAttribute.Description;
                else
                    addInDescription = t.ToString();

                // Create the Registry Keys under `HKEY_LOCAL_MACHINE`
                RegistryKey subkey = Registry.LocalMachine.CreateSubKey(string.Format(ADDIN_KEY_TEMPLATE, t.GUID));

                // The default value 0 is written separately from the startup flag in
                // HKEY_CURRENT_USER.
                subkey.SetValue(null, 0); // Default value
                subkey.SetValue(ADD_IN_TITLE_REG_KEY_NAME, addInTitle); // Title
                subkey.SetValue(ADD_IN_DESCRIPTION_REG_KEY_NAME, addInDescription); // Description
                subkey.Close();

                // Create the Registry Key under `HKEY_CURRENT_USER` to enable "Start with SolidWorks"
                RegistryKey subkeyStartUp = Registry.CurrentUser.CreateSubKey(string.Format(ADDIN_STARTUP_KEY_TEMPLATE, t.GUID));
                // Convert.ToInt32(true) gives 1, so the add-in loads at SolidWorks startup for the
                // registering user.
                subkeyStartUp.SetValue(null, Convert.ToInt32(startUp), RegistryValueKind.DWord);
                subkeyStartUp.Close();
            }
            catch (Exception ex)
            {
                // Registration errors are only written to the console and are not rethrown, so
                // registration is still reported as succeeded even though the keys may be missing.
                Console.WriteLine($"Error while registering the add-in: {ex.Message}");
            }
        }
        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
            try
            {
                // Construct the registry key paths using the key templates
                string addInKey = string.Format(ADDIN_KEY_TEMPLATE, t.GUID);
                // The HKEY_CURRENT_USER key removed here belongs only to the user who unregisters;
                // other users' startup keys stay in place.
                string startupKey = string.Format(ADDIN_STARTUP_KEY_TEMPLATE, t.GUID);

                // Delete keys from `HKEY_LOCAL_MACHINE`
                Registry.LocalMachine.DeleteSubKey(addInKey, false);

                // Delete keys from `HKEY_CURRENT_USER`
                Registry.CurrentUser.DeleteSubKey(startupKey, false);
            }
            catch (Exception ex)
            {
                // An absent key is passed over, so the catch sees only other failures, which
                // skip any deletion not yet done.
                Console.WriteLine($"Error while unregistering the add-in: {ex.Message}");
            }
        }
    }
}
