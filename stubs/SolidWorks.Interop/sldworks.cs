// Stand-in declarations of the SolidWorks API (SolidWorks is not on this machine). Only the types
// and members that the suite calls, as interfaces, since one object of the host answers to several
// of them (ModelDoc2 and DrawingDoc or PartDoc, Edge and Entity, View and IView). The running
// stand-in that implements them is stubs/SolidWorksHost. ICommandManager and ISwAddin are declared
// by the add-in (MySolidWorksAddin) itself; GetCommandManager hands out the CommandManager declared here.
namespace SolidWorks.Interop.sldworks
{
    public interface SldWorks
    {
        /// <summary>
        /// ActiveDoc is typed ModelDoc2 in this stub. The SolidWorks interop returns object here,
        /// which callers cast to ModelDoc2, DrawingDoc or PartDoc.
        /// </summary>
        ModelDoc2 ActiveDoc { get; }
        string RevisionNumber();
        void SendMsgToUser(string Message);
        int SendMsgToUser2(string Message, int Icon, int Buttons);
        object NewDocument(string TemplateName, int PaperSize, double Width, double Height);
        /// <summary>
        /// This stub returns MathUtility directly, whereas the interop returns object that must be
        /// cast.
        /// </summary>
        MathUtility GetMathUtility();
        bool SetAddinCallbackInfo2(int ModuleHandle, object AddinCallbacks, int Cookie);
        CommandManager GetCommandManager(int Cookie);
    }

    public interface ModelDoc2
    {
        int GetType();
        string GetPathName();
        string GetTitle();
        ModelDocExtension Extension { get; }
        /// <summary>
        /// SelectionManager is typed SelectionMgr here. The interop property is object and callers
        /// cast it.
        /// </summary>
        SelectionMgr SelectionManager { get; }
        SketchManager SketchManager { get; }
        ConfigurationManager ConfigurationManager { get; }
        void ClearSelection2(bool All);
        void InsertSketch2(bool UpdateEditRebuild);
        void EditSketch();
        SketchSegment CreateLine2(double X1, double Y1, double Z1, double X2, double Y2, double Z2);
        Note InsertNote(string Text);
        object AddDimension2(double X, double Y, double Z);
        bool EditRebuild3();
        bool ForceRebuild3(bool TopOnly);
        void GraphicsRedraw2();
        bool SetUserPreferenceToggle(int UserPreferenceValue, bool OnFlag);
        /// <summary>
        /// This stub returns Feature, while the interop's FirstFeature returns object that is cast
        /// to Feature.
        /// </summary>
        Feature FirstFeature();
        object GetMassProperties2(ref int Status);
        object GetConfigurationNames();
        double ClosestDistance(object Object1, object Object2, out object Point1, out object Point2);
    }

    public interface ModelDocExtension
    {
        bool SelectByID2(string Name, string Type, double X, double Y, double Z, bool Append, int Mark, object Callout, int SelectOption);
        void GetVisibleBox(out MathPoint Min, out MathPoint Max);
        bool AlignDimensions(int AlignType, double Gap);
        CustomPropertyManager get_CustomPropertyManager(string ConfigName);
        object AddDimension(double X, double Y, double Z, int Direction);
    }

    public interface PartDoc
    {
        Feature FirstFeature();
        object GetBodies2(int BodyType, bool BVisibleOnly);
        string GetMaterialPropertyName2(string ConfigName, out string Database);
        string GetMaterialPropertyName(out string Database);
    }

    public interface DrawingDoc
    {
        /// <summary>
        /// GetFirstView and GetCurrentSheet are typed View and Sheet in this stub. In the interop
        /// both return object and need a cast.
        /// </summary>
        View GetFirstView();
        Sheet GetCurrentSheet();
        bool ActivateView(string ViewName);
        bool ActivateSheet(string Name);
        bool NewSheet3(string Name, int PaperSize, int TemplateIn, double Scale1, double Scale2, bool FirstAngle, string TemplateName, double Width, double Height, string PropertyViewName);
        View CreateDrawViewFromModelView3(string ModelName, string ViewName, double LocX, double LocY, double LocZ);
        View CreateUnfoldedViewAt3(double X, double Y, double Z, bool NotAligned);
        View CreateFlatPatternViewFromModelView3(string ModelName, string ConfigName, double LocX, double LocY, double LocZ, bool HideBendLines, bool FlipView);
        View CreateFlatPatternViewFromModelView(string ModelName, string ConfigName, double LocX, double LocY, double LocZ);
        View CreateSectionViewAt5(double X, double Y, double Z, string SectionLabel, int Options, object ExcludedComponents, double SectionDepth);
        View CreateDetailViewAt3(double X, double Y, double Z, int Style, double Scale1, double Scale2, string LabelIn, int Showtype, bool FullOutline);
        View CreateDetailViewAt4(double X, double Y, double Z, int Style, double Scale1, double Scale2, string LabelIn, int Showtype, bool FullOutline, bool JaggedOutline, bool NoOutline, int ShapeIntensity);
        bool InsertModelAnnotations3(int Option, int Types, bool AllViews, bool DuplicateDims, bool HiddenFeatureDims, bool UsePlacementInSketch);
        bool DrawingViewRotate(double NewAngle);
    }

    public interface Sheet
    {
        string GetName();
        bool SetName(string NameIn);
        bool SetScale(double Numerator, double Denominator, bool FirstAngle, bool Reserved);
        object GetProperties();
        int GetSize(ref double Width, ref double Height);
        void SetTemplateName(string TemplateIn);
        int ReloadTemplate(bool KeepModifications);
        string CustomPropertyView { get; set; }
    }

