/*
 * Builds a SolidWorks drawing for a part from a user configuration. DrawingCreationFor_Part opens
 * a drawing from a template, then names or adds each configured sheet and writes title-block
 * custom properties to it. On each sheet it places base, projected, isometric and flat-pattern
 * views and a bend note at cell centres computed by ComputeMatrixXY. The base view is kept in a
 * field that the projected and isometric methods select from, so it has to be created first on
 * each sheet. ExtractBendingParameters turns the part's first sheet-metal feature into a
 * German-English note text, and CreateSectionView and CreateDetailView cut views from the
 * highest-numbered line or arc in a view's sketch. CreateDimensions dimensions each distinct
 * straight-edge length in every view except the isometric one, then auto-arranges the dimensions.
 */
using System;
using System.IO;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.ConstrainedExecution;
using System.Collections;
using SolidworksDrawingTool;
using System.Windows.Forms;
using SWConst = SolidWorks.Interop.swconst;
using View = SolidWorks.Interop.sldworks.View;

namespace SolidworksDrawingTool
{
    /// <summary>
    /// Holds view state between calls: BaseView is replaced on each sheet and read by the projected
    /// and isometric view methods, and viewInfo carries the isometric view's name from
    /// CreateIsometricView to CreateDimensions.
    /// </summary>
    class cls_drawing
    {
        /// <summary>
        /// Set from the part's path at the start of DrawingCreationFor_Part; for example
        /// "C:\parts\bracket.SLDPRT" gives folder "C:\parts" and, in m_FileName, "bracket".
        /// </summary>
        public string m_PartFolderPath = "";
        public string m_FileName = "";
        public string m_ConfigPath = "";
        public string m_TemplateFilePath = "";
        public string IsoViews = "";
        /// <summary>
        /// Read by CreateProjectedView when a flat-pattern projection is requested.
        /// </summary>
        private View Flatpatternview = null;
        /// <summary>
        /// Set by CreateBaseView and used as the parent of the projected and isometric views
        /// created after it on the same sheet.
        /// </summary>
        private View BaseView = null;
        private View ProjectedView = null;
        private View IsometricView = null;
        private string IsometricViewName = null;
        /// <summary>
        /// Shared with CreateDimensions, which skips the view whose name is recorded here.
        /// </summary>
        private ViewInfo viewInfo = new ViewInfo();
        /// <summary>
        /// Returns false when no drawing was created or building it failed; the reason has been shown.
        /// </summary>
        public bool DrawingCreationFor_Part(SldWorks swApp, ModelDoc2 swModel, UserDrawingConfig cfg, Dictionary<string, string> TitleBlkAttributeInfoDict, String bendNote)
        {
            try
            {
                string PartPath = swModel.GetPathName();
                m_PartFolderPath = Path.GetDirectoryName(PartPath);
                m_FileName = Path.GetFileNameWithoutExtension(PartPath);

                string TemplateFile = cfg.TemplateFile;

                // NewDocument returns null when the template cannot be used; the method then
                // reports this and returns false before any sheet is touched.
                ModelDoc2 swDraw = swApp.NewDocument(TemplateFile, (int)swDwgPaperSizes_e.swDwgPaperAsize, 0, 0) as ModelDoc2;

                if (swDraw == null)
                {
                    MessageBox.Show("Failed to create drawing from template: " + TemplateFile);
                    return false;
                }

                DrawingDoc Drawing = (DrawingDoc)swDraw;
                swDraw.SetUserPreferenceToggle(198, true);
                string ModelName = swModel.GetPathName();

                // Counts sheets from 1; only the first configured sheet reuses the sheet that the
                // template already provides.
                int IndexOfSheet = 1;
                // Width and height are carried across iterations, so each new sheet is created
                // with the size read from the previous sheet.
                double SheetWidth = 0.0;
                double SheetHeight = 0.0;

                foreach (SheetInfo sheetInfo in cfg.Sheets)
                {
                    Sheet CurrentSheet = null;

                    if (IndexOfSheet == 1)
                    {
                        // The first sheet is renamed and its size read here, so sheet 2 has a size
                        // to copy even before the per-sheet read below.
                        CurrentSheet = Drawing.GetCurrentSheet();
                        CurrentSheet.SetName(sheetInfo.SheetName);
                        Drawing.ActivateSheet(sheetInfo.SheetName);
                        CurrentSheet.GetSize(ref SheetWidth, ref SheetHeight);
                        AddTitleBlkAttribute(TitleBlkAttributeInfoDict, swApp, swDraw, Drawing);
                    }
                    else
                    {
                        // Only this local changes; every later sheet takes its template from its
                        // own SheetInfo entry, and cfg.TemplateFile is used just for the document.
                        TemplateFile = sheetInfo.SheetTemplate;

                        Drawing.NewSheet3(
                        sheetInfo.SheetName,
                        (int)swDwgPaperSizes_e.swDwgPapersUserDefined,
                        (int)swDwgTemplates_e.swDwgTemplateCustom,
                        1.0, 1.0, false,
                        TemplateFile, SheetWidth, SheetHeight,
                        "Same as sheet specified in Document Properties"
                        );
                        CurrentSheet = Drawing.GetCurrentSheet();
                        // The template is set and reloaded after NewSheet3, so the new sheet
                        // carries that template's format.
                        CurrentSheet.SetTemplateName(TemplateFile);
                        CurrentSheet.ReloadTemplate(true);
                        Drawing.ActivateSheet(sheetInfo.SheetName);
                        // Title-block properties are written once per sheet because they go to the
                        // active sheet's property manager.
                        AddTitleBlkAttribute(TitleBlkAttributeInfoDict, swApp, swDraw, Drawing);

                    }

                    int ViewCount = sheetInfo.ViewCount;
                    // The size is re-read so the grid below matches this sheet rather than the one
                    // before it.
                    CurrentSheet.GetSize(ref SheetWidth, ref SheetHeight); // width, height in meters
                    int totalRows = 3, totalCols = 3;
                    int row = 0, col = 1;
                    // Row 0, column 1 of a 3 by 3 grid is the top-middle cell; the Top view goes
                    // below it, the Left view to its left and the isometric view to the bottom
                    // left.
                    var (x, y) = ComputeMatrixXY(totalCols, totalRows, row, col, SheetWidth, SheetHeight);
                    // With an empty base-view name the sheet gets no base, projected or isometric
                    // view and no bend note; a flat pattern can still be placed.
                    if (sheetInfo.BaseViewName != "")
                    {
                        CreateBaseView(swApp, swDraw, Drawing, CurrentSheet, ModelName, sheetInfo.Scale, x, y, sheetInfo.BaseViewName, sheetInfo.Rotation);
                        // ViewCount picks how many orthographic views appear: 2 adds Top, and 3 or
                        // more adds Top and Left.
                        if (ViewCount > 1) // Top
                        {
                            int row1 = 1, col1 = 1;
                            var (x1, y1) = ComputeMatrixXY(totalCols, totalRows, row1, col1, SheetWidth, SheetHeight);
                            CreateProjectedView(swApp, swDraw, Drawing, CurrentSheet, ModelName, x1, y1, "Top View");
                        }
                        if (ViewCount > 2) // Left
                        {
                            int row1 = 0, col1 = 0;
                            var (x1, y1) = ComputeMatrixXY(totalCols, totalRows, row1, col1, SheetWidth, SheetHeight);
                            CreateProjectedView(swApp, swDraw, Drawing, CurrentSheet, ModelName, x1, y1, "Left View");
                        }
                        if (sheetInfo.IsIsometric) // Isometric
                        {
                            int row2 = 2, col2 = 0;
                            var (x2, y2) = ComputeMatrixXY(totalCols, totalRows, row2, col2, SheetWidth, SheetHeight);
                            CreateIsometricView(swApp, swDraw, Drawing, CurrentSheet, ModelName, x2, y2, "Isometric View");
                        }
                        int row3 = 1, col3 = 2;
                        var (x3, y3) = ComputeMatrixXY(totalCols, totalRows, row3, col3, SheetWidth, SheetHeight);
                        // The note goes to the middle-right cell and is moved 30 mm left inside
                        // AddBendNoteToDrawing; an empty note text adds nothing.
                        AddBendNoteToDrawing(swDraw, bendNote, x3, y3);
                    }

                    if (sheetInfo.IsFlatpattern)
                    {
                        if (IndexOfSheet == 1)
                        {
                            int row3 = 1, col3 = 3;
                            // On the first sheet a 4 by 4 grid is used; with a 0.42 m wide sheet
                            // the cell is 0.1 m, so column 3 is centred at 0.36 m and the view
                            // lands at 0.33 m after the 30 mm shift in CreateFlatPatternView.
                            var (x3, y3) = ComputeMatrixXY(4, 4, row3, col3, SheetWidth, SheetHeight);
                            CreateFlatPatternView(swApp, swDraw, Drawing, CurrentSheet, ModelName, x3, y3, "Flat Pattern");
                        }
                        else
                        {
                            int row3 = 1, col3 = 1;
                            // On later sheets the flat pattern takes the centre cell of the usual
                            // 3 by 3 grid.
                            var (x3, y3) = ComputeMatrixXY(totalCols, totalRows, row3, col3, SheetWidth, SheetHeight);
                            CreateFlatPatternView(swApp, swDraw, Drawing, CurrentSheet, ModelName, x3, y3, "Flat Pattern");
                        }
                    }
                    IndexOfSheet++;
                }
                // True is returned once every sheet has been processed, including an empty sheet
                // list; views that failed inside the helper methods are reported by those methods
                // or skipped without stopping the loop.
                return true;
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining sheets. The drawing is left open with whatever
                // had been built up to that point, and the failure's message is shown.
                MessageBox.Show("Error occurred while creating drawing: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Cuts a section view from the named view along the highest-numbered "Line" segment in
        /// that view's sketch; it throws InvalidOperationException when the view cannot be selected
        /// or holds no such line.
        /// </summary>
        public void CreateSectionView(SldWorks swApp, ModelDoc2 swDraw, DrawingDoc drawing, string viewName, char viewLabel, string SketchName)
        {

            drawing.ActivateView(viewName);
            Sheet currentSheet = drawing.GetCurrentSheet();
            double SheetWidth = 0.0;
            double SheetHeight = 0.0;
            currentSheet.GetSize(ref SheetWidth, ref SheetHeight); // width, height in meters

            // Selecting the view by name and reading selection 1 is how the View object is
            // obtained.
            swDraw.Extension.SelectByID2(viewName, "DRAWINGVIEW", 0, 0, 0, false, 0, null, 0);

            SelectionMgr selMgr = (SelectionMgr)swDraw.SelectionManager;
            View associatedView = selMgr.GetSelectedObject6(1, -1) as View;

            if (associatedView == null)
            {
                throw new InvalidOperationException("Failed to find view: " + viewName);
            }
            else
            {
                string modelName = associatedView.GetReferencedModelName();
                string modelNameWithoutExtension = Path.GetFileNameWithoutExtension(modelName);
                // The first digit run in the view name becomes the number in the sketch's select
                // name: "Drawing View12" gives 12, and a name without digits gives 1.
                Match match = Regex.Match(viewName, @"\d+");
                int viewNumber = 1;
                if (match.Success)
                {
                    viewNumber = int.Parse(match.Value);
                }

                // For example, SketchName "Sketch1", model "bracket.SLDPRT" and view "Drawing
                // View3" give "Sketch1@bracket-3@Drawing View3".
                string sketchInVirtualFormat = string.Format("{0}@{1}-{2}@{3}", SketchName, modelNameWithoutExtension, viewNumber, viewName);
                bool boolSelected = swDraw.Extension.SelectByID2(sketchInVirtualFormat, "SKETCH", 0, 0, 0, false, 0, null, 0);

                // Sketch editing is opened, SketchUseEdge3 is applied to the selected sketch and
                // editing is closed again before the view's sketch segments are read below.
                swDraw.SketchManager.InsertSketch(true);
                swDraw.SketchManager.SketchUseEdge3(false, false);
                swDraw.SketchManager.InsertSketch(true);

                Sketch originalSketch = associatedView.GetSketch();
                object[] sketchSegments = (object[])originalSketch.GetSketchSegments();
                int maxLineNumber = 0;
                SketchSegment LatestLineSegment = null;

                // The segment with the highest "LineN" suffix is treated as the most recently
                // created one. Names without a numeric suffix are skipped. If no segment matches,
                // there is no line to cut along, and the method throws, so the caller keeps its label.
                foreach (SketchSegment sketchSegment in sketchSegments)
                {
                    string segmentName = sketchSegment.GetName();
                    // For segments "Line2", "Line10" and "Line" the last has no number and is
                    // skipped, so Line10 is chosen; "Line0" is never chosen because the number
                    // must exceed 0.
                    if (segmentName.StartsWith("Line"))
                    {
                        string lineNumberStr = segmentName.Substring(4); // Get the number after "Line"
                        int lineNumber;
                        if (int.TryParse(lineNumberStr, out lineNumber))
                        {
                            if (lineNumber > maxLineNumber)
                            {
                                maxLineNumber = lineNumber;
                                LatestLineSegment = sketchSegment;
                            }
                        }
                    }

                }
                if (LatestLineSegment == null)
                    throw new InvalidOperationException("No line found in sketch: " + SketchName);
                // This selection replaces the sketch selection made above, so only the chosen line
                // is selected when the section view is created.
                boolSelected = swDraw.Extension.SelectByID2(LatestLineSegment.GetName(), "SKETCHSEGMENT", 0, 0, 0, false, 0, null, 0);

                int totalRows = 3, totalCols = 3;
                int row = 1, col = 0;
                // Row 1, column 0 is the middle-left cell, the same place CreateDetailView uses.
                var (sectionViewPositionX, sectionViewPositionY) = ComputeMatrixXY(totalCols, totalRows, row, col, SheetWidth, SheetHeight);

                View sectionView = null;
                // The label character becomes the view's label string, for example 'A' gives "A".
                sectionView = drawing.CreateSectionViewAt5(sectionViewPositionX, sectionViewPositionY, 0, Convert.ToString(viewLabel), 1, null, 0.00835);

            }
        }

        /// <summary>
        /// Builds a detail view from the named view using the highest-numbered "Arc" segment in its
        /// sketch as the profile; it follows the same selection steps as CreateSectionView and
        /// throws in the same cases.
        /// </summary>
        public void CreateDetailView(SldWorks swApp, ModelDoc2 swDraw, DrawingDoc drawing, string viewName, char viewLabel, string SketchName)
        {
            
            drawing.ActivateView(viewName);
            Sheet currentSheet = drawing.GetCurrentSheet();
            double SheetWidth = 0.0;
            double SheetHeight = 0.0;
            currentSheet.GetSize(ref SheetWidth, ref SheetHeight); // width, height in meters

            swDraw.Extension.SelectByID2(viewName, "DRAWINGVIEW", 0, 0, 0, false, 0, null, 0);

            SelectionMgr selMgr = (SelectionMgr)swDraw.SelectionManager;
            View associatedView = selMgr.GetSelectedObject6(1, -1) as View;

            if (associatedView == null)
            {
                throw new InvalidOperationException("Failed to find view: " + viewName);
            }
            else
            {
                string modelName = associatedView.GetReferencedModelName();
                string modelNameWithoutExtension = Path.GetFileNameWithoutExtension(modelName);
                // As in CreateSectionView, "Drawing View7" yields 7 and a name without digits
                // yields 1.
                Match match = Regex.Match(viewName, @"\d+");
                int viewNumber = 1;
                if (match.Success)
                {
                    viewNumber = int.Parse(match.Value);
                }

                string sketchInVirtualFormat = string.Format("{0}@{1}-{2}@{3}", SketchName, modelNameWithoutExtension, viewNumber, viewName);
                bool boolSelected = swDraw.Extension.SelectByID2(sketchInVirtualFormat, "SKETCH", 0, 0, 0, false, 0, null, 0);

                // Sketch editing is opened, SketchUseEdge3 is applied and editing is closed again
                // before the segments are read, in the same order as in CreateSectionView.
                swDraw.SketchManager.InsertSketch(true);
                swDraw.SketchManager.SketchUseEdge3(false, false);
                swDraw.SketchManager.InsertSketch(true);

                Sketch originalSketch = associatedView.GetSketch();
                object[] sketchSegments = (object[])originalSketch.GetSketchSegments();
                int maxArcNumber = 0;
                SketchSegment LatestArcSegment = null;

                // The arc with the highest "ArcN" suffix becomes the detail profile. Names without
                // a numeric suffix are skipped. If no arc matches, the method throws, so the caller
                // keeps its label.
                foreach (SketchSegment sketchSegment in sketchSegments)
                {
                    string segmentName = sketchSegment.GetName();
                    // "Arc3" and "Arc12" give Arc12; "Arc" alone or "ArcX" fails TryParse and is
                    // skipped.
                    if (segmentName.StartsWith("Arc"))
                    {
                        string arcNumberStr = segmentName.Substring(3); // Get the number after "Arc"
                        int arcNumber;
                        if (int.TryParse(arcNumberStr, out arcNumber))
                        {
                            if (arcNumber > maxArcNumber)
                            {
                                maxArcNumber = arcNumber;
                                LatestArcSegment = sketchSegment;
                            }
                        }
                    }

                }
                if (LatestArcSegment == null)
                    throw new InvalidOperationException("No arc found in sketch: " + SketchName);
                // The chosen arc is selected alone because CreateDetailViewAt3 works from the
                // current selection.
                boolSelected = swDraw.Extension.SelectByID2(LatestArcSegment.GetName(), "SKETCHSEGMENT", 0, 0, 0, false, 0, null, 0);

                int totalRows = 3, totalCols = 3;
                int row = 1, col = 0;
                var (detailViewPositionX, detailViewPositionY) = ComputeMatrixXY(totalCols, totalRows, row, col, SheetWidth, SheetHeight);
                // The detail view goes to the middle-left cell of a 3 by 3 grid, where a section
                // view made on the same sheet would also be placed.
                View DetailView = drawing.CreateDetailViewAt3(detailViewPositionX, detailViewPositionY, 0, 0, 1, 1, Convert.ToString(viewLabel), 1, false);
            }
        }
        // Compute X, Y in meters
        private (double x, double y) ComputeMatrixXY(int totalCols, int totalRows, int row, int col, double sheetWidth, double sheetHeight)
        {
            // Margin values in meters
            double leftMargin = 0.01;
            double rightMargin = 0.01;
            double topMargin = 0.01;
            double bottomMargin = 0.01;

            // Usable drawing area
            double availableWidth = sheetWidth - leftMargin - rightMargin;
            double availableHeight = sheetHeight - topMargin - bottomMargin;

            // Cell size
            double cellWidth = availableWidth / totalCols;
            // A count of zero makes the cell size infinite, so callers always pass at least 1.
            double cellHeight = availableHeight / totalRows;

            // Invert row to fill top-to-bottom
            int invertedRow = (totalRows - 1) - row;

            // Compute center of the cell in meters
            double x = leftMargin + (col * cellWidth) + (cellWidth / 2);
            // For a 0.42 by 0.297 m sheet in a 3 by 3 grid, row 0 column 1 gives cells of 0.1333
            // by 0.0923 m, an inverted row of 2, x = 0.21 and y ≈ 0.241. Rows or columns outside 0
            // to n-1 give points beyond the usable area.
            double y = bottomMargin + (invertedRow * cellHeight) + (cellHeight / 2);

            return (x, y);
        }


        /// <summary>
        /// Writes each dictionary entry as a text custom property of the active sheet and then
        /// rebuilds; it returns silently when the documents, the dictionary or the sheet are
        /// missing or the dictionary is empty.
        /// </summary>
        private void AddTitleBlkAttribute(
        Dictionary<string, string> attributeInfoDict,
        SldWorks swApp,
        ModelDoc2 swDraw,
        DrawingDoc drawing)
        {
            if (swDraw == null || drawing == null)
                return;

            if (attributeInfoDict == null || attributeInfoDict.Count == 0)
                return;


            Sheet currentSheet = drawing.GetCurrentSheet();
            if (currentSheet == null)
                return;

            currentSheet.CustomPropertyView = "";

            string sheetName = currentSheet.GetName();
            // The sheet-named property manager is tried first, and the document-level one under
            // the empty name is the fallback.
            CustomPropertyManager cpm = swDraw.Extension.get_CustomPropertyManager(sheetName);
            if (cpm == null)
                cpm = swDraw.Extension.get_CustomPropertyManager("");

            if (cpm == null)
                return;

            foreach (var kvp in attributeInfoDict)
            {
                // Colons are removed and whitespace trimmed, so "Material: " becomes "Material";
                // two keys that differ only by a colon write the same property, and whichever is
                // written last wins.
                string Key = kvp.Key.Replace(":", "").Trim();
                string Value = kvp.Value;
                // The replace option overwrites any existing value of the same name, so running
                // this again for a sheet does not fail on existing names.
                cpm.Add3(Key, (int)swCustomInfoType_e.swCustomInfoText, Value, (int)swCustomPropertyAddOption_e.swCustomPropertyReplaceValue);
            }

            // Refresh drawing
            swDraw.ForceRebuild3(false);
            // The rebuild and redraw run once per call, after all properties are written.
            swDraw.GraphicsRedraw2();
        }

        /// <summary>
        /// Builds the bend-parameter note from the part's first sheet-metal feature into
        /// stndBendParamNote and reports success through isFunSucc; on any failure the note is left
        /// as passed in.
        /// </summary>
        public void ExtractBendingParameters(ModelDoc2 swModel, PartDoc partDoc,ref string stndBendParamNote,ref bool isFunSucc)
        {
            // Cleared first so that every early return below reports failure.
            isFunSucc = false;
            if (swModel == null || partDoc == null)
                return;
            try
            {
                // The feature tree is walked in order and the first feature with a sheet-metal
                // definition is used; features whose GetDefinition throws are passed over.
                Feature swFeature = partDoc.FirstFeature();
                SheetMetalFeatureData swSheetMetalFeatureData = null;

                // Iterate through all features to find the sheet metal feature
                while (swFeature != null)
                {
                    try
                    {
                        swSheetMetalFeatureData = swFeature.GetDefinition() as SheetMetalFeatureData;
                        if (swSheetMetalFeatureData != null)
                        {
                            break;
                        }
                    }
                    catch { }

                    swFeature = swFeature.GetNextFeature();
                }

                // A part without a sheet-metal feature returns here with isFunSucc false.
                if (swSheetMetalFeatureData == null)
                    return;

                // Prepare data accessor
                swSheetMetalFeatureData.AccessSelections(swModel, null);

                // Read necessary values
                double bendRadiusMm = Math.Round(swSheetMetalFeatureData.BendRadius * 1000.0, 2);
                // The API gives lengths in meters, so a thickness of 0.0015 becomes 1.5 mm; the
                // K-factor has no unit and is only rounded to three places.
                double thicknessMm = Math.Round( swSheetMetalFeatureData.Thickness * 1000.0, 2);
                double kFactor = Math.Round(swSheetMetalFeatureData.KFactor, 3);

                // Fixed/default fabrication rules
                double bendAngleDegDefault= 90;
                // Bend angle and chamfer texts are fixed values and are not read from the part.
                string chamferTypeSpecDefault = "2 × 45°";
                string chamferTolTextDefault = "±0,5";

                // Build the German-English dual note
                StringBuilder sb = new StringBuilder();

                // The "0.###" format drops trailing zeros, so 2.00 prints as "2" and 1.50 as
                // "1.5", with the decimal separator of the current culture.
                sb.AppendLine($"Alle nicht bemaßten Biegeradien  R = {bendRadiusMm:0.###}");
                sb.AppendLine($"Alle nicht bemaßten Biegewinkel  = {bendAngleDegDefault:0}°");
                sb.AppendLine($"Alle nicht bemaßten Fasen        = {chamferTypeSpecDefault}");
                // The general radius line repeats the bend radius with the fixed tolerance text
                // appended.
                sb.AppendLine($"Alle nicht bemaßten Radien       = {bendRadiusMm:0.###} {chamferTolTextDefault}");
                sb.AppendLine();
                sb.AppendLine("—— = Biegekante nach oben");
                sb.AppendLine("—— = edges folded upwards");
                sb.AppendLine("__  = Biegekante nach unten");
                sb.AppendLine("__  = edges folded downwards");
                sb.AppendLine();
                sb.AppendLine($"Blechdicke (Thickness) = {thicknessMm:0.###} mm");
                sb.AppendLine($"K-Faktor               = {kFactor:0.###}");

                stndBendParamNote = sb.ToString();

                // Selection access is released only after all values have been read, matching the
                // AccessSelections call above.
                swSheetMetalFeatureData.ReleaseSelectionAccess();
                isFunSucc = true;
            }
            catch
            {
                // Any exception reports failure and leaves the note unchanged.
                isFunSucc = false;
                return;
            }
        }

        /// <summary>
        /// Places the sheet's base view from a named standard model view at (x, y), then applies
        /// the scale text and rotation when they are given; an unknown name or a failed creation
        /// leaves BaseView null.
        /// </summary>
        private void CreateBaseView(SldWorks swApp, ModelDoc2 swDraw, DrawingDoc drawing, Sheet currentSheet, String modelFullPath, string Scale, double x, double y, string viewName, double RotationAngle)
        {
            double SheetWidth = 0.0;
            double SheetHeight = 0.0;
            currentSheet.GetSize(ref SheetWidth, ref SheetHeight);
            // Names are matched without regard to case, so "front view" maps to "*Front" as well.
            var viewMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Front View",     "*Front" },
                { "Top View",       "*Top" },
                { "Bottom View",    "*Bottom" },
                { "Right View",     "*Right" },
                { "Left View",      "*Left" },
                { "Back View",      "*Back" },
                { "Isometric View", "*Isometric" },
                { "Trimetric View", "*Trimetric" },
                { "Dimetric View",  "*Dimetric" },
                { "Flat Pattern",  "StandardSM-FLAT-PATTERN" }
            };
            // No base view of an earlier sheet is kept for this sheet's projections.
            BaseView = null;
            // Check if view name is supported
            if (!viewMap.ContainsKey(viewName))
            {
                // Because BaseView was cleared just above, an unsupported name also leaves the
                // later projected and isometric views on this sheet without a parent.
                MessageBox.Show($"View '{viewName}' is not supported in mapping dictionary.");
                return;
            }

            // Get the standard view name
            string standardViewName = viewMap[viewName];


            View lastView = null;

            // Loop through all views in the drawing sheet
            View swView = drawing.GetFirstView();
            while (swView != null)
            {
                lastView = swView; // keep updating
                swView = swView.GetNextView();
            }

            // Create base view from model view
            BaseView = drawing.CreateDrawViewFromModelView3(
                modelFullPath,
                standardViewName,
                x, y, 0);

            // A failed creation returns without a message, and BaseView stays null.
            if (BaseView == null)
            {
                return;
            }
            // A scale text such as "1:2" becomes {1, 2}; text that does not parse keeps the view's
            // own scale.
            bool isValid = TryParseScale(Scale, out double num, out double den);
            if (isValid)
            {
                double[] scale = { num, den };
                BaseView.ScaleRatio = scale;
            }
            // The rotation is given in degrees and applied to the selected view in radians, so 90
            // becomes about 1.5708.
            if (RotationAngle != 0.0)
            {
                // Convert degrees to radians
                double angle = RotationAngle * Math.PI / 180.0;
                // Select the base view
                swDraw.Extension.SelectByID2(BaseView.Name, "DRAWINGVIEW", 0, 0, 0, false, 0, null, 0);
                // Rotate the selected view
                drawing.DrawingViewRotate(angle);
            }
        }
        /// <summary>
        /// Splits text of the form "a:b" into two numbers; anything else returns false, and callers
        /// only use the outputs when true is returned.
        /// </summary>
        private bool TryParseScale(string scaleText, out double numerator, out double denominator)
        {
            numerator = 1;
            denominator = 1;

            if (string.IsNullOrWhiteSpace(scaleText))
                return false;

            // "1:2" gives two parts and succeeds, while "1/2" or "1:2:3" do not give exactly two
            // parts and return false.
            string[] parts = scaleText.Split(':');

            if (parts.Length != 2) return false;

            // Parsing uses the current culture, so the accepted decimal separator depends on the
            // system settings.
            if (!double.TryParse(parts[0], out numerator))
                return false;

            if (!double.TryParse(parts[1], out denominator))
                return false;

            return true;
        }

        /// <summary>
        /// Creates a view projected from the base view, or from the flat-pattern view, at (x, y)
        /// and stores it in ProjectedView; an unknown name or a failed creation shows a message and
        /// returns without throwing.
        /// </summary>
        private void CreateProjectedView(SldWorks swApp, ModelDoc2 swDraw, DrawingDoc drawing, Sheet currentSheet, String modelFullPath, double x, double y, string viewName)
        {
            double SheetWidth = 0.0;
            double SheetHeight = 0.0;
            currentSheet.GetSize(ref SheetWidth, ref SheetHeight);
            var viewMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Front View",     "*Front" },
                { "Top View",       "*Top" },
                { "Bottom View",    "*Bottom" },
                { "Right View",     "*Right" },
                { "Left View",      "*Left" },
                { "Back View",      "*Back" },
                { "Isometric View", "*Isometric" },
                { "Trimetric View", "*Trimetric" },
                { "Dimetric View",  "*Dimetric" },
                { "Flat Pattern",  "StandardSM-FLAT-PATTERN" }
            };
            // Check if view name is supported
            if (!viewMap.ContainsKey(viewName))
            {
                MessageBox.Show($"View '{viewName}' is not supported in mapping dictionary.");
                return;
            }
            // The selection is cleared first so that only the parent view is selected when
            // CreateUnfoldedViewAt3 runs.
            swDraw.ClearSelection2(true);
            // Get the standard view name
            string standardViewName = viewMap[viewName];
            // A flat-pattern request unfolds from Flatpatternview, and every other name unfolds
            // from BaseView. The chosen field has to be set before this method runs; without a
            // base view on this sheet nothing is selected and the view is reported as not created.
            if (standardViewName == "StandardSM-FLAT-PATTERN")
            {
                swDraw.Extension.SelectByID2(Flatpatternview.Name, "DRAWINGVIEW", 0.3039615, 0.16716, 0, false, 0, null, 0);
                drawing.ActivateView(Flatpatternview.Name);
            }
            else
            {
                // Select the Base view
                swDraw.Extension.SelectByID2(BaseView?.Name, "DRAWINGVIEW", 0.3039615, 0.16716, 0, false, 0, null, 0);
            }
            // The result is stored in ProjectedView whichever view name was requested, so the field
            // holds the most recently projected view.
            ProjectedView = drawing.CreateUnfoldedViewAt3(x, y, 0, false);
            
        // A failed projection is only reported, so DrawingCreationFor_Part goes on with the
        // remaining views and sheets.
        if(ProjectedView == null)
            {
                MessageBox.Show($"Failed to create view: {viewName}");
            }
        }
        
        /// <summary>
        /// Creates the isometric view from the base view, moves it to (x, y), records its name for
        /// CreateDimensions and reduces its scale by one denominator step.
        /// </summary>
        private void CreateIsometricView(SldWorks swApp, ModelDoc2 swDraw, DrawingDoc drawing, Sheet currentSheet, String modelFullPath, double x, double y, string viewName)
        {
            double SheetWidth = 0.0;
            double SheetHeight = 0.0;
            currentSheet.GetSize(ref SheetWidth, ref SheetHeight);
            var viewMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Front View",     "*Front" },
                { "Top View",       "*Top" },
                { "Bottom View",    "*Bottom" },
                { "Right View",     "*Right" },
                { "Left View",      "*Left" },
                { "Back View",      "*Back" },
                { "Isometric View", "*Isometric" },
                { "Trimetric View", "*Trimetric" },
                { "Dimetric View",  "*Dimetric" },
                { "Flat Pattern",  "StandardSM-FLAT-PATTERN" }
            };
            // Check if view name is supported
            if (!viewMap.ContainsKey(viewName))
            {
                MessageBox.Show($"View '{viewName}' is not supported in mapping dictionary.");
                return;
            }
            // Clearing first keeps the base view as the only selected view when the new view is
            // created.
            swDraw.ClearSelection2(true);
            // Get the standard view name
            string standardViewName = viewMap[viewName];

            // Select the Base view; without one nothing is selected and no view is created
            swDraw.Extension.SelectByID2(BaseView?.Name, "DRAWINGVIEW", 0.3039615, 0.16716, 0, false, 0, null, 0);
            int row3 = 3, col3 = 3;
            var (x3, y3) = ComputeMatrixXY(3, 3, row3, col3, SheetWidth, SheetHeight);
            // First create view, then move it to its position
            IsometricView = drawing.CreateUnfoldedViewAt3(row3, col3, 0, false);
            if (IsometricView != null)
            {
                // CreateDimensions compares view names with this value to leave the isometric view
                // undimensioned.
                viewInfo.IsometricViewname = IsometricView.Name;
                // The position is set after creation, so (x, y) decides where the view ends up.
                IsometricView.Position = new double[] { x, y };

                // Refresh drawing to reflect the new position
                swDraw.EditRebuild3();
                // Get isometric view's scale
                double[] scaleRatio = IsometricView.ScaleRatio;
                // The scale is read after the rebuild; for a ratio of 1:2 the view becomes 1:3,
                // and 1:1 becomes 1:2.
                double scaleNumerator = scaleRatio[0];
                double scaleDenominator = scaleRatio[1];
                // Increase denominator by 1 to shrink the view
                scaleDenominator += 1;
                double[] newScale = { scaleNumerator, scaleDenominator };
                IsometricView.ScaleRatio = newScale;
            }
        }
        /// <summary>
        /// Places a flat-pattern view straight from the model file, with no base view needed; only
        /// the name "Flat Pattern" is accepted.
        /// </summary>
        private void CreateFlatPatternView(SldWorks swApp, ModelDoc2 swDraw, DrawingDoc drawing, Sheet currentSheet, String modelFullPath, double x, double y, string viewName)
        {
            double SheetWidth = 0.0;
            double SheetHeight = 0.0;
            currentSheet.GetSize(ref SheetWidth, ref SheetHeight);
            var viewMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Flat Pattern",  "StandardSM-FLAT-PATTERN" }
            };
            // Check if view name is supported
            if (!viewMap.ContainsKey(viewName))
            {
                MessageBox.Show($"View '{viewName}' is not supported in mapping dictionary.");
                return;
            }
            swDraw.ClearSelection2(true);
            // Get the standard view name
            string standardViewName = viewMap[viewName];
            if (standardViewName == "StandardSM-FLAT-PATTERN")
            {
                // The view goes 30 mm left of the given point, matching the shift used for the
                // bend note.
                drawing.CreateFlatPatternViewFromModelView(modelFullPath, standardViewName, x - 0.03, y, 0);
            }
        }

       
        /// <summary>
        /// Inserts the note text into the drawing and moves it to 30 mm left of (X, Y); it does
        /// nothing for a null document, an empty text or a document that is not a drawing.
        /// </summary>
        public void AddBendNoteToDrawing(ModelDoc2 swDraw, string noteText, double X , double Y)
        {
            if (swDraw == null || string.IsNullOrEmpty(noteText))
                return;


            DrawingDoc drawing = swDraw as DrawingDoc;
            if (drawing == null)
                return;
            // InsertNote places the note at a default spot, and it is moved only when a Note comes
            // back.
            Note swNote = swDraw.InsertNote(noteText) as Note;
            if (swNote != null)
            {
                Annotation swAnnotation = swNote.GetAnnotation();
                // Position note (X,Y in meters)
                swAnnotation.SetPosition(X - 0.03, Y, 0);
            }
        }

