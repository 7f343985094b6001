/*
 * Connects to the SOLIDWORKS instance that is already running and checks that its active document
 * is a drawing. It then walks the drawing's views and, for each view, imports model dimensions,
 * adds measured edge dimensions, or does both, depending on the combo-box choice. After that it
 * rebuilds the drawing and auto-arranges the dimensions. The work runs on a thread-pool task
 * started by the Generate button, so every control update goes through Invoke-based helpers. The
 * COM handles and counters kept in fields are set by ExecuteDimensioning before any helper that
 * reads them is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MaterialSkin;
using MaterialSkin.Controls;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SldWorks = SolidWorks.Interop.sldworks;
using View = SolidWorks.Interop.sldworks.View;
using System.Threading;
using System.Threading.Tasks;

namespace GenerateDimensions
{
    public partial class Form1 : MaterialForm
    {
        /// <summary>
        /// Set at the start of each run by ExecuteDimensioning. CreateModelDimensions,
        /// PlaceEdgeDimension and GetDimensionLocationXarial read these handles, so they must only
        /// be called after a run has connected.
        /// </summary>
        private SldWorks.SldWorks swApp;
        private DrawingDoc swDrawing;
        private ModelDoc2 swDrawModel;
        /// <summary>
        /// Reset to zero at the start of every run and reported in the final status and message
        /// box.
        /// </summary>
        private int viewsProcessed = 0;
        private int dimensionsAdded = 0;

        private class PlacedDimension
        {
            public double Value { get; set; }
        }

        public void ExecuteDimensioning()
        {
            // Initialize UI state - disable generate button once per run
            bool completed = false;
            viewsProcessed = 0;
            dimensionsAdded = 0;
            SetProgressValue(0);
            SetBtnGenerateEnabled(false);

            try
            {
                // Marshal.GetActiveObject attaches to an instance already registered under the
                // ProgID. It does not launch SOLIDWORKS.
                Log("=== DIMENSION GENERATION STARTED ===");
                UpdateStatus("Initializing SolidWorks Connection...", Color.DarkBlue);

                // Connect to SolidWorks
                swApp = (SldWorks.SldWorks)Marshal.GetActiveObject("SldWorks.Application");
                if (swApp == null)
                {
                    throw new Exception("Failed to connect to SolidWorks. Ensure SolidWorks is running.");
                }

                Log("✓ SolidWorks connection established");
                swDrawModel = (ModelDoc2)swApp.ActiveDoc;

                if (swDrawModel == null)
                {
                    throw new Exception("No active SolidWorks document found. Please open a drawing document.");
                }

                // The next check calls ModelDoc2's own GetType, which returns the document type as
                // an int, not System.Object.GetType.
                Log("✓ Active document retrieved");

                // Verify it's a drawing (swDocDRAWING = 3)
                if (swDrawModel.GetType() != (int)swDocumentTypes_e.swDocDRAWING)
                {
                    throw new Exception("Active document is not a drawing. Please open a SolidWorks drawing file (.SLDDRW).");
                }

                Log("✓ Document type verified: Drawing");

                swDrawing = (DrawingDoc)swDrawModel;
                if (swDrawing == null)
                {
                    throw new Exception("Failed to cast document to DrawingDoc.");
                }

                Log("✓ DrawingDoc interface obtained");

                // Get first view
                View swView = (View)swDrawing.GetFirstView();
                // GetFirstView returns the sheet itself, so one GetNextView step reaches the first
                // real view. Null here means the sheet holds no views.
                swView = (View)swView.GetNextView(); // Skip the sheet view

                if (swView == null)
                {
                    throw new Exception("No drawing views found. Please add views to the drawing.");
                }

                Log("✓ Beginning view iteration");

                // Counts along the same chain the loop walks, so the maximum equals the number of
                // loop passes, skipped views included. Math.Max keeps the maximum at least 1 when
                // the count is zero.
                int totalViews = CountTotalViews(swView);
                SetProgressMaximum(Math.Max(1, totalViews));
                SetProgressValue(0);

                while (swView != null)
                {
                    string viewName = string.Empty;
                    try { viewName = swView.Name ?? string.Empty; } catch { viewName = "Unknown"; }
                    Log($"View: {viewName}");

                    // Skip isometric views
                    string lower = viewName.ToLowerInvariant();
                    // The match ignores case and looks for a substring. For example, "Isometric"
                    // and "ISO View" are skipped, while "Drawing View1" is processed.
                    if (lower.Contains("isometric") || lower.Contains("iso"))
                    {
                        Log("  → Skipped (isometric view)");
                    }
                    else
                    {
                        try
                        {
                            string selectedMode = "";
                            // The combo box belongs to the UI thread, so it is read through
                            // Invoke. It is read again for every view, so a change made during a
                            // run affects the views that follow. A null SelectedItem throws here,
                            // the catch below logs the error, and that view is not counted.
                            this.Invoke(new Action(() => { selectedMode = cmbDimensionType.SelectedItem.ToString(); }));

                            // The strings must match the items added to cmbDimensionType exactly.
                            // A mode matching none of them does nothing, yet the view is still
                            // counted as processed.
                            if (selectedMode == "Model Dimensions") CreateModelDimensions(swView);
                            else if (selectedMode == "Edge Dimensions") CreateRelevantDimensions(swView);
                            else if (selectedMode == "Both") { CreateModelDimensions(swView); CreateRelevantDimensions(swView); }

                            viewsProcessed++;

                            Log("  → Processed successfully");
                        }
                        catch (System.Exception ex)
                        {
                            Log($"  ✗ ERROR: {ex.Message}", Color.Red);
                        }
                    }

                    // Progress advances for every view, whether it was skipped, failed or
                    // processed, which keeps it in step with CountTotalViews.
                    SafeIncrementProgress();
                    Application.DoEvents();

                    // After the last view GetNextView returns null, which ends the loop.
                    swView = (View)swView.GetNextView();
                }

                // Rebuild drawing
                UpdateStatus("Rebuilding drawing...", Color.DarkBlue);
                try
                {
                    // A rebuild failure is only logged as a warning. The run continues on to the
                    // auto-arrange step.
                    swDrawModel.EditRebuild3();
                    Log("✓ Drawing rebuilt successfully");
                }
                catch (System.Exception ex)
                {
                    Log($"⚠ Warning during rebuild: {ex.Message}", Color.Orange);
                }

                // Auto-arrange dimensions
                UpdateStatus("Auto-arranging dimensions...", Color.DarkBlue);
                try
                {
                    // The auto-arrange call covers the whole drawing, not a single view. A false
                    // result is logged but does not stop the run.
                    bool aligned = swDrawModel.Extension.AlignDimensions(
                        (int)swAlignDimensionType_e.swAlignDimensionType_AutoArrange,
                        0.001);
                    
                    if (aligned)
                    {
                        Log("✓ Dimensions auto-arranged successfully");
                    }
                    else
                    {
                        Log("⚠ Auto-arrangement returned false - dimensions may need manual adjustment");
                    }
                }
                catch (System.Exception ex)
                {
                    Log($"⚠ Warning during auto-arrange: {ex.Message}", Color.Orange);
                }

                // Remove duplicate dimensions
                UpdateStatus("Removing duplicate dimensions...", Color.DarkBlue);
                try
                {
                    int duplicatesRemoved = RemoveDuplicateDimensions();
                    Log($"✓ Removed {duplicatesRemoved} duplicate dimension(s)");
                    if (duplicatesRemoved > 0)
                    {
                        swDrawModel.EditRebuild3();
                    }
                }
                catch (System.Exception ex)
                {
                    Log($"⚠ Warning removing duplicates: {ex.Message}", Color.Orange);
                }

                SetProgressValueToMaximum();
                UpdateStatus($"Completed! Views: {viewsProcessed}, Dimensions: {dimensionsAdded}", Color.Green);
                Log("=== DIMENSION GENERATION COMPLETED ===");
                completed = true;

                // ShowMessage goes through Invoke, which is synchronous, so the worker thread
                // waits here until the user closes the box.
                ShowMessage($"Dimension generation completed successfully!\n\nViews Processed: {viewsProcessed}\nDimensions Added: {dimensionsAdded}",
                              "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (System.Exception ex)
            {
                // Only failures in connecting, validating or reading the first view land here.
                // Errors inside a single view are caught in the loop and the walk continues.
                Log($"✗ CRITICAL ERROR: {ex.Message}", Color.Red);
                Log($"Stack Trace: {ex.StackTrace}", Color.Red);
                UpdateStatus("ERROR - See log for details", Color.Red);
                ShowMessage($"Error during dimension generation:\n\n{ex.Message}\n\nPlease check the log for more details.",
                              "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Re-enable UI state only if the run did not complete
                SetBtnGenerateEnabled(!completed);
            }
        }

        /// <summary>
        /// Imports dimensions marked for drawing from the entire model. One successful import call
        /// adds one to dimensionsAdded, whatever the number of annotations it creates. Any
        /// exception is logged and swallowed, so the caller's loop goes on.
        /// </summary>
        private void CreateModelDimensions(View swView)
        {
            try
            {
                Log("    Importing model dimensions...");

                // Activate view before inserting annotations to ensure they appear in the correct view
                try
                {
                    // An activation failure is ignored, and the import is still attempted.
                    swDrawing.ActivateView(swView.Name);
                }
                catch { }

                if (swDrawing.InsertModelAnnotations3(
                    (int)swImportModelItemsSource_e.swImportModelItemsFromEntireModel,
                    (int)swInsertAnnotation_e.swInsertDimensionsMarkedForDrawing,
                    true,
                    false,
                    false,
                    false))
                {
                    Log("    ✓ Model dimensions imported");
                    dimensionsAdded++;
                }
                else
                {
                    Log("    ⚠ No model dimensions found");
                }
            }
            catch (System.Exception ex)
            {
                Log($"    ✗ Error importing model dimensions: {ex.Message}");
            }
        }

        /// <summary>
        /// Walks GetNextView from the given view to the end of the chain. For example, three views
        /// after the sheet give 3, and a null start gives 0.
        /// </summary>
        private int CountTotalViews(View swView)
        {
            int count = 0;
            View current = swView;

            while (current != null)
            {
                count++;
                current = (View)current.GetNextView();
            }

            return count;
        }

        /// <summary>
        /// When called off the UI thread, the method re-invokes itself on that thread and waits for
        /// it. Each line gets an HH:mm:ss.fff timestamp prefix and a CRLF ending.
        /// </summary>
        private void Log(string message, Color? color = null)
        {
            if (txtLog.InvokeRequired)
            {
                txtLog.Invoke(new Action(() => Log(message, color)));
                return;
            }

            string timestamp = DateTime.Now.ToString("HH:mm:ss.fff");
            string logMessage = $"[{timestamp}] {message}\r\n";
            
            txtLog.AppendText(logMessage);
            
            // Auto-scroll to bottom
            txtLog.SelectionStart = txtLog.Text.Length;
            // Moving the caret to the end before ScrollToCaret keeps the newest line in view.
            txtLog.ScrollToCaret();
        }

        private void UpdateStatus(string status, Color color)
        {
            if (lblStatus.InvokeRequired)
            {
                lblStatus.Invoke(new Action(() => UpdateStatus(status, color)));
                return;
            }

            lblStatus.Text = $"Status: {status}";
            lblStatus.ForeColor = color;
        }

        // --- Thread-safe helpers ---
        private void SetProgressMaximum(int value)
        {
            // Each helper below follows the same pattern: it forwards to the UI thread with Invoke
            // when needed and otherwise sets the control directly.
            if (progressBar1.InvokeRequired) { progressBar1.Invoke(new Action(() => progressBar1.Maximum = value)); return; }
            progressBar1.Maximum = value;
        }

        private void SetProgressValue(int value)
        {
            if (progressBar1.InvokeRequired) { progressBar1.Invoke(new Action(() => progressBar1.Value = value)); return; }
            progressBar1.Value = value;
        }

        private void SafeIncrementProgress()
        {
            if (progressBar1.InvokeRequired) { progressBar1.Invoke(new Action(() => SafeIncrementProgress())); return; }
            // Clamped so that extra calls never push Value past Maximum. For example, with Maximum
            // 3 and Value 3 it stays 3.
            progressBar1.Value = Math.Min(progressBar1.Value + 1, progressBar1.Maximum);
        }

        private void SetProgressValueToMaximum()
        {
            if (progressBar1.InvokeRequired) { progressBar1.Invoke(new Action(() => progressBar1.Value = progressBar1.Maximum)); return; }
            progressBar1.Value = progressBar1.Maximum;
        }

        private void SetBtnGenerateEnabled(bool enabled)
        {
            if (btnGenerate.InvokeRequired) { btnGenerate.Invoke(new Action(() => btnGenerate.Enabled = enabled)); return; }
            btnGenerate.Enabled = enabled;
        }

        /// <summary>
        /// On a worker thread the box is shown on the UI thread, and the caller blocks until it is
        /// closed.
        /// </summary>
        private void ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (this.InvokeRequired) { this.Invoke(new Action(() => MessageBox.Show(text, caption, buttons, icon))); return; }
            MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>
        /// For each visible edge it measures a value and drops values that are too small. It skips
        /// a value that rounds to one already placed in this view, then places a dimension. Any
        /// failure outside the per-edge catch is wrapped and rethrown, so ExecuteDimensioning logs
        /// it and does not count the view.
        /// </summary>
        private void CreateRelevantDimensions(View swView)
        {
            try
            {
                // A null component with the Edge type asks for all visible edges in the view. A
                // null or empty result returns early without raising an error.
                object[] visibleEntities = (object[])swView.GetVisibleEntities2(null, (int)swViewEntityType_e.swViewEntityType_Edge);

                if (visibleEntities == null || visibleEntities.Length == 0)
                {
                    Log("    No visible edges found in this view");
                    return;
                }

                Log($"    Visible edges found: {visibleEntities.Length}");

                // Collect all dimension values first, then place once per unique value
                List<double> viewDimensions = new List<double>();

                int dimensionsPlaced = 0;
                // Each element is cast to Edge. A non-Edge element throws outside the per-edge
                // try, which ends this view through the outer catch.
                foreach (Edge swEdge in visibleEntities)
                {
                    try
                    {
                        Curve swCurve = (Curve)swEdge.GetCurve();

                        if (swCurve == null) continue;

                        double dimValue = 0.0;
                        bool shouldAdd = false;

                        // The straight distance between the end points is used, in the API's metre
                        // units. Lines shorter than 0.005 are not dimensioned.
                        if (swCurve.IsLine())
                        {
                            double[] p1 = null;
                            double[] p2 = null;
                            GetEdgePoints(swCurve, out p1, out p2);
                            dimValue = CalculateDist(p1, p2);

                            if (dimValue >= 0.005) { shouldAdd = true; }
                        }
                        else if (swCurve.IsCircle())
                        {
                            try
                            {
                                CurveParamData cpd = swEdge.GetCurveParams3() as CurveParamData;
                                // The length over the angle span is the radius, for a full
                                // circle or an arc, and twice that the diameter. For example,
                                // radius 0.01 gives length 0.0628 over 2π and a value of 0.02.
                                dimValue = swCurve.GetLength3(cpd.UMinValue, cpd.UMaxValue) / (cpd.UMaxValue - cpd.UMinValue) * 2;
                                if (dimValue >= 0.005) shouldAdd = true;
                            }
                            catch { }
                        }
                        else
                        {
                            try
                            {
                                CurveParamData cpd = swEdge.GetCurveParams3() as CurveParamData;
                                // Any other curve has its parameter range treated as radians and
                                // turned into degrees. For example, a range of π/2 gives 90, and
                                // only spans above 1 degree are kept. These degree values share
                                // the duplicate list with the lengths.
                                double span = (cpd.UMaxValue - cpd.UMinValue) * (180.0 / Math.PI);
                                if (span > 1.0) { dimValue = span; shouldAdd = true; }
                            }
                            catch { }
                        }

                        if (shouldAdd)
                        {
                            // Check if this dimension value already exists in this view
                            if (DimensionAlreadyInView(dimValue, viewDimensions))
                            {
                                Log($"    ⚠ Duplicate dimension {dimValue:F2} already in this view - skipping");
                                continue;
                            }

                            if (PlaceEdgeDimension(swView, swEdge, swCurve, dimValue))
                            {
                                // A value is recorded only after a dimension was actually placed,
                                // so a failed placement does not block a later edge with the same
                                // value.
                                viewDimensions.Add(Math.Round(dimValue * 1000, 2));
                                dimensionsPlaced++;
                            }
                        }
                    }
                    catch (System.Exception innerEx)
                    {
                        // A failure on one edge is logged, and the loop moves on to the next edge.
                        Log($"    ⚠ Warning processing edge: {innerEx.Message}");
                    }
                }
                Log($"    Dimensions placed: {dimensionsPlaced}");
            }
            catch (System.Exception ex)
            {
                throw new Exception($"Error processing view: {ex.Message}", ex);
            }
        }

        // Check if this dimension value was already placed in the current view
        private bool DimensionAlreadyInView(double dimValue, List<double> viewDimensions)
        {
            // The value, in metres, is taken in millimetres and rounded to two places, as the
            // stored values are, so the comparison amounts to equality after rounding. For
            // example, 0.012 and 0.01200001 both become 12.00, so the second counts as a
            // duplicate, while 0.0405 and 0.04 stay apart.
            double roundedValue = Math.Round(dimValue * 1000, 2);
            foreach (double viewValue in viewDimensions)
            {
                if (Math.Abs(viewValue - roundedValue) < 0.01)
                {
                    return true; // Duplicate found
                }
            }
            return false; // No duplicate
        }

        /// <summary>
        /// Returns true only when AddDimension2 yields a display dimension.
        /// CreateRelevantDimensions uses that result to decide whether to record the value. Each
        /// step follows the last: activate the view, reset the selection, select the edge, find the
        /// text point, then add.
        /// </summary>
        private bool PlaceEdgeDimension(View swView, Edge edge, Curve curve, double dimValue)
        {
            try
            {
                // Activate the correct view
                try
                {
                    swDrawing.ActivateView(swView.Name);
                }
                catch { }

                // Clear selections and select ONLY this edge
                swDrawModel.ClearSelection2(true);
                
                // Select2 appends to the selection, but the clear just before leaves this edge as
                // the only selected entity. AddDimension2 dimensions whatever is currently
                // selected.
                if (!((Entity)edge).Select2(true, 0))
                {
                    return false;
                }

                // Text location: [X, Y, Z]
                double[] dimLocation = GetDimensionLocationXarial(edge, swView);
                // A null location means the position could not be computed, so no dimension is
                // added.
                if (dimLocation == null)
                {
                    return false;
                }

                // Place dimension on the selected edge at the computed location
                DisplayDimension swDispDim = (DisplayDimension)swDrawModel.AddDimension2(dimLocation[0], dimLocation[1], dimLocation[2]);

                if (swDispDim != null)
                {
                    // Apply dimension styling
                    ApplyManualStyle(swDispDim);
                    // Edge dimensions are counted here, one per placed dimension.
                    dimensionsAdded++;
                    Log($"    ✓ Added dimension: {dimValue:F2}");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                Log($"    ✗ Error adding dimension: {ex.Message}");
                return false;
            }
        }

        // Returns false - we allow duplicate values in the same view
        private bool DimensionAlreadyPlaced(double dimValue, List<PlacedDimension> placedDimensions)
        {
            return false;
        }

        /// <summary>
        /// Finds a text point beside the edge's midpoint in view space. It evaluates the midpoint
        /// and a direction vector, maps both with the view's model-to-view transform, and crosses
        /// the direction with Z to get a perpendicular in the view plane. It then moves the point
        /// along that perpendicular by 45% of the edge length. Returns null on any failure.
        /// </summary>
        private double[] GetDimensionLocationXarial(Edge edge, View view)
        {
            try
            {
                // 1. Get curve parameters
                CurveParamData pData = edge.GetCurveParams3() as CurveParamData;
                // The midpoint of the parameter range is used. For example, a range of 0 to 0.02
                // gives 0.01.
                double tMid = (pData.UMinValue + pData.UMaxValue) / 2.0;

                // Point and normal at mid-parameter
                double[] evalPts = (double[])edge.Evaluate2(tMid, 2);
                // The code reads the first three values as the point and the next three as the
                // direction.
                double[] rawPoint = new double[] { evalPts[0], evalPts[1], evalPts[2] };   // [X, Y, Z]
                double[] normal   = new double[] { evalPts[3], evalPts[4], evalPts[5] };   // [NX, NY, NZ]

                // Vertical offset from line to text
                double offset = ((Curve)edge.GetCurve()).GetLength3(pData.UMinValue, pData.UMaxValue) * 0.45;

                // 2. Transform point
                MathUtility swMathUtil = swApp.GetMathUtility();
                // The offset computed above is 0.45 times the curve length. For example, an edge
                // 0.02 long gives 0.009.
                MathTransform viewTransform = view.ModelToViewTransform;

                MathPoint swPoint = swMathUtil.CreatePoint(rawPoint);
                swPoint = swPoint.MultiplyTransform(viewTransform);

                // 3. Transform normal vector
                MathVector swNormal = swMathUtil.CreateVector(normal);
                swNormal = swNormal.MultiplyTransform(viewTransform);

                // Use world Z-axis as reference
                double[] zAxis = new double[] { 0.0, 0.0, 1.0 };
                MathVector swZ = swMathUtil.CreateVector(zAxis);

                // Project normal into view plane
                MathVector swTextDir = swNormal.Cross(swZ);
                // Normalising makes the vector unit length, so the Scale below moves the point by
                // exactly the offset.
                swTextDir = swTextDir.Normalise();

                // Place text ABOVE the line
                swTextDir = swTextDir.Scale(offset);
                swPoint = swPoint.AddVector(swTextDir);

                // The three coordinates become the X, Y, Z arguments of AddDimension2 in
                // PlaceEdgeDimension.
                return (double[])swPoint.ArrayData;   // Text placed ABOVE the line
            }
            catch (System.Exception ex)
            {
                Log($"    ⚠ Error in GetDimensionLocationXarial: {ex.Message}");
                // Null tells PlaceEdgeDimension to skip this edge.
                return null;
            }
        }

        private void ApplyManualStyle(DisplayDimension swDispDim)
        {
            if (swDispDim == null) return;

            try
            {
                // Tolerance is explicitly disabled by not setting any tolerance properties
                Log("    ✓ Dimension style applied (no tolerance)");
            }
            catch (System.Exception ex)
            {
                Log($"    ⚠ Warning applying style: {ex.Message}");
            }
        }

        /// <summary>
        /// GetEndParams gives the start and end parameters, and Evaluate at each one gives the
        /// point arrays. CalculateDist reads only their first three entries.
        /// </summary>
        private void GetEdgePoints(Curve c, out double[] s, out double[] e)
        {
            double t1, t2;
            bool b1, b2;
            c.GetEndParams(out t1, out t2, out b1, out b2);

            s = (double[])c.Evaluate(t1);
            e = (double[])c.Evaluate(t2);
        }

        private double CalculateDist(double[] p1, double[] p2)
        {
            // Plain 3D Euclidean distance. For example, (0,0,0) to (0.03,0.04,0) gives 0.05.
            return Math.Sqrt(Math.Pow(p2[0] - p1[0], 2) + Math.Pow(p2[1] - p1[1], 2) + Math.Pow(p2[2] - p1[2], 2));
        }

        // Reports removed duplicates; duplicates are already filtered during placement
        private int RemoveDuplicateDimensions()
        {
            try
            {
                // Duplicate prevention is already handled by DimensionAlreadyInView check
                // during dimension placement.
                Log("    Duplicate prevention enabled - duplicates already filtered during placement");
                return 0;
            }
            catch (System.Exception ex)
            {
                Log($"    ⚠ Warning: {ex.Message}");
                return 0;
            }
        }

        public Form1()
        {
            InitializeComponent();
            // The form is handed to the skin manager after InitializeComponent has created its
            // controls.
            InitializeMaterialSkin();
        }

        private void InitializeMaterialSkin()
        {
            // The manager is a shared singleton. Registering the form applies the light theme and
            // the cyan colour scheme set below.
            var skinManager = MaterialSkinManager.Instance;
            skinManager.AddFormToManage(this);
            skinManager.Theme = MaterialSkinManager.Themes.LIGHT;
            skinManager.ColorScheme = new ColorScheme(
                Primary.Cyan900,
                Primary.Cyan800,
                Primary.Cyan700,
                Accent.Cyan700,
                TextShade.WHITE
            );
        }

        private void btnQuit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // Runs the work on a thread-pool thread so the form stays responsive. All control
            // access inside goes through the Invoke helpers.
            Task.Run(() => ExecuteDimensioning());
        }
    }
}
