// SolidWorks stand-in host (SolidWorks is not on this machine): the part model that the host holds
// in memory, as read from its input file: features, sketches, sheet-metal data, bodies, faces,
// edges, curves, annotations and the math objects. Geometry is only what the suite reads.
using System;
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace SolidWorksHost
{
    public class FeatureItem : Feature
    {
        public Document Doc;
        public string TypeName;
        public bool Suppressed, Hidden, RolledBack, Failed;
        public object Definition;
        public SketchItem Sketch;
        public List<FeatureItem> Parents = new List<FeatureItem>();
        public FeatureItem Next;

        public string Name { get; set; }
        public string GetTypeName2() => TypeName;
        public object GetDefinition() => Definition;
        public object GetSpecificFeature2() => (object)Sketch ?? this;
        public Feature GetNextFeature() => Next;
        public bool IsSuppressed() => Suppressed;
        // swVisibilityStateHide is 1, swVisibilityStateShown 2.
        public int Visible => Hidden ? 1 : 2;
        public bool IsRolledBack() => RolledBack;

        public int GetErrorCode2(out bool IsWarning)
        {
            IsWarning = Failed;
            return Failed ? 1 : 0;
        }

        public bool Select2(bool Append, int Mark)
        {
            // Mark is ignored, and a feature that is not a sketch is added with selection type 0
            // rather than the feature's own selection type as SolidWorks reports it.
            Doc.Sel.Add(this, Sketch != null ? (int)swSelectType_e.swSelSKETCHES : 0, null, Append);
            return true;
        }

        public object GetFirstDisplayDimension() => Sketch?.Dims.FirstOrDefault();
        public object GetParents() => Parents.Count > 0 ? Parents.ToArray<object>() : null;
    }

    public class SheetMetalData : SheetMetalFeatureData
    {
        public double BendRadius { get; set; }
        public double Thickness { get; set; }
        public double KFactor { get; set; }
        /// <summary>
        /// Unlike SolidWorks, which rolls the model back so that the feature's selections can be
        /// read, AccessSelections here only returns true and ReleaseSelectionAccess does nothing,
        /// so neither the rollback nor the order of the two calls is imitated.
        /// </summary>
        public bool AccessSelections(object TopDoc, object Component) => true;
        public void ReleaseSelectionAccess() { }
    }

    public class FlatPatternData : FlatPatternFeatureData
    {
        public Face2 FixedFace2 { get; set; }
        public bool AccessSelections(object TopDoc, object Component) => true;
        public void ReleaseSelectionAccess() { }
    }

    /// <summary>
    /// A sketch of a part feature or of a drawing view. New segments are named by kind and count,
    /// "Line1", "Arc1", as SolidWorks names them.
    /// </summary>
    public class SketchItem : Sketch
    {
        public string Name;
        public DrawingView View;
        public int Status = (int)swConstrainedStatus_e.swUnderConstrained;
        public List<bool> Contours = new List<bool>();
        public List<SegmentItem> Segments = new List<SegmentItem>();
        public List<DimensionItem> Dims = new List<DimensionItem>();

        public int GetConstrainedStatus() => Status;
        public object GetSketchContours() => Contours.Select(c => (object)new ContourItem { Closed = c }).ToArray();
        public object GetSketchSegments() => Segments.ToArray<object>();

        public SegmentItem Add(string kind, CurveItem curve, string name = null)
        {
            var segment = new SegmentItem { Sketch = this, Kind = kind, Curve = curve };
            segment.Name = name ?? kind + (Segments.Count(s => s.Kind == kind) + 1);
            Segments.Add(segment);
            return segment;
        }
    }

    public class ContourItem : SketchContour
    {
        public bool Closed;
        public bool IsClosed() => Closed;
    }

    public class SegmentItem : SketchSegment
    {
        public SketchItem Sketch;
        public string Kind, Name;
        public CurveItem Curve;
        public string GetName() => Name;
    }

    public class BodyItem : Body2
    {
        public bool SheetMetal;
        public List<FaceItem> Faces = new List<FaceItem>();
        public List<EdgeItem> Edges = new List<EdgeItem>();
        public bool IsSheetMetal() => SheetMetal;
        public object GetFaces() => Faces.ToArray<object>();
        public object GetEdges() => Edges.ToArray<object>();
    }

    public class FaceItem : Face2, Surface
    {
        public double Area;
        /// <summary>Null for a plane; origin, axis and radius for a cylinder.</summary>
        public double[] Cylinder;
        public double GetArea() => Area;
        public object GetSurface() => this;
        public bool IsPlane() => Cylinder == null;
        public bool IsCylinder() => Cylinder != null;
        public object CylinderParams => Cylinder;
    }

    /// <summary>
    /// An edge of a part body, or the same edge as seen in one drawing view (View set), where a
    /// selection of it lands in the drawing.
    /// </summary>
    public class EdgeItem : Edge, Entity
    {
        public Document Doc;
        public DrawingView View;
        public CurveItem Curve;
        public List<FaceItem> Faces = new List<FaceItem>();

        public Curve GetCurve() => Curve;
        /// <summary>
        /// Only the parameter range is filled; the other fields keep their defaults, unlike
        /// SolidWorks, which also gives the curve's start and end points.
        /// </summary>
        public object GetCurveParams3() => new CurveParams { UMinValue = 0, UMaxValue = Curve.End };
        public object GetTwoAdjacentFaces2() => Faces.Count == 2 ? Faces.ToArray<object>() : null;

        public object Evaluate2(double Parameter, int NumDerivs)
        {
            // NumDerivs is ignored: the result is always the point and the unit tangent, six
            // numbers, whatever number of derivatives is asked for.
            double[] p = Curve.At(Parameter), t = Curve.Tangent(Parameter);
            return new[] { p[0], p[1], p[2], t[0], t[1], t[2] };
        }

        public bool Select2(bool Append, int Mark)
        {
            // Mark is ignored; the pick point is the middle of the parameter range, half the
            // length along a line or the angle π on a circle.
            Doc.Sel.Add(this, (int)swSelectType_e.swSelEDGES, Curve.At(Curve.End / 2), Append);
            return true;
        }
    }

    public class CurveParams : CurveParamData
    {
        public double UMinValue { get; set; }
        public double UMaxValue { get; set; }
    }

    /// <summary>
    /// A line from P0 to P1, parameterised by length, or a full circle in its XY plane,
    /// parameterised by angle.
    /// </summary>
    public class CurveItem : Curve
    {
        public double[] P0, P1, Center;
        public double Radius;

        public static CurveItem Line(double[] a, double[] b) => new CurveItem { P0 = a, P1 = b };
        public static CurveItem Circle(double[] c, double r) => new CurveItem { Center = c, Radius = r };

        public bool IsLine() => Center == null;
        public bool IsCircle() => Center != null;
        public double End => IsLine() ? Vec.Length(Vec.Sub(P1, P0)) : 2 * Math.PI;

        public bool GetEndParams(out double Start, out double End, out bool IsClosed, out bool IsPeriodic)
        {
            Start = 0;
            End = this.End;
            IsClosed = IsPeriodic = IsCircle();
            return true;
        }

        public double GetLength3(double StartParam, double EndParam) => Math.Abs(EndParam - StartParam) * (IsLine() ? 1 : Radius);
        public object Evaluate(double Parameter) => At(Parameter);

        public double[] At(double t) => IsLine()
            ? Vec.Add(P0, Vec.Scale(Tangent(t), t))
            : new[] { Center[0] + Radius * Math.Cos(t), Center[1] + Radius * Math.Sin(t), Center[2] };

        public double[] Tangent(double t) => IsLine()
            ? Vec.Scale(Vec.Sub(P1, P0), 1 / End)
            : new[] { -Math.Sin(t), Math.Cos(t), 0 };
    }

    /// <summary>
    /// A note or a display dimension; both are annotations of a drawing view or sheet.
    /// </summary>
    public abstract class AnnotationItem : Annotation
    {
        public Document Doc;
        public double[] Position = new double[3];
        protected abstract int Kind { get; }
        int IAnnotation.GetType() => Kind;

        public bool SetPosition(double X, double Y, double Z)
        {
            Position = new[] { X, Y, Z };
            App.Print($"{this} moved to {App.Xy(Position)}");
            return true;
        }

        public bool Select3(bool AppendFlag, object Data)
        {
            // Data is ignored, and the annotation is added with selection type 0 rather than the
            // note or dimension selection type that SolidWorks reports.
            Doc.Sel.Add(this, 0, Position, AppendFlag);
            return true;
        }
    }

    public class NoteItem : AnnotationItem, Note
    {
        public string Text;
        protected override int Kind => (int)swAnnotationType_e.swNote;
        public Annotation GetAnnotation() => this;
        public override string ToString() => $"note \"{Text.Split('\n')[0].Trim()} …\"";
    }

    public class DimensionItem : AnnotationItem, DisplayDimension, Dimension
    {
        public string Name;
        public double Value;
        public bool Dangling;
        public DimensionItem NextInSketch;
        protected override int Kind => (int)swAnnotationType_e.swDisplayDimension;
        public Dimension GetDimension2(int Index) => this;
        public object GetNext() => NextInSketch;
        /// <summary>
        /// WhichConfigurations and ConfigNames are ignored, so one value comes back as if there
        /// were a single configuration.
        /// </summary>
        public object GetSystemValue3(int WhichConfigurations, object ConfigNames) => Dangling ? null : new[] { Value };
        public override string ToString() => $"dimension {Name} = {App.F(Value)}";
    }

    public class MathUtil : MathUtility
    {
        public MathPoint CreatePoint(object ArrayDataIn) => new MathPointItem { V = (double[])ArrayDataIn };
        public MathVector CreateVector(object ArrayDataIn) => new MathVectorItem { V = (double[])ArrayDataIn };
    }

    /// <summary>
    /// A drawing view's model-to-view transform: scale, then rotation about Z, then the move to the
    /// view's position on the sheet.
    /// </summary>
    public class TransformItem : MathTransform
    {
        /// <summary>
        /// Unlike a SolidWorks MathTransform, which holds a full rotation matrix, this one turns
        /// only about Z, so a view whose model needs any other rotation is not modelled.
        /// </summary>
        public double Scale, Angle;
        public double[] Offset;

        public double[] Apply(double[] v, bool move)
        {
            double c = Math.Cos(Angle), s = Math.Sin(Angle);
            var r = new[] { Scale * (c * v[0] - s * v[1]), Scale * (s * v[0] + c * v[1]), Scale * v[2] };
            return move ? Vec.Add(r, Offset) : r;
        }
    }

    public class MathPointItem : MathPoint
    {
        public double[] V;
        public object ArrayData => V.Clone();
        public MathPoint MultiplyTransform(MathTransform Transform) => new MathPointItem { V = ((TransformItem)Transform).Apply(V, true) };
        public MathPoint AddVector(MathVector VectorIn) => new MathPointItem { V = Vec.Add(V, ((MathVectorItem)VectorIn).V) };
    }

    public class MathVectorItem : MathVector
    {
        public double[] V;
        public MathVector MultiplyTransform(MathTransform Transform) => new MathVectorItem { V = ((TransformItem)Transform).Apply(V, false) };
        public MathVector Normalise() => Scale(1 / Vec.Length(V));
        public MathVector Scale(double Value) => new MathVectorItem { V = Vec.Scale(V, Value) };

        public MathVector Cross(MathVector VectorIn)
        {
            double[] b = ((MathVectorItem)VectorIn).V;
            return new MathVectorItem { V = new[] { V[1] * b[2] - V[2] * b[1], V[2] * b[0] - V[0] * b[2], V[0] * b[1] - V[1] * b[0] } };
        }
    }

    static class Vec
    {
        public static double[] Add(double[] a, double[] b) => new[] { a[0] + b[0], a[1] + b[1], a[2] + (b.Length > 2 ? b[2] : 0) };
        public static double[] Sub(double[] a, double[] b) => new[] { a[0] - b[0], a[1] - b[1], a[2] - b[2] };
        public static double[] Scale(double[] a, double k) => new[] { a[0] * k, a[1] * k, a[2] * k };
        public static double Length(double[] a) => Math.Sqrt(a[0] * a[0] + a[1] * a[1] + a[2] * a[2]);
    }
}
