// SolidWorks stand-in host (SolidWorks, a CAD system, is not on this machine and is not rebuilt):
// holds the documents of one input file in memory, answers Marshal.GetActiveObject
// ("SldWorks.Application") as the running SolidWorks, and runs one program of the suite in the same
// process from its own Main, or loads the add-in and does the host's part for it.
//   mono SolidWorksHost.exe <input.xml> <Program.exe | MySolidWorksAddin.dll>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using HarmonyLib;
using Microsoft.Win32;
using SolidWorks.Interop.sldworks;

namespace SolidWorksHost
{
    public class App : SldWorks
    {
        /// <summary>The instance answered to GetActiveObject; none means SolidWorks is not running.</summary>
        public static App Current;
        public string Revision = "";
        public List<Document> Documents = new List<Document>();
        public Document Active;
        /// <summary>The user's picks, handed out one per poll of a selection.</summary>
        public Queue<Action<Document>> Picks = new Queue<Action<Document>>();
        public List<string> Messages = new List<string>();
        public object AddinCallbacks;
        public CommandManagerItem Commands = new CommandManagerItem();
        int newDrawings;

        public static void Print(string line) => Console.WriteLine(line);
        public static string F(double v) => v.ToString("0.###", CultureInfo.InvariantCulture);
        public static string Xy(double[] p) => $"({F(p[0])}, {F(p[1])})";
        public static string Ratio(double[] r) => $"{F(r[0])}:{F(r[1])}";

        public ModelDoc2 ActiveDoc => Active;
        public string RevisionNumber() => Revision;
        public MathUtility GetMathUtility() => new MathUtil();
        /// <summary>
        /// The Cookie is ignored, so every caller gets the same CommandManagerItem, where
        /// SolidWorks gives the command manager of the add-in that the cookie names.
        /// </summary>
        public CommandManager GetCommandManager(int Cookie) => Commands;

        public void SendMsgToUser(string Message)
        {
            // Unlike SolidWorks, which shows the text in a message box and waits for the user,
            // this stub only records it in Messages and prints it.
            Messages.Add(Message);
            Print("message to user: " + Message);
        }

        /// <summary>The user answers with the only button offered, OK (1).</summary>
        public int SendMsgToUser2(string Message, int Icon, int Buttons)
        {
            // Icon and Buttons are ignored, so a prompt that offers other buttons still gets 1,
            // where SolidWorks returns the button the user hits.
            SendMsgToUser(Message);
            return 1;
        }

        public bool SetAddinCallbackInfo2(int ModuleHandle, object AddinCallbacks, int Cookie)
        {
            // ModuleHandle and Cookie are ignored and the call always succeeds; only the callbacks
            // object is kept, and RunAddin later calls the command methods on it.
            this.AddinCallbacks = AddinCallbacks;
            return true;
        }

        /// <summary>A template file that does not exist gives no document, as in SolidWorks.</summary>
        public object NewDocument(string TemplateName, int PaperSize, double Width, double Height)
        {
            // The template file is only checked for existence and never read, so the new sheet
            // takes no sheet format from it as in SolidWorks; Width and Height count only when
            // neither the template's file name nor PaperSize gives a size.
            if (!File.Exists(TemplateName))
            {
                Print($"new document: template \"{TemplateName}\" not found");
                return null;
            }
            var drawing = new Drawing(this, "", "Draw" + ++newDrawings);
            var sheet = drawing.AddSheet("Sheet1", App.PaperSize(TemplateName, PaperSize, Width, Height), PaperSize, TemplateName);
            Documents.Add(drawing);
            Active = drawing;
            Print($"new drawing \"{drawing.Title}\" from \"{TemplateName}\", sheet \"Sheet1\" {F(sheet.Width)} x {F(sheet.Height)}");
            return drawing;
        }

        static readonly Dictionary<string, double[]> Iso = new Dictionary<string, double[]>
        {
            ["A0"] = new[] { 1.189, 0.841 }, ["A1"] = new[] { 0.841, 0.594 }, ["A2"] = new[] { 0.594, 0.42 },
            ["A3"] = new[] { 0.42, 0.297 }, ["A4"] = new[] { 0.297, 0.21 },
        };