    public interface IView
    {
        string Name { get; }
        /// <summary>
        /// GetNextView returns View here, but object in the interop. Walking the views there needs
        /// a cast at each step.
        /// </summary>
        View GetNextView();
        ModelDoc2 ReferencedDocument { get; }
        string GetReferencedModelName();
        int UseSheetScale { get; set; }
        bool UseParentScale { get; set; }
        double[] ScaleRatio { get; set; }
        double[] Position { get; set; }
        bool ShowSheetMetalBendNotes { get; set; }
        bool SetDisplayMode3(bool UseParent, int Mode, bool Facetted, bool Edges);
        object[] GetVisibleEntities2(object Component, int Type);
        MathTransform ModelToViewTransform { get; }
        Sketch GetSketch();
        object GetAnnotations();
    }

    public interface View : IView { }

    public interface SelectionMgr
    {
        int GetSelectedObjectCount2(int Mark);
        object GetSelectedObject6(int Index, int Mark);
        int GetSelectedObjectType3(int Index, int Mark);
        object GetSelectionPoint2(int Index, int Mark);
    }

    public interface SketchManager
    {
        void InsertSketch(bool UpdateEditRebuild);
        bool SketchUseEdge3(bool Chain, bool InnerLoops);
        SketchSegment CreateCircleByRadius(double XC, double YC, double Zc, double Radius);
        int FullyDefineSketch(bool Dimensions, bool Relations, int RelationsTypes, bool ChainDimensions, int HorizontalScheme, object HorizontalDatum, int VerticalScheme, object VerticalDatum, int DimPlacement, int BalancedScheme);
    }

    public interface Sketch
    {
        int GetConstrainedStatus();
        object GetSketchContours();
        object GetSketchSegments();
    }

    public interface SketchContour { bool IsClosed(); }

    public interface SketchSegment { string GetName(); }

    public interface Feature
    {
        string Name { get; }
        string GetTypeName2();
        object GetDefinition();
        object GetSpecificFeature2();
        /// <summary>
        /// GetNextFeature returns Feature in this stub, but object in the interop. The interop's
        /// feature loop casts on each call.
        /// </summary>
        Feature GetNextFeature();
        bool IsSuppressed();
        int Visible { get; }
        bool IsRolledBack();
        int GetErrorCode2(out bool IsWarning);
        bool Select2(bool Append, int Mark);
        object GetFirstDisplayDimension();
        object GetParents();
    }

    public interface SheetMetalFeatureData
    {
        bool AccessSelections(object TopDoc, object Component);
        void ReleaseSelectionAccess();
        double BendRadius { get; }
        double Thickness { get; }
        double KFactor { get; }
    }

    public interface FlatPatternFeatureData
    {
        bool AccessSelections(object TopDoc, object Component);
        void ReleaseSelectionAccess();
        Face2 FixedFace2 { get; }
    }

    public interface ConfigurationManager { Configuration ActiveConfiguration { get; } }

    public interface Configuration { string Name { get; } }

    public interface CustomPropertyManager
    {
        int Add3(string FieldName, int FieldType, string FieldValue, int OverwriteExisting);
        void Get2(string FieldName, out string ValOut, out string ResolvedValOut);
    }

    public interface Body2
    {
        bool IsSheetMetal();
        object GetFaces();
        object GetEdges();
    }

    public interface Face2
    {
        double GetArea();
        object GetSurface();
    }

    public interface Surface
    {
        bool IsPlane();
        bool IsCylinder();
        object CylinderParams { get; }
    }

    public interface Entity { bool Select2(bool Append, int Mark); }

    public interface Edge
    {
        Curve GetCurve();
        object GetCurveParams3();
        object Evaluate2(double Parameter, int NumDerivs);
        object GetTwoAdjacentFaces2();
    }

    public interface Curve
    {
        bool IsLine();
        bool IsCircle();
        bool GetEndParams(out double Start, out double End, out bool IsClosed, out bool IsPeriodic);
        double GetLength3(double StartParam, double EndParam);
        object Evaluate(double Parameter);
    }

    public interface CurveParamData
    {
        double UMinValue { get; }
        double UMaxValue { get; }
    }

    public interface MathUtility
    {
        MathPoint CreatePoint(object ArrayDataIn);
        MathVector CreateVector(object ArrayDataIn);
    }

    public interface MathTransform { }

    public interface MathPoint
    {
        object ArrayData { get; }
        MathPoint MultiplyTransform(MathTransform Transform);
        MathPoint AddVector(MathVector VectorIn);
    }

    public interface MathVector
    {
        MathVector MultiplyTransform(MathTransform Transform);
        MathVector Cross(MathVector VectorIn);
        MathVector Normalise();
        MathVector Scale(double Value);
    }

    public interface Note { Annotation GetAnnotation(); }

    public interface IAnnotation
    {
        int GetType();
        bool SetPosition(double X, double Y, double Z);
        bool Select3(bool AppendFlag, object Data);
    }

    public interface Annotation : IAnnotation { }

    public interface DisplayDimension
    {
        Dimension GetDimension2(int Index);
        object GetNext();
    }

    public interface Dimension { object GetSystemValue3(int WhichConfigurations, object ConfigNames); }

    public interface CommandManager
    {
        bool RemoveCommandGroup(int UserID);
        CommandGroup CreateCommandGroup2(int UserID, string Title, string ToolTip, string Hint, int Position, bool IgnorePreviousVersion, ref int Errors);
    }

    public interface CommandGroup
    {
        object IconList { get; set; }
        object MainIconList { get; set; }
        int AddCommandItem2(string Name, int Position, string HintString, string ToolTip, int ImageListIndex, string CallbackFunction, string EnableMethod, int UserID, int MenuTBOption);
        bool HasToolbar { get; set; }
        bool HasMenu { get; set; }
        bool Activate();
    }
}
