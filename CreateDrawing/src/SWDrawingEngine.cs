/*
 * Attaches to the running SOLIDWORKS session and turns the active part into a drawing.
 * CreateAutomatedDrawing checks that a part is open and creates the drawing from a template. It
 * lays out the front view by sheet size, projects the top and side views from the front view, and
 * optionally adds an isometric view and a flat-pattern sheet. GetBestTemplate is independent: it
 * reads the part's visible bounding box and returns a template path and a scale for a caller to
 * pass in. The fields hold the application and documents for the current run.
 */
using System;
using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SldWorks = SolidWorks.Interop.sldworks;

public class SWDrawingEngine
{
    private SldWorks.SldWorks swApp;
    private SldWorks.ModelDoc2 swModel;
    private SldWorks.DrawingDoc swDrawing;

    public void CreateAutomatedDrawing(string templatePath, string primaryViewName,
                                       double scaleNumerator, double scaleDenominator,
                                       bool addIso, bool addFlat)
    {
        swApp = (SldWorks.SldWorks)Marshal.GetActiveObject("SldWorks.Application");
        swModel = (ModelDoc2)swApp.ActiveDoc;

        // Stops with a message before any drawing exists if the active document is an assembly, a
        // drawing or absent.
        if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocPART)
        {
            swApp.SendMsgToUser("Please open a Part file first.");
            return;
        }

        string modelPath = swModel.GetPathName();

        // Create drawing and set scale
        swDrawing = (DrawingDoc)swApp.NewDocument(templatePath, (int)swDwgPaperSizes_e.swDwgPaperAsize, 0, 0);
        ModelDoc2 drawingModel = (ModelDoc2)swDrawing;
        Sheet swSheet = (Sheet)swDrawing.GetCurrentSheet();
        swSheet.SetScale(scaleNumerator, scaleDenominator, true, true);
        swSheet.GetName();

        double[] sheetProps = (double[])swSheet.GetProperties();
        // In the SOLIDWORKS API, properties 5 and 6 of a sheet are its width and height in metres,
        // so the whole layout scales with the sheet.
        double sheetW = sheetProps[5];
        double sheetH = sheetProps[6];

        // Layout coordinates from sheet size
        double X_FRONT = sheetW * 0.20;
        // Worked example for a 0.42 by 0.297 sheet: the front view sits at 0.084, 0.193; the top
        // view goes 0.059 lower, and the side view goes 0.147 further right.
        double Y_FRONT = sheetH * 0.65;
        double X_OFFSET = sheetW * 0.35;
        double Y_ALIGN_OFFSET = sheetH * 0.20;

        // Reapply sheet scale before creating drawing views
        swSheet.SetScale(scaleNumerator, scaleDenominator, true, true);

        // Create primary ortho view
        View front = swDrawing.CreateDrawViewFromModelView3(modelPath, primaryViewName, X_FRONT, Y_FRONT, 0);
        if (front != null)
        {
            front.UseSheetScale = 1;

            // Top view
            drawingModel.ClearSelection2(true);
            // The unfolded view is projected from the selected view, so the selection is cleared
            // and only the front view is selected before each projection.
            swDrawing.ActivateView(front.Name);
            drawingModel.Extension.SelectByID2(front.Name, "DRAWINGVIEW", X_FRONT, Y_FRONT, 0, false, 0, null, 0);
            View top = swDrawing.CreateUnfoldedViewAt3(X_FRONT, Y_FRONT - Y_ALIGN_OFFSET, 0, false);
            top.UseSheetScale = 1;

            // Side view
            drawingModel.ClearSelection2(true);
            // Selection is rebuilt here because creating the top view can leave a different view
            // active or selected.
            swDrawing.ActivateView(front.Name);
            drawingModel.Extension.SelectByID2(front.Name, "DRAWINGVIEW", X_FRONT, Y_FRONT, 0, false, 0, null, 0);
            View right = swDrawing.CreateUnfoldedViewAt3(X_FRONT + X_OFFSET, Y_FRONT, 0, false);
            right.UseSheetScale = 1;

            // Isometric view
            if (addIso)
            {
                // Puts the isometric view in the free corner, in the side view's column and the
                // top view's row.
                double ix = X_FRONT + X_OFFSET;
                double iy = Y_FRONT - Y_ALIGN_OFFSET;
                View iso = swDrawing.CreateDrawViewFromModelView3(modelPath, "*Isometric", ix, iy, 0);
                if (iso != null)
                {
                    // Tries both naming calls late-bound and ignores failures, so the view keeps
                    // its default name if neither works.
                    try { ((dynamic)iso).SetName("Isometric"); } catch
                    {
                        try { ((dynamic)iso).SetName2("Isometric"); } catch { }
                    }
                    iso.UseParentScale = true;
                    iso.UseSheetScale = 1;
                }
            }
        }

        // Flat pattern sheet
        if (addFlat)
        {
            // The new sheet becomes the current sheet, so the next line reads its size and the
            // flat pattern is centred on it.
            swDrawing.NewSheet3("Flat Pattern Sheet", (int)swDwgPaperSizes_e.swDwgPaperA3size, (int)swDwgTemplates_e.swDwgTemplateNone, 1, 1, true, "", 0, 0, "");
            Sheet flatSheet = (Sheet)swDrawing.GetCurrentSheet();
            double[] flatProps = (double[])flatSheet.GetProperties();
            View flat = swDrawing.CreateFlatPatternViewFromModelView3(
                modelPath, "Default", flatProps[5] / 2, flatProps[6] / 2, 0, false, false);

            if (flat != null)
            {
                flat.ShowSheetMetalBendNotes = false;
                flat.SetDisplayMode3(false, (int)swDisplayMode_e.swHIDDEN, false, false);
            }
        }

        // Rebuilds once after all views and sheets exist.
        drawingModel.EditRebuild3();
    }

    public string GetBestTemplate(ModelDoc2 swModel, out double suggestedScale)
    {
        suggestedScale = 1.0;
        // Stays empty with scale 1 when no visible box is returned.
        string best = "";

        ModelDocExtension ext = swModel.Extension;
        MathPoint pMin = null, pMax = null;
        ext.GetVisibleBox(out pMin, out pMax);

        if (pMin != null && pMax != null)
        {
            double[] minV = (double[])pMin.ArrayData;
            double[] maxV = (double[])pMax.ArrayData;

            double dx = Math.Abs(minV[0] - maxV[0]);
            double dy = Math.Abs(minV[1] - maxV[1]);
            double dz = Math.Abs(minV[2] - maxV[2]);

            // Converts metres to millimetres: a 600 mm part exceeds 380 and 550, so it gets A2 at
            // scale 0.5, while 400 mm gets A2 at scale 1.
            double longest = Math.Max(dx, Math.Max(dy, dz)) * 1000;

            string t_dir = AppDomain.CurrentDomain.BaseDirectory + @"\Template\";
            if (longest < 180) best = t_dir + "LSB A4.slddrt";
            else if (longest < 380) best = t_dir + "LSB A3.slddrt";
            else
            {
                best = t_dir + "LSB A2.slddrt";
                if (longest > 550) suggestedScale = 0.5;
            }
        }

        return best;
    }
}