        /// <summary>
        /// The size named in the template's file name (A0 to A4, landscape), else that of the
        /// swDwgPaperSizes_e value, else the width and height given.
        /// </summary>
        public static double[] PaperSize(string template, int paperSize, double width, double height)
        {
            var named = Regex.Matches(Path.GetFileName((template ?? "").Replace('\\', '/')), "A[0-4]").Cast<Match>().LastOrDefault();
            if (named != null) return Iso[named.Value];
            switch (paperSize)
            {
                case 0: return new[] { 0.2794, 0.2159 };
                case 6: return Iso["A4"];
                case 8: return Iso["A3"];
                case 9: return Iso["A2"];
                case 10: return Iso["A1"];
                case 11: return Iso["A0"];
                default: return new[] { width, height };
            }
        }

        public static App Load(string path) => Load(XDocument.Load(path, LoadOptions.SetBaseUri));

        /// <summary>Reads the open documents, the active one and the user's picks.</summary>
        public static App Load(XDocument input)
        {
            var root = input.Root;
            // RevisionNumber gives an empty string when the input has no revision attribute, where
            // SolidWorks always reports its own version.
            var app = new App { Revision = (string)root.Attribute("revision") ?? "" };
            // <parts file="..."/> reads the parts of another input file, beside this one.
            var parts = root.Elements("parts").SelectMany(f => XDocument.Load(new Uri(new Uri(input.BaseUri), (string)f.Attribute("file")).LocalPath).Root.Elements("part"));
            foreach (var x in parts.Concat(root.Elements("part"))) app.Documents.Add(LoadPart(app, x));
            foreach (var x in root.Elements("drawing")) app.Documents.Add(LoadDrawing(app, x));
            app.Active = app.Documents.FirstOrDefault(d => d.Path == (string)root.Attribute("active"));
            foreach (var x in root.Elements("pick")) app.Picks.Enqueue(doc => app.Pick(doc, x));
            return app;
        }

        static double[] Numbers(XAttribute a) => a == null ? null : ((string)a).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        static double Number(XElement x, string name) => (double?)x.Attribute(name) ?? 0;
        static double[] ScaleOf(XElement x) => ((string)x.Attribute("scale") ?? "1:1").Split(':').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        static bool Flag(XElement x, string name) => (bool?)x.Attribute(name) ?? false;

        static CurveItem Curve(XElement x)
        {
            var line = Numbers(x.Attribute("line"));
            if (line != null) return CurveItem.Line(line.Take(3).ToArray(), line.Skip(3).ToArray());
            var circle = Numbers(x.Attribute("circle"));
            return CurveItem.Circle(circle.Take(3).ToArray(), circle[3]);
        }

