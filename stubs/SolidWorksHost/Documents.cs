// SolidWorks stand-in host (SolidWorks is not on this machine): the open documents, held in
// memory. What a member creates is added to its document and printed in one line; what a member
// reads comes from the document.
using System;
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SolidWorksHost
{
    /// <summary>
    /// Keeps open parts and drawings in memory, so the SolidWorks calls made against it change
    /// these lists and print a line through App instead of driving SolidWorks. Document acts as its
    /// own extension, configuration manager and configuration. Selection, sketch editing and custom
    /// properties hang off it, and Drawing adds sheets and views. Many arguments that SolidWorks
    /// honours are ignored here.
    /// </summary>
    public abstract class Document : ModelDoc2, ModelDocExtension, ConfigurationManager, Configuration
    {
        public App App;
        public string Path, Title, ConfigName = "Default";
        public Selection Sel;
        public SketchEditor Sketcher;
        public SketchItem OpenSketch;
        public List<FeatureItem> Features = new List<FeatureItem>();
        public Dictionary<string, PropertyManager> Properties = new Dictionary<string, PropertyManager>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<int, bool> Toggles = new Dictionary<int, bool>();
        public double Mass;

        protected Document(App app, string path, string title)
        {
            App = app;
            Path = path;
            Title = title;
            Sel = new Selection(this);
            Sketcher = new SketchEditor(this);
        }

        protected abstract int Kind { get; }
        int ModelDoc2.GetType() => Kind;
        public string GetPathName() => Path;
        public string GetTitle() => Title;
        public ModelDocExtension Extension => this;
        public SelectionMgr SelectionManager => Sel;
        public SketchManager SketchManager => Sketcher;
        public ConfigurationManager ConfigurationManager => this;
        public Configuration ActiveConfiguration => this;
        public string Name => ConfigName;
        /// <summary>
        /// Only the single name in ConfigName is listed, unlike SolidWorks, which lists every
        /// configuration of the model.
        /// </summary>
        public object GetConfigurationNames() => new[] { ConfigName };
        /// <summary>
        /// The All flag is ignored, and every selected item is cleared.
        /// </summary>
        public void ClearSelection2(bool All) => Sel.Items.Clear();
        public void InsertSketch2(bool UpdateEditRebuild) => Sketcher.InsertSketch(UpdateEditRebuild);
        public SketchSegment CreateLine2(double X1, double Y1, double Z1, double X2, double Y2, double Z2) => Sketcher.Add("Line", CurveItem.Line(new[] { X1, Y1, Z1 }, new[] { X2, Y2, Z2 }));
        public Feature FirstFeature() => Features.FirstOrDefault();
        /// <summary>
        /// Does nothing here, while SolidWorks redraws the graphics window.
        /// </summary>
        public void GraphicsRedraw2() { }

        public void EditSketch()
        {
            OpenSketch = Sel.ItemsOf<FeatureItem>().FirstOrDefault(f => f.Sketch != null)?.Sketch;
            if (OpenSketch != null) App.Print($"editing sketch \"{OpenSketch.Name}\" of \"{Title}\"");
        }

        /// <summary>
        /// Only prints and returns true; nothing is recomputed, unlike a SolidWorks rebuild.
        /// </summary>
        public bool EditRebuild3()
        {
            App.Print($"\"{Title}\" rebuilt");
            return true;
        }

        /// <summary>
        /// TopOnly is ignored.
        /// </summary>
        public bool ForceRebuild3(bool TopOnly) => EditRebuild3();

        public bool SetUserPreferenceToggle(int UserPreferenceValue, bool OnFlag)
        {
            // Only records the value, and nothing in this file reads it back.
            Toggles[UserPreferenceValue] = OnFlag;
            return true;
        }

        /// <summary>Only the mass, index 5, is given by the input file.</summary>
        public object GetMassProperties2(ref int Status)
        {
            // Status is always 0, and the array has six entries with zeros before the mass, where
            // SolidWorks also fills the center of mass, volume, area and moments.
            Status = 0;
            return new double[] { 0, 0, 0, 0, 0, Mass };
        }

        /// <summary>
        /// From an edge to a cylindrical face: the least distance of points along the edge to the
        /// cylinder, which the input file gives without bounds; -1, no solution, for other objects.
        /// </summary>
        public double ClosestDistance(object Object1, object Object2, out object Point1, out object Point2)
        {
            // Point2 always stays null and Point1 is a sampled edge point, while SolidWorks gives
            // the closest points on both objects.
            Point1 = Point2 = null;
            if (!(Object1 is EdgeItem edge) || !(Object2 is FaceItem face) || face.Cylinder == null) return -1;
            double[] c = face.Cylinder;
            double best = -1;
            // The edge is sampled at 360 steps, so the distance is approximate.
            for (int i = 0; i < 360; i++)
            {
                double[] p = edge.Curve.At(edge.Curve.End * i / 360), v = Vec.Sub(p, c);
                double along = v[0] * c[3] + v[1] * c[4] + v[2] * c[5], toAxis = Math.Sqrt(Math.Max(0, Math.Pow(Vec.Length(v), 2) - along * along));
                double d = Math.Abs(toAxis - c[6]);
                if (best < 0 || d < best) { best = d; Point1 = p; }
            }
            return best;
        }

        public virtual Note InsertNote(string Text) => null;
        public virtual object AddDimension2(double X, double Y, double Z) => null;
        /// <summary>
        /// Direction is dropped.
        /// </summary>
        public object AddDimension(double X, double Y, double Z, int Direction) => AddDimension2(X, Y, Z);

        // ModelDocExtension
        public bool SelectByID2(string Name, string Type, double X, double Y, double Z, bool Append, int Mark, object Callout, int SelectOption)
        {
            // Mark, Callout and SelectOption are ignored, and only the types that Find handles can
            // be selected, while SolidWorks selects any entity type by name.
            var (item, type) = Find(Name, Type);
            if (item == null) return false;
            Sel.Add(item, type, new[] { X, Y, Z }, Append);
            return true;
        }

        /// <summary>
        /// Base documents find only sketch features; any other type string selects nothing.
        /// </summary>
        protected virtual (object, int) Find(string name, string type) =>
            type == "SKETCH" ? (Features.FirstOrDefault(f => f.Name == name && f.Sketch != null), (int)swSelectType_e.swSelSKETCHES) : (null, 0);

        public virtual void GetVisibleBox(out MathPoint Min, out MathPoint Max) => Min = Max = null;
        public virtual bool AlignDimensions(int AlignType, double Gap) => false;

        public CustomPropertyManager get_CustomPropertyManager(string ConfigName)
        {
            if (!Properties.TryGetValue(ConfigName, out var manager))
                Properties[ConfigName] = manager = new PropertyManager { Doc = this, Scope = ConfigName };
            return manager;
        }
    }

    public class Part : Document, PartDoc
    {
        public string Material, Database;
        public List<BodyItem> Bodies = new List<BodyItem>();
        public double[] BoxMin, BoxMax;

        public Part(App app, string path, string title) : base(app, path, title) { }
        protected override int Kind => (int)swDocumentTypes_e.swDocPART;
        /// <summary>
        /// BodyType and BVisibleOnly are ignored; every body is returned, or null when there are
        /// none.
        /// </summary>
        public object GetBodies2(int BodyType, bool BVisibleOnly) => Bodies.Count > 0 ? Bodies.ToArray<object>() : null;

        public string GetMaterialPropertyName2(string ConfigName, out string Database)
        {
            Database = this.Database;
            return Material;
        }

        public string GetMaterialPropertyName(out string Database) => GetMaterialPropertyName2(ConfigName, out Database);

        public override void GetVisibleBox(out MathPoint Min, out MathPoint Max)
        {
            Min = BoxMin == null ? null : new MathPointItem { V = BoxMin };
            Max = BoxMax == null ? null : new MathPointItem { V = BoxMax };
        }
    }

    public class Drawing : Document, DrawingDoc
    {
        public List<SheetItem> Sheets = new List<SheetItem>();
        public SheetItem Current;
        public DrawingView ActiveView;
        int viewCount;

        public Drawing(App app, string path, string title) : base(app, path, title) { }
        protected override int Kind => (int)swDocumentTypes_e.swDocDRAWING;
        public IEnumerable<DrawingView> AllViews => Sheets.SelectMany(s => s.Views);
        public View GetFirstView() => Current.SheetView;
        public Sheet GetCurrentSheet() => Current;

        public SheetItem AddSheet(string name, double[] size, int paperSize, string template)
        {
            var sheet = new SheetItem { Drawing = this, Width = size[0], Height = size[1], PaperSize = paperSize, Template = template };
            sheet.SheetView = new DrawingView { Name = name, Sheet = sheet };
            Sheets.Add(sheet);
            Current = sheet;
            ActiveView = null;
            return sheet;
        }

        public DrawingView AddView(Part part, string orientation, double x, double y, double[] scale)
        {
            var view = new DrawingView { Name = "Drawing View" + ++viewCount, Sheet = Current, Part = part, Orientation = orientation, position = new[] { x, y }, Ratio = scale };
            Current.Views.Add(view);
            return view;
        }

        public bool ActivateView(string ViewName)
        {
            ActiveView = Current.Views.FirstOrDefault(v => v.Name == ViewName);
            return ActiveView != null;
        }

        public bool ActivateSheet(string Name)
        {
            var sheet = Sheets.FirstOrDefault(s => s.GetName() == Name);
            if (sheet == null) return false;
            Current = sheet;
            ActiveView = null;
            return true;
        }

        public bool NewSheet3(string Name, int PaperSize, int TemplateIn, double Scale1, double Scale2, bool FirstAngle, string TemplateName, double Width, double Height, string PropertyViewName)
        {
            // FirstAngle and PropertyViewName are ignored, so the sheet keeps its first-angle
            // default.
            var sheet = AddSheet(Name, App.PaperSize(TemplateName, PaperSize, Width, Height), PaperSize, TemplateName);
            sheet.TemplateIn = TemplateIn;
            sheet.Scale = new[] { Scale1, Scale2 };
            App.Print($"sheet \"{Name}\" added to \"{Title}\": {App.F(sheet.Width)} x {App.F(sheet.Height)}, scale {App.Ratio(sheet.Scale)}");
            return true;
        }

        Part Model(string path)
        {
            var part = App.Documents.OfType<Part>().FirstOrDefault(d => string.Equals(d.Path, path, StringComparison.OrdinalIgnoreCase));
            if (part == null) App.Print($"model \"{path}\" is not open");
            return part;
        }

        public View CreateDrawViewFromModelView3(string ModelName, string ViewName, double LocX, double LocY, double LocZ)
        {
            var part = Model(ModelName);
            if (part == null) return null;
            var view = AddView(part, ViewName, LocX, LocY, Current.Scale);
            App.Print($"{view} ({ViewName}) of \"{part.Title}\" at {App.Xy(view.Position)}, scale {App.Ratio(view.Ratio)}, on \"{Current.GetName()}\"");
            return view;
        }

        DrawingView SelectedView => Sel.ItemsOf<DrawingView>().FirstOrDefault(v => v.Part != null);
        SegmentItem SelectedSegment(string kind) => Sel.ItemsOf<SegmentItem>().FirstOrDefault(s => s.Kind == kind && s.Sketch.View != null);

        public View CreateUnfoldedViewAt3(double X, double Y, double Z, bool NotAligned)
        {
            var parent = SelectedView;
            if (parent == null) return null;
            var view = AddView(parent.Part, "unfolded", X, Y, parent.Ratio);
            App.Print($"{view} unfolded from \"{parent.Name}\" at {App.Xy(view.Position)}");
            return view;
        }

        public View CreateFlatPatternViewFromModelView3(string ModelName, string ConfigName, double LocX, double LocY, double LocZ, bool HideBendLines, bool FlipView)
        {
            var part = Model(ModelName);
            // ConfigName, HideBendLines and FlipView are ignored.
            if (part == null || !part.Features.Any(f => f.TypeName == "FlatPattern")) return null;
            var view = AddView(part, "flat pattern", LocX, LocY, Current.Scale);
            App.Print($"{view} (flat pattern of \"{part.Title}\") at {App.Xy(view.Position)} on \"{Current.GetName()}\"");
            return view;
        }

        public View CreateFlatPatternViewFromModelView(string ModelName, string ConfigName, double LocX, double LocY, double LocZ) =>
            CreateFlatPatternViewFromModelView3(ModelName, ConfigName, LocX, LocY, LocZ, false, false);

        public View CreateSectionViewAt5(double X, double Y, double Z, string SectionLabel, int Options, object ExcludedComponents, double SectionDepth)
        {
            // Options, ExcludedComponents and SectionDepth are ignored.
            var line = SelectedSegment("Line");
            if (line == null) return null;
            var view = AddView(line.Sketch.View.Part, "section", X, Y, Current.Scale);
            view.Name = $"Section View {SectionLabel}-{SectionLabel}";
            view.Profile = line;
            App.Print($"{view} cut along {line.Name} of \"{line.Sketch.View.Name}\" at {App.Xy(view.Position)}, scale {App.Ratio(view.Ratio)}");
            return view;
        }

        public View CreateDetailViewAt3(double X, double Y, double Z, int Style, double Scale1, double Scale2, string LabelIn, int Showtype, bool FullOutline)
        {
            // Style, Showtype and FullOutline are ignored.
            var circle = SelectedSegment("Arc");
            if (circle == null) return null;
            var view = AddView(circle.Sketch.View.Part, "detail", X, Y, new[] { Scale1, Scale2 });
            view.Name = $"Detail View {LabelIn}";
            view.Profile = circle;
            App.Print($"{view} inside {circle.Name} of \"{circle.Sketch.View.Name}\" at {App.Xy(view.Position)}, scale {App.Ratio(view.Ratio)}");
            return view;
        }

        /// <summary>
        /// JaggedOutline, NoOutline and ShapeIntensity are dropped.
        /// </summary>
        public View CreateDetailViewAt4(double X, double Y, double Z, int Style, double Scale1, double Scale2, string LabelIn, int Showtype, bool FullOutline, bool JaggedOutline, bool NoOutline, int ShapeIntensity) =>
            CreateDetailViewAt3(X, Y, Z, Style, Scale1, Scale2, LabelIn, Showtype, FullOutline);

        /// <summary>
        /// Imports the display dimensions of the views' models into all views of the sheet, or into
        /// the active view; a dimension already imported into a view is not imported again.
        /// </summary>
        public bool InsertModelAnnotations3(int Option, int Types, bool AllViews, bool DuplicateDims, bool HiddenFeatureDims, bool UsePlacementInSketch)
        {
            // Option, Types, DuplicateDims, HiddenFeatureDims and UsePlacementInSketch are
            // ignored; only the sketch dimensions of features are imported.
            int added = 0;
            foreach (var view in AllViews ? Current.Views : Enumerable.Repeat(ActiveView, ActiveView == null ? 0 : 1))
            {
                foreach (var dim in view.Part?.Features.Where(f => f.Sketch != null).SelectMany(f => f.Sketch.Dims) ?? Enumerable.Empty<DimensionItem>())
                {
                    if (view.Annotations.OfType<DimensionItem>().Any(d => d.Name == dim.Name)) continue;
                    view.Annotations.Add(new DimensionItem { Doc = this, Name = dim.Name, Value = dim.Value });
                    App.Print($"model dimension {dim.Name} = {App.F(dim.Value)} inserted into \"{view.Name}\"");
                    added++;
                }
            }
            return added > 0;
        }

        public bool DrawingViewRotate(double NewAngle)
        {
            var view = SelectedView;
            if (view == null) return false;
            view.Angle += NewAngle;
            App.Print($"{view} rotated to {App.F(view.Angle * 180 / Math.PI)}°");
            return true;
        }

        public override Note InsertNote(string Text)
        {
            var note = new NoteItem { Doc = this, Text = Text };
            var view = ActiveView ?? Current.SheetView;
            view.Annotations.Add(note);
            App.Print($"{note} inserted into \"{view.Name}\"");
            return note;
        }

        /// <summary>Dimensions the selected edge, in the view that the edge was taken from.</summary>
        public override object AddDimension2(double X, double Y, double Z)
        {
            var edge = Sel.ItemsOf<EdgeItem>().FirstOrDefault();
            var view = edge?.View ?? ActiveView;
            if (edge == null || view == null) return null;
            var curve = edge.Curve;
            var dim = new DimensionItem { Doc = this, Name = "D" + (view.Annotations.Count + 1), Value = curve.IsLine() ? curve.End : 2 * curve.Radius, Position = new[] { X, Y, Z } };
            view.Annotations.Add(dim);
            App.Print($"{dim} added to \"{view.Name}\" at {App.Xy(dim.Position)}");
            return dim;
        }

        /// <summary>Arranges the selected dimensions, or every dimension of the drawing when none is selected.</summary>
        public override bool AlignDimensions(int AlignType, double Gap)
        {
            // AlignType and Gap are ignored and no dimension is moved; only a count is printed.
            var dims = Sel.ItemsOf<DimensionItem>().ToList();
            if (dims.Count == 0) dims = AllViews.SelectMany(v => v.Annotations).OfType<DimensionItem>().ToList();
            if (dims.Count == 0) return false;
            App.Print($"{dims.Count} dimension(s) auto-arranged");
            return true;
        }

        /// <summary>
        /// DRAWINGVIEW by view name, SKETCH by its name "sketch@model-N@view" (the sketch feature of
        /// that view's model), SKETCHSEGMENT by segment name in the sketches of the sheet's views.
        /// </summary>
        protected override (object, int) Find(string name, string type)
        {
            switch (type)
            {
                case "DRAWINGVIEW":
                    return (Current.Views.FirstOrDefault(v => v.Name == name), (int)swSelectType_e.swSelDRAWINGVIEWS);
                case "SKETCH":
                    var parts = name.Split('@');
                    var view = Current.Views.FirstOrDefault(v => v.Name == parts.Last());
                    return (view?.Part?.Features.FirstOrDefault(f => f.Name == parts[0] && f.Sketch != null), (int)swSelectType_e.swSelSKETCHES);
                case "SKETCHSEGMENT":
                    return (Current.Views.Where(v => v.Sketch != null).SelectMany(v => v.Sketch.Segments).FirstOrDefault(s => s.Name == name), (int)swSelectType_e.swSelSKETCHSEGS);
            }
            return (null, 0);
        }
    }

    public class SheetItem : Sheet
    {
        public Drawing Drawing;
        public DrawingView SheetView;
        public List<DrawingView> Views = new List<DrawingView>();
        public double Width, Height;
        public int PaperSize, TemplateIn;
        public string Template;
        public double[] Scale = { 1, 1 };
        public bool FirstAngle = true;
        public string CustomPropertyView { get; set; } = "";

        public string GetName() => SheetView.Name;

        public bool SetName(string NameIn)
        {
            App.Print($"sheet \"{SheetView.Name}\" renamed to \"{NameIn}\"");
            SheetView.Name = NameIn;
            return true;
        }

        public bool SetScale(double Numerator, double Denominator, bool FirstAngle, bool Reserved)
        {
            Scale = new[] { Numerator, Denominator };
            this.FirstAngle = FirstAngle;
            App.Print($"sheet \"{GetName()}\" scale {App.Ratio(Scale)}");
            return true;
        }

        public object GetProperties() => new double[] { PaperSize, TemplateIn, Scale[0], Scale[1], FirstAngle ? 1 : 0, Width, Height };

        public int GetSize(ref double Width, ref double Height)
        {
            Width = this.Width;
            Height = this.Height;
            return PaperSize;
        }

        public void SetTemplateName(string TemplateIn) => Template = TemplateIn;

        /// <summary>
        /// Only prints and returns 0, and no template file is read.
        /// </summary>
        public int ReloadTemplate(bool KeepModifications)
        {
            App.Print($"sheet \"{GetName()}\" format reloaded from \"{Template}\"");
            return 0;
        }
    }

    /// <summary>
    /// A drawing view, or the sheet itself (no Part), which GetFirstView returns before the views.
    /// </summary>
    public class DrawingView : View
    {
        public SheetItem Sheet;
        public Part Part;
        public string Orientation;
        public double[] Ratio = { 1, 1 };
        public double Angle;
        public int DisplayMode;
        public List<EdgeItem> Edges;
        /// <summary>The sketch line or circle that a section or detail view was made from.</summary>
        public SegmentItem Profile;
        public SketchItem Sketch;
        public List<AnnotationItem> Annotations = new List<AnnotationItem>();
        internal double[] position = { 0, 0 };
        int useSheetScale;

        public string Name { get; set; }
        public bool UseParentScale { get; set; }
        public bool ShowSheetMetalBendNotes { get; set; } = true;
        public ModelDoc2 ReferencedDocument => Part;
        public string GetReferencedModelName() => Part?.Path;
        public override string ToString() => $"view \"{Name}\"";

        public View GetNextView() => this == Sheet.SheetView ? Sheet.Views.FirstOrDefault() : Sheet.Views.ElementAtOrDefault(Sheet.Views.IndexOf(this) + 1);

        /// <summary>1 makes the view follow the sheet's scale.</summary>
        public int UseSheetScale
        {
            get => useSheetScale;
            set { useSheetScale = value; if (value == 1) Ratio = (double[])Sheet.Scale.Clone(); }
        }

        public double[] ScaleRatio
        {
            get => (double[])Ratio.Clone();
            set { Ratio = new[] { value[0], value[1] }; App.Print($"{this} scale {App.Ratio(Ratio)}"); }
        }

        public double[] Position
        {
            get => (double[])position.Clone();
            set { position = new[] { value[0], value[1] }; App.Print($"{this} moved to {App.Xy(position)}"); }
        }

        // Called late-bound by the section and detail view tool.
        public void SetScale2(double Numerator, double Denominator) => ScaleRatio = new[] { Numerator, Denominator };
        public double[] GetScale() => ScaleRatio;

        // Called late-bound by the drawing view creator.
        public bool SetName2(string NewName)
        {
            App.Print($"{this} renamed to \"{NewName}\"");
            Name = NewName;
            return true;
        }

        public bool SetDisplayMode3(bool UseParent, int Mode, bool Facetted, bool Edges)
        {
            // UseParent, Facetted and Edges are ignored, and only Mode is stored.
            DisplayMode = Mode;
            return true;
        }

        /// <summary>The view's own edges from the input file, else every edge of its model's bodies.</summary>
        public object[] GetVisibleEntities2(object Component, int Type)
        {
            if (Edges == null && Part != null)
                Edges = Part.Bodies.SelectMany(b => b.Edges).Select(e => new EdgeItem { Doc = Sheet.Drawing, View = this, Curve = e.Curve, Faces = e.Faces }).ToList();
            return Edges != null && Edges.Count > 0 ? Edges.ToArray<object>() : null;
        }

        public MathTransform ModelToViewTransform => new TransformItem { Scale = Ratio[0] / Ratio[1], Angle = Angle, Offset = new[] { position[0], position[1], 0 } };
        public Sketch GetSketch() => Sketch ?? (Sketch = new SketchItem { Name = "Sketch of " + Name, View = this });
        public object GetAnnotations() => Annotations.Count > 0 ? Annotations.ToArray<object>() : null;
    }

    /// <summary>
    /// The selection of a document. While the program polls it for the user's next pick, each poll
    /// hands out one pick of the input file.
    /// </summary>
    public class Selection : SelectionMgr
    {
        public class Selected { public object Item; public int Type; public double[] Point; }
        public readonly List<Selected> Items = new List<Selected>();
        readonly Document doc;

        public Selection(Document doc) { this.doc = doc; }

        public void Add(object item, int type, double[] point, bool append)
        {
            if (!append) Items.Clear();
            Items.Add(new Selected { Item = item, Type = type, Point = point });
        }

        public int GetSelectedObjectCount2(int Mark)
        {
            // Each poll first runs one queued pick from App.Picks, so counting can change the
            // selection, which the SolidWorks count never does; Mark is ignored.
            if (doc.App.Picks.Count > 0) doc.App.Picks.Dequeue()(doc);
            return Items.Count;
        }

        public IEnumerable<T> ItemsOf<T>() => Items.Select(s => s.Item).OfType<T>();
        Selected At(int index) => Items.ElementAtOrDefault(index - 1);
        public object GetSelectedObject6(int Index, int Mark) => At(Index)?.Item;
        public int GetSelectedObjectType3(int Index, int Mark) => At(Index)?.Type ?? 0;
        public object GetSelectionPoint2(int Index, int Mark) => At(Index)?.Point;
    }

    public class SketchEditor : SketchManager
    {
        readonly Document doc;
        public SketchEditor(Document doc) { this.doc = doc; }

        /// <summary>Opens a sketch in the active view (or the sheet), or closes the open one.</summary>
        public void InsertSketch(bool UpdateEditRebuild)
        {
            if (doc.OpenSketch != null)
            {
                App.Print($"sketch \"{doc.OpenSketch.Name}\" closed");
                doc.OpenSketch = null;
            }
            else if (doc is Drawing drawing)
            {
                doc.OpenSketch = (SketchItem)(drawing.ActiveView ?? drawing.Current.SheetView).GetSketch();
                App.Print($"sketch \"{doc.OpenSketch.Name}\" opened");
            }
        }

        public SegmentItem Add(string kind, CurveItem curve)
        {
            if (doc.OpenSketch == null) return null;
            var segment = doc.OpenSketch.Add(kind, curve);
            doc.Sel.Add(segment, (int)swSelectType_e.swSelSKETCHSEGS, curve.At(0), false);
            App.Print($"{kind.ToLower()} {segment.Name} sketched in \"{doc.OpenSketch.Name}\" from {App.Xy(curve.P0 ?? curve.Center)}");
            return segment;
        }

        public SketchSegment CreateCircleByRadius(double XC, double YC, double Zc, double Radius) => Add("Arc", CurveItem.Circle(new[] { XC, YC, Zc }, Radius));

        /// <summary>Copies the segments of the selected sketch into the open sketch.</summary>
        public bool SketchUseEdge3(bool Chain, bool InnerLoops)
        {
            var source = doc.Sel.ItemsOf<FeatureItem>().FirstOrDefault(f => f.Sketch != null)?.Sketch;
            if (doc.OpenSketch == null || source == null) return false;
            foreach (var segment in source.Segments)
                doc.OpenSketch.Add(segment.Kind, segment.Curve);
            App.Print($"{source.Segments.Count} entities of \"{source.Name}\" converted into \"{doc.OpenSketch.Name}\"");
            return true;
        }

        public int FullyDefineSketch(bool Dimensions, bool Relations, int RelationsTypes, bool ChainDimensions, int HorizontalScheme, object HorizontalDatum, int VerticalScheme, object VerticalDatum, int DimPlacement, int BalancedScheme)
        {
            // All options are ignored: no dimensions or relations are added, and the sketch is
            // only marked fully constrained.
            if (doc.OpenSketch == null) return 1;
            doc.OpenSketch.Status = (int)swConstrainedStatus_e.swFullyConstrained;
            App.Print($"sketch \"{doc.OpenSketch.Name}\" fully defined");
            return 0;
        }
    }

    public class PropertyManager : CustomPropertyManager
    {
        public Document Doc;
        public string Scope;
        public Dictionary<string, string> Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public int Add3(string FieldName, int FieldType, string FieldValue, int OverwriteExisting)
        {
            // FieldType is ignored, and every value is kept as text.
            if (Values.ContainsKey(FieldName) && OverwriteExisting == (int)swCustomPropertyAddOption_e.swCustomPropertyOnlyIfNew) return 1;
            Values[FieldName] = FieldValue;
            App.Print($"custom property \"{FieldName}\" = \"{FieldValue}\" on \"{Doc.Title}\"{(Scope == "" ? "" : $" ({Scope})")}");
            return 0;
        }

        public void Get2(string FieldName, out string ValOut, out string ResolvedValOut) =>
            ValOut = ResolvedValOut = Values.TryGetValue(FieldName, out var value) ? value : "";
    }

    public class CommandManagerItem : CommandManager
    {
        public Dictionary<int, CommandGroupItem> Groups = new Dictionary<int, CommandGroupItem>();

        public bool RemoveCommandGroup(int UserID)
        {
            if (!Groups.Remove(UserID)) return false;
            App.Print($"command group {UserID} removed");
            return true;
        }

        public CommandGroup CreateCommandGroup2(int UserID, string Title, string ToolTip, string Hint, int Position, bool IgnorePreviousVersion, ref int Errors)
        {
            // Hint, Position and IgnorePreviousVersion are ignored, and Errors is always 0.
            Errors = 0;
            return Groups[UserID] = new CommandGroupItem { Id = UserID, Title = Title, ToolTip = ToolTip };
        }
    }

    public class CommandGroupItem : CommandGroup
    {
        public class Item { public string Name, ToolTip, Callback, Enable; public int Position, ImageIndex, UserID, MenuTBOption; }
        public int Id;
        public string Title, ToolTip;
        public bool Active;
        public List<Item> Items = new List<Item>();
        public object IconList { get; set; }
        public object MainIconList { get; set; }
        public bool HasToolbar { get; set; }
        public bool HasMenu { get; set; }

        public int AddCommandItem2(string Name, int Position, string HintString, string ToolTip, int ImageListIndex, string CallbackFunction, string EnableMethod, int UserID, int MenuTBOption)
        {
            // HintString is not stored.
            Items.Add(new Item { Name = Name, Position = Position, ToolTip = ToolTip, ImageIndex = ImageListIndex, Callback = CallbackFunction, Enable = EnableMethod, UserID = UserID, MenuTBOption = MenuTBOption });
            return Items.Count - 1;
        }

        public bool Activate()
        {
            Active = true;
            App.Print($"command group {Id} \"{Title}\" ({ToolTip}) active, toolbar {HasToolbar}, menu {HasMenu}, icons {string.Join(", ", (string[])IconList)}");
            foreach (var item in Items)
                App.Print($"  command {item.Position} \"{item.Name}\" ({item.ToolTip}), icon {item.ImageIndex}, menu index {item.UserID}, callback {item.Callback}, enable {item.Enable}");
            return true;
        }
    }
}