         /// <summary>
         /// Runs two passes over the sheet's views, skipping the recorded isometric view: the first
         /// adds one dimension for each distinct straight-edge length, and the second selects each
         /// view's dimensions and auto-arranges them.
         /// </summary>
         public void CreateDimensions(ModelDoc2 swDraw, DrawingDoc drawing)
         {
            View swView = drawing.GetFirstView();
            while (swView != null)
            {
                // Both passes skip the isometric view by the name recorded when that view was
                // created.
                if (swView.Name == viewInfo.IsometricViewname)
                {
                    swView = swView.GetNextView();
                    continue;
                }
                // Only edges visible in the view are measured, so hidden edges get no dimension.
                object[] vEdges = swView.GetVisibleEntities2(null, (int)swViewEntityType_e.swViewEntityType_Edge);

                string viewNameWithoutSheet = swView.Name;
                Hashtable standardSizes = new Hashtable();
                Hashtable curvedSizes = new Hashtable();
                if (vEdges != null)
                {
                    foreach (Edge edge in vEdges)
                    {
                        Curve curve = edge.GetCurve();
                        double startParam, endParam;
                        bool isClosed, isPeriodic;
                        curve.GetEndParams(out startParam, out endParam, out isClosed, out isPeriodic);
                        double[] startPoint = (double[])curve.Evaluate(startParam);
                        double[] endPoint = (double[])curve.Evaluate(endParam);
                        // The length is the straight distance between the curve's start and end
                        // points, so for a line it is the line's length.
                        double lineLength = Math.Sqrt(Math.Pow(endPoint[0] - startPoint[0], 2) + Math.Pow(endPoint[1] - startPoint[1], 2) + Math.Pow(endPoint[2] - startPoint[2], 2));
                        // Rounding to 5 places in meters groups lengths that match to 0.01 mm;
                        // 0.05 and 0.050000001 share one key.
                        lineLength = Math.Round(lineLength, 5);
                        if (curve.IsCircle())
                        {
                            if (!curvedSizes.ContainsKey(lineLength))
                                curvedSizes.Add(lineLength, edge);
                        }
                        else if (curve.IsLine())
                        {
                            // Only the first edge of each length is kept, so parallel edges of
                            // equal length get a single dimension.
                            if (!standardSizes.ContainsKey(lineLength))
                                standardSizes.Add(lineLength, edge);
                        }
                    }
                    foreach (DictionaryEntry obj in standardSizes)
                    {
                        Edge edge = (Edge)obj.Value;
                        Entity swEnt = edge as Entity;
                        if (swEnt != null)
                        {
                            // Select2 with false replaces the previous selection, so each
                            // dimension is made from one edge alone.
                            bool isSelected = swEnt.Select2(false, 0);
                            if (isSelected)
                            {
                                // Position the dimension text (in model units, meters)
                                double textX = 0.15; // X position in meters
                                double textY = 0.15; // Y position in meters
                                double textZ = 0.0;  // Z position in meters (usually 0 for 2D drawings)
                                // Every dimension starts at the same fixed point and is spread out
                                // by the alignment in the second pass.
                                DisplayDimension dimension = swDraw.Extension.AddDimension(textX, textY, textZ, 1) as DisplayDimension;
                                swDraw.ClearSelection2(true);
                            }
                        }
                    }
                    
                }
                swView = swView.GetNextView();
            }
            // The second pass starts only after all dimensions exist, so alignment sees every
            // dimension in each view.
            swView = drawing.GetFirstView();
            while (swView != null)
            {
                if (swView.Name == viewInfo.IsometricViewname)
                {
                    swView = swView.GetNextView();
                    continue;
                }
                object[] myAnnotations = (object[])swView.GetAnnotations();
                bool isAligned;

                if (myAnnotations != null)
                {
                    foreach (object annoObj in myAnnotations)
                    {
                        if (annoObj is Annotation swAnnotation && ((IAnnotation)swAnnotation).GetType() == (int)swAnnotationType_e.swDisplayDimension)
                        {
                            // Dimensions are selected with append, so all of a view's dimensions
                            // are selected together before AlignDimensions runs.
                            swAnnotation.Select3(true, null);
                        }
                    }
                }
                isAligned = swDraw.Extension.AlignDimensions((int)swAlignDimensionType_e.swAlignDimensionType_AutoArrange, 0.001);
                swView = swView.GetNextView();
            }
            // The selection is cleared at the end so that later selection calls start from
            // nothing.
            swDraw.ClearSelection2(true);
        }
    }
}