        static Part LoadPart(App app, XElement x)
        {
            var part = new Part(app, (string)x.Attribute("path"), (string)x.Attribute("title"))
            {
                Material = (string)x.Attribute("material") ?? "", Database = (string)x.Attribute("database") ?? "",
                ConfigName = (string)x.Attribute("configuration") ?? "Default", Mass = Number(x, "mass"),
                BoxMin = Numbers(x.Element("box")?.Attribute("min")), BoxMax = Numbers(x.Element("box")?.Attribute("max")),
            };
            foreach (var p in x.Elements("property"))
                ((PropertyManager)part.get_CustomPropertyManager("")).Values[(string)p.Attribute("name")] = (string)p.Attribute("value");
            foreach (var b in x.Elements("body"))
            {
                var body = new BodyItem { SheetMetal = Flag(b, "sheetMetal") };
                body.Faces.AddRange(b.Elements("face").Select(f => new FaceItem { Area = Number(f, "area"), Cylinder = Numbers(f.Attribute("cylinder")) }));
                body.Edges.AddRange(b.Elements("edge").Select(e => new EdgeItem
                {
                    Doc = part, Curve = Curve(e),
                    Faces = (Numbers(e.Attribute("faces")) ?? new double[0]).Select(i => body.Faces[(int)i]).ToList(),
                }));
                part.Bodies.Add(body);
            }
            foreach (var f in x.Elements("feature"))
            {
                var feature = new FeatureItem
                {
                    Doc = part, Name = (string)f.Attribute("name"), TypeName = (string)f.Attribute("type"),
                    Suppressed = Flag(f, "suppressed"), Hidden = Flag(f, "hidden"), RolledBack = Flag(f, "rolledBack"), Failed = Flag(f, "failed"),
                    Parents = ((string)f.Attribute("parents") ?? "").Split(',').Select(n => part.Features.FirstOrDefault(p => p.Name == n.Trim())).Where(p => p != null).ToList(),
                };
                if (feature.TypeName == "SheetMetal")
                    feature.Definition = new SheetMetalData { Thickness = Number(f, "thickness"), BendRadius = Number(f, "bendRadius"), KFactor = Number(f, "kFactor") };
                if (feature.TypeName == "FlatPattern")
                    feature.Definition = new FlatPatternData { FixedFace2 = f.Attribute("fixedFace") == null ? null : part.Bodies[0].Faces[(int)f.Attribute("fixedFace")] };
                if (feature.TypeName == "ProfileFeature")
                {
                    var sketch = feature.Sketch = new SketchItem { Name = feature.Name, Status = (int?)f.Attribute("status") ?? 2 };
                    sketch.Contours.AddRange(f.Elements("contour").Select(c => Flag(c, "closed")));
                    foreach (var s in f.Elements("segment")) sketch.Add(s.Attribute("line") != null ? "Line" : "Arc", Curve(s), (string)s.Attribute("name"));
                    sketch.Dims.AddRange(f.Elements("dimension").Select(d => new DimensionItem { Doc = part, Name = (string)d.Attribute("name"), Value = Number(d, "value"), Dangling = Flag(d, "dangling") }));
                    for (int i = 1; i < sketch.Dims.Count; i++) sketch.Dims[i - 1].NextInSketch = sketch.Dims[i];
                }
                if (part.Features.Count > 0) part.Features.Last().Next = feature;
                part.Features.Add(feature);
            }
            return part;
        }

        static Drawing LoadDrawing(App app, XElement x)
        {
            var drawing = new Drawing(app, (string)x.Attribute("path"), (string)x.Attribute("title"));
            foreach (var s in x.Elements("sheet"))
            {
                var sheet = drawing.AddSheet((string)s.Attribute("name"), new[] { Number(s, "width"), Number(s, "height") }, 12, (string)s.Attribute("template"));
                sheet.Scale = ScaleOf(s);
                foreach (var v in s.Elements("view"))
                {
                    // A view of a part that the input does not hold has its model not loaded.
                    var part = app.Documents.OfType<Part>().FirstOrDefault(p => p.Path == (string)v.Attribute("part"));
                    var view = drawing.AddView(part, (string)v.Attribute("orientation"), Number(v, "x"), Number(v, "y"), ScaleOf(v));
                    view.Name = (string)v.Attribute("name") ?? view.Name;
                    if (v.Elements("edge").Any())
                        view.Edges = v.Elements("edge").Select(e => new EdgeItem { Doc = drawing, View = view, Curve = Curve(e) }).ToList();
                }
            }
            drawing.Current = drawing.Sheets.FirstOrDefault();
            return drawing;
        }

        /// <summary>
        /// The user clicks: a view (which becomes the active view), a point on the sheet, or a
        /// sketch of a view's model.
        /// </summary>
        void Pick(Document doc, XElement x)
        {
            var drawing = doc as Drawing;
            if (x.Attribute("view") != null && drawing != null)
            {
                var view = drawing.Current.Views.First(v => v.Name == (string)x.Attribute("view"));
                drawing.ActiveView = view;
                doc.Sel.Add(view, 12, view.Position.Concat(new[] { 0.0 }).ToArray(), true);
            }
            else if (x.Attribute("point") != null)
                doc.Sel.Add(drawing?.Current, 19, Numbers(x.Attribute("point")), true);
            else if (x.Attribute("sketch") != null)
            {
                var parts = drawing == null ? new[] { doc } : drawing.Current.Views.Select(v => (Document)v.Part);
                doc.Sel.Add(parts.SelectMany(p => p.Features).First(f => f.Name == (string)x.Attribute("sketch")), 9, null, true);
            }
            Print($"user picks {x.Attributes().First().Name} {x.Attributes().First().Value}");
        }

        /// <summary>Makes this the running SolidWorks that GetActiveObject answers.</summary>
        public void Register()
        {
            Current = this;
            Patch();
        }

        static bool patched;
        static void Patch()
        {
            if (patched) return;
            new Harmony("solidworks.host").Patch(AccessTools.Method(typeof(Marshal), nameof(Marshal.GetActiveObject)),
                prefix: new HarmonyMethod(typeof(App), nameof(GetActiveObjectPrefix)));
            patched = true;
        }

        static bool GetActiveObjectPrefix(string progID, ref object __result)
        {
            if (progID != "SldWorks.Application" || Current == null) return true;
            __result = Current;
            return false;
        }

        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SolidWorksHost.exe <input.xml> <Program.exe | AddIn.dll>");
                return 2;
            }
            string target = Path.GetFullPath(args[1]);
            if (target.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                return RunAddin(Load(args[0]), target);

            // The program runs in a domain of its own, based in its folder, so that its
            // AppDomain.BaseDirectory is its own, as when it is started alone.
            if (AppDomain.CurrentDomain.FriendlyName != "SolidWorks")
            {
                var domain = AppDomain.CreateDomain("SolidWorks", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(target) });
                return domain.ExecuteAssembly(typeof(App).Assembly.Location, args);
            }
            string hostFolder = Path.GetDirectoryName(typeof(App).Assembly.Location);
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string file = Path.Combine(hostFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Load(args[0]).Register();
            return AppDomain.CurrentDomain.ExecuteAssembly(target);
        }

        /// <summary>
        /// The host's part for an add-in: registration, connection, a click on each command (after
        /// asking its enable method), disconnection and unregistration.
        /// </summary>
        static int RunAddin(App app, string dll)
        {
            var type = Assembly.LoadFrom(dll).GetTypes().First(t => t.IsClass && t.GetMethod("ConnectToSW") != null);
            Func<Type, MethodInfo> function = attribute => type.GetMethods().First(m => m.IsDefined(attribute));
            function(typeof(ComRegisterFunctionAttribute)).Invoke(null, new object[] { type });
            PrintAddinKeys(type.GUID);

            dynamic addin = Activator.CreateInstance(type);
            Print($"ConnectToSW: {addin.ConnectToSW(app, 1)}");
            var callbacks = app.AddinCallbacks.GetType();
            foreach (var group in app.Commands.Groups.Values.ToList())
                foreach (var item in group.Items)
                {
                    object enabled = callbacks.GetMethod(item.Enable).Invoke(app.AddinCallbacks, null);
                    Print($"click \"{item.Name}\" (enable {enabled})");
                    if (Convert.ToInt32(enabled) == 1) callbacks.GetMethod(item.Callback).Invoke(app.AddinCallbacks, null);
                }
            Print($"DisconnectFromSW: {addin.DisconnectFromSW()}, command groups left: {app.Commands.Groups.Count}");

            function(typeof(ComUnregisterFunctionAttribute)).Invoke(null, new object[] { type });
            PrintAddinKeys(type.GUID);
            return 0;
        }

        /// <summary>What SolidWorks reads of an add-in from the registry.</summary>
        static void PrintAddinKeys(Guid id)
        {
            using (var key = Registry.LocalMachine.OpenSubKey($"SOFTWARE\\SolidWorks\\Addins\\{{{id}}}"))
            using (var startup = Registry.CurrentUser.OpenSubKey($"Software\\SolidWorks\\AddInsStartup\\{{{id}}}"))
            {
                Print(key == null ? "add-in key: none" : $"add-in key: {string.Join(", ", key.GetValueNames().Select(n => $"{(n == "" ? "(default)" : n)} = {key.GetValue(n)}"))}");
                Print(startup == null ? "startup key: none" : $"startup key: load at startup = {startup.GetValue(null)}");
            }
        }
    }
}
