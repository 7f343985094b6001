/*
 * A Windows Forms dialog that attaches to a running SOLIDWORKS session when it loads. On each
 * Create click it walks the user through picking a parent view and points on the sheet, then
 * builds a section or detail view from them. Load stores the application and the active drawing in
 * static fields that every later step reads, so Load must succeed before Create can do useful
 * work. The chosen parent view is kept in an instance field and reused by every later view from
 * this form. After each view is made, GetSelectedScale turns the combo box choice into a ratio or
 * a copy-parent flag, and the view is rescaled through a chain of late-bound calls, with each step
 * appended to a log file.
 */
using System;
using System.Windows.Forms;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;

namespace SW_CreateSectionAndDetailViews_V2
{
    public partial class InputUI : MaterialSkin.Controls.MaterialForm
    {
        /// <summary>
        /// Shared by all form instances; GetRandomUppercaseLetter locks on it because Random is not
        /// built for concurrent calls.
        /// </summary>
        static Random _labelRandom = new Random();
        /// <summary>
        /// Serialises appends to the log file so two writes from this process never run at the same
        /// time.
        /// </summary>
        static readonly object _logLock = new object();

        /// <summary>
        /// Set in InputUI_Load from the running SOLIDWORKS instance; being static, every form
        /// instance sees the last value assigned.
        /// </summary>
        public static SldWorks swApp;
        /// <summary>
        /// Active document captured at load; both create methods cast it to DrawingDoc, so they
        /// rely on load having found a drawing.
        /// </summary>
        public static ModelDoc2 swModel;
        /// <summary>
        /// Parent drawing view, picked by the first create call and reused by every later one;
        /// nothing here clears it, so choosing a different parent needs a new form. Typed dynamic
        /// so the scale getters can be called late-bound.
        /// </summary>
        private dynamic _parentView;

        public InputUI()
        {
            // Builds the designer controls first, so the skin manager below has them to restyle.
            InitializeComponent();

            var skinManager = MaterialSkin.MaterialSkinManager.Instance;
            // Registering the form lets the theme and colour scheme set on the next lines apply to
            // it.
            skinManager.AddFormToManage(this);
            skinManager.Theme = MaterialSkin.MaterialSkinManager.Themes.LIGHT;
            skinManager.ColorScheme = new MaterialSkin.ColorScheme(
                MaterialSkin.Primary.Cyan900,
                MaterialSkin.Primary.Cyan800,
                MaterialSkin.Primary.Cyan700,
                MaterialSkin.Accent.CyanA700,
                MaterialSkin.TextShade.WHITE
            );
        }

        private void button_Create_Click(object sender, EventArgs e)
        {
            // Radio buttons sharing a container are mutually exclusive, so at most one of these
            // branches runs; with neither checked the click does nothing.
            if (radioButton_SectionView.Checked == true)
            {
                CreateSectionView();
            }

            if (radioButton_DetailView.Checked == true)
            {
                try
                {
                    CreateDetailView();
                }
                catch (Exception ex)
                {
                    Log("CreateDetailView exception: " + ex.ToString());
                    MessageBox.Show("An error occurred while creating the detail view:\r\n" + ex.Message,
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Asks for a parent view if none is stored, then for two sheet points. Draws a sketch line
        /// between them and places the section view at their midpoint. Any exception from the whole
        /// sequence is logged and shown in an error box.
        /// </summary>
        private void CreateSectionView()
        {
            try
            {
                Log("CreateSectionView started");

                SelectionMgr selMgr = swModel.SelectionManager;

                // Only the first call prompts for a parent; later calls go straight to point
                // picking.
                if (_parentView == null)
                {
                    swModel.ClearSelection2(true);
                    swApp.SendMsgToUser2("Please select parent view.\r\n" + "Please click inside the parent drawing view to select it.", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);
                    // Polls the selection every 100 ms and blocks the calling thread until an
                    // object is selected; a null object clears the selection and keeps waiting.
                    while (true)
                    {
                        Thread.Sleep(100);
                        if (selMgr.GetSelectedObjectCount2(-1) > 0)
                        {
                            _parentView = selMgr.GetSelectedObject6(1, -1);
                            if (_parentView != null)
                            {
                                break;
                            }
                            swModel.ClearSelection2(true);
                        }
                    }
                    swModel.ClearSelection2(true);
                }

                // Clearing here matters because the point waits below finish as soon as anything
                // is selected, so a leftover parent selection would be taken as the first point.
                swModel.ClearSelection2(true);
                swApp.SendMsgToUser2("Please pick the first point and click in the drawing.", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);
                // Polled every 2 seconds, so the reaction to a click can lag by up to that long.
                while (selMgr.GetSelectedObjectCount2(-1) == 0)
                {
                    Thread.Sleep(2000);
                }

                // Reads the pick location of the first selected item as an x, y, z array; the
                // selection is cleared right after so the second wait starts from zero.
                double[] point1 = (double[])selMgr.GetSelectionPoint2(1, -1);
                swModel.ClearSelection2(true);

                swApp.SendMsgToUser2("Please pick the second point and click in the drawing..", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);
                while (selMgr.GetSelectedObjectCount2(-1) == 0)
                {
                    Thread.Sleep(2000);
                }

                double[] point2 = (double[])selMgr.GetSelectionPoint2(1, -1);
                swModel.ClearSelection2(true);

                double pX1 = point1[0];
                double pY1 = point1[1];
                double pZ1 = point1[2];
                double pX2 = point2[0];
                double pY2 = point2[1];
                double pZ2 = point2[2];

                // The view goes halfway between the picks, e.g. points (0.10, 0.20) and (0.30,
                // 0.40) put it at (0.20, 0.30).
                double viewX = (pX1 + pX2) / 2;
                double viewY = (pY1 + pY2) / 2;

                DrawingDoc swDraw = (DrawingDoc)swModel;
                // The paired InsertSketch2 calls wrap the line creation so the line is drawn
                // inside a sketch. The line ends are the picked coordinates, in metres as the view
                // position above.
                swModel.InsertSketch2(true);
                swModel.CreateLine2(pX1, pY1, pZ1, pX2, pY2, pZ2);

                swModel.InsertSketch2(true);

                object customLabel = null;
                // Passed as the creation scale; it stays on the view only when the rescale below
                // is skipped or every attempt fails.
                double scale = 0.00835;
                // One of 26 letters drawn at random, so two views may get the same label.
                string labelDisp = GetRandomUppercaseLetter();

                // May return null; then the scale step is skipped and the user is told that no
                // view was made.
                SolidWorks.Interop.sldworks.View swView = swDraw.CreateSectionViewAt5(viewX, viewY, 0, labelDisp, 1, customLabel, scale);

                // Get selected scale
                double numerator, denominator;
                bool sameAsParent;
                // Read after the view exists, so the combo box as it stands at this moment decides
                // the scale.
                GetSelectedScale(out numerator, out denominator, out sameAsParent);

                if (swView != null)
                {
                    // A fixed or custom ratio is applied directly; sameAsParent instead copies the
                    // parent view's ratio.
                    if (!sameAsParent)
                    {
                        // set the created section view scale
                        try
                        {
                            // Late binding means a member the view object lacks throws at run
                            // time, and each catch moves on to the next way of setting the scale.
                            // E.g. "1:5" tries SetScale2(1, 5), then SetScale(0.2), then Scale =
                            // 0.2.
                            dynamic v = swView;
                            try
                            {
                                v.SetScale2(numerator, denominator);
                                Log($"SetScale2 to {numerator}:{denominator}");
                            }
                            catch
                            {
                                // Fallback single-value attempt using numeric division (safest)
                                try
                                {
                                    v.SetScale(numerator / denominator);
                                    Log($"SetScale to {(numerator / denominator)}");
                                }
                                catch
                                {
                                    try
                                    {
                                        v.Scale = numerator / denominator;
                                        Log($"Scale property set to {(numerator / denominator)}");
                                    }
                                    catch (Exception exSetFail)
                                    {
                                        Log("Failed to set section view scale: " + exSetFail.ToString());
                                    }
                                }
                            }
                        }
                        catch (Exception exSet)
                        {
                            Log("Exception when setting section view scale: " + exSet.ToString());
                        }
                    }
                    else
                    {
                        // copy parent's scale to new section view
                        try
                        {
                            // Reads the parent ratio through two getter names in turn; parentOk
                            // records whether either one gave at least two values.
                            dynamic parentView = _parentView;
                            double parentNum = 0, parentDen = 0;
                            bool parentOk = false;

                            // Try GetScale (SW API) first
                            try
                            {
                                // "as double[]" yields null for any other return type, so a
                                // non-array result falls through to the second getter.
                                double[] arr = parentView.GetScale() as double[];
                                if (arr != null && arr.Length >= 2)
                                {
                                    parentNum = arr[0];
                                    parentDen = arr[1];
                                    parentOk = true;
                                }
                            }
                            catch { }

                            // Fallback to GetScaleRatio
                            try
                            {
                                if (!parentOk)
                                {
                                    // Tried only when GetScale gave nothing usable.
                                    double[] arr2 = parentView.GetScaleRatio() as double[];
                                    if (arr2 != null && arr2.Length >= 2)
                                    {
                                        parentNum = arr2[0];
                                        parentDen = arr2[1];
                                        parentOk = true;
                                    }
                                }
                            }
                            catch { }

                            // An unread ratio or a zero denominator leaves the view at its
                            // creation scale, and no log line is written.
                            if (parentOk && parentDen != 0)
                            {
                                // apply to created view
                                try
                                {
                                    ((dynamic)swView).SetScale2(parentNum, parentDen);
                                    Log($"Copied parent scale {parentNum}:{parentDen}");
                                }
                                catch
                                {
                                    try
                                    {
                                        ((dynamic)swView).SetScale(parentNum / parentDen);
                                        Log($"Copied parent scale {(parentNum / parentDen)}");
                                    }
                                    catch (Exception exApply)
                                    {
                                        Log("Failed copying parent scale: " + exApply.ToString());
                                    }
                                }
                            }
                        }
                        catch (Exception exCopy)
                        {
                            Log("Exception when copying parent scale: " + exCopy.ToString());
                        }
                    }
                }

                // Reached even when every scale attempt failed; those failures show only in the
                // log.
                MessageBox.Show(swView != null ? "Section view created." : "Section view was not created.");
                Log("CreateSectionView completed successfully.");
            }
            catch (Exception ex)
            {
                Log("CreateSectionView exception: " + ex.ToString());
                MessageBox.Show("An error occurred while creating the section view:\r\n" + ex.Message,
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same flow as CreateSectionView, but with a single pick: a circle is sketched at the
        /// point and a detail view is placed just below it. Only the scale handling is inside a try
        /// here, so exceptions while picking or creating leave this method for the click handler.
        /// </summary>
        private void CreateDetailView()
        {
            // Used as the circle radius, in metres as the centre.
            double radiusDetail = 0.01; // 10mm radius default
            SelectionMgr selMgr = swModel.SelectionManager;

            // Get parent view from selection if not already set
            if (_parentView == null)
            {
                swModel.ClearSelection2(true);
                swApp.SendMsgToUser2("Please select parent view.\r\n" + "Please click inside the parent drawing view to select it.", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);
                while (true)
                {
                    Thread.Sleep(100);
                    if (selMgr.GetSelectedObjectCount2(-1) > 0)
                    {
                        _parentView = selMgr.GetSelectedObject6(1, -1);
                        if (_parentView != null)
                        {
                            break;
                        }
                        swModel.ClearSelection2(true);
                    }
                }
                swModel.ClearSelection2(true);
            }

            // Get center point for detail view
            swModel.ClearSelection2(true);
            swApp.SendMsgToUser2("Please pick the point and click in the drawing..", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);
            // The loop exits once anything is selected, and the point of the last selected item
            // is used; e.g. a count of 3 reads the point of item 3.
            int selectionCount = selMgr.GetSelectedObjectCount2(-1);
            while (selectionCount == 0)
            {
                Thread.Sleep(100);
                selectionCount = selMgr.GetSelectedObjectCount2(-1);
            }
            double[] centerPoint = (double[])selMgr.GetSelectionPoint2(selectionCount, -1);

            // Create detail circle
            SketchManager skMgr = swModel.SketchManager;
            DrawingDoc swDraw = (DrawingDoc)swModel;
            swModel.InsertSketch2(true);

            // Circle centre is the pick, with z fixed at 0.
            skMgr.CreateCircleByRadius(centerPoint[0], centerPoint[1], 0, radiusDetail);
            swModel.InsertSketch2(true);

            int viewType = 1;
            int scaleMode = 1;
            string labelDisp = GetRandomUppercaseLetter();

            SolidWorks.Interop.sldworks.View swView = null;
            // Placed 0.05 below the pick, e.g. a pick at (0.20, 0.15) puts the view at (0.20,
            // 0.10).
            swView = swDraw.CreateDetailViewAt4(centerPoint[0], centerPoint[1] - 0.05, 0, viewType, 1.0, 1.0, labelDisp, scaleMode, true, true, false, 5);

            // Errors in this block are logged only; no error box is shown, unlike the section
            // path.
            try
            {
                // Get user-selected scale again (for detail view)
                double numerator, denominator;
                bool sameAsParent;
                // Same scale rules as the section view, read after creation.
                GetSelectedScale(out numerator, out denominator, out sameAsParent);

                if (swView != null)
                {
                    if (!sameAsParent)
                    {
                        // set the created detail view scale
                        try
                        {
                            // Same three-step setter chain as in CreateSectionView.
                            dynamic v = swView;
                            try
                            {
                                v.SetScale2(numerator, denominator);
                                Log($"Detail view SetScale2 to {numerator}:{denominator}");
                            }
                            catch
                            {
                                // Fallback single-value attempt using numeric division (safest)
                                try
                                {
                                    v.SetScale(numerator / denominator);
                                    Log($"Detail view SetScale to {(numerator / denominator)}");
                                }
                                catch
                                {
                                    try
                                    {
                                        v.Scale = numerator / denominator;
                                        Log($"Detail view Scale property set to {(numerator / denominator)}");
                                    }
                                    catch (Exception exSetFail)
                                    {
                                        Log("Failed to set detail view scale: " + exSetFail.ToString());
                                    }
                                }
                            }
                        }
                        catch (Exception exSet)
                        {
                            Log("Exception when setting detail view scale: " + exSet.ToString());
                        }
                    }
                    else
                    {
                        // copy parent's scale to new detail view
                        try
                        {
                            // Copies the parent ratio exactly as in CreateSectionView, through
                            // GetScale and then GetScaleRatio.
                            dynamic parentView = _parentView;
                            double parentNum = 0, parentDen = 0;
                            bool parentOk = false;

                            // Try GetScale (SW API) first
                            try
                            {
                                double[] arr = parentView.GetScale() as double[];
                                if (arr != null && arr.Length >= 2)
                                {
                                    parentNum = arr[0];
                                    parentDen = arr[1];
                                    parentOk = true;
                                }
                            }
                            catch { }

                            // Fallback to GetScaleRatio
                            try
                            {
                                if (!parentOk)
                                {
                                    double[] arr2 = parentView.GetScaleRatio() as double[];
                                    if (arr2 != null && arr2.Length >= 2)
                                    {
                                        parentNum = arr2[0];
                                        parentDen = arr2[1];
                                        parentOk = true;
                                    }
                                }
                            }
                            catch { }

                            if (parentOk && parentDen != 0)
                            {
                                // apply to created view
                                try
                                {
                                    ((dynamic)swView).SetScale2(parentNum, parentDen);
                                    Log($"Detail view copied parent scale {parentNum}:{parentDen}");
                                }
                                catch
                                {
                                    try
                                    {
                                        ((dynamic)swView).SetScale(parentNum / parentDen);
                                        Log($"Detail view copied parent scale {(parentNum / parentDen)}");
                                    }
                                    catch (Exception exApply)
                                    {
                                        Log("Failed copying parent scale to detail view: " + exApply.ToString());
                                    }
                                }
                            }
                        }
                        catch (Exception exCopy)
                        {
                            Log("Exception when copying parent scale to detail view: " + exCopy.ToString());
                        }
                    }
                }

                // Shown even when no scale was applied.
                MessageBox.Show(swView != null ? "Detail view created." : "Detail view was not created.");
                Log("Detail View completed successfully.");
            }
            catch (Exception exScaleHandling)
            {
                Log("GetSelectedScale/Apply for detail view exception: " + exScaleHandling.ToString());
            }
        }

        private void button_Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// "A" plus a value from 0 to 25 gives A to Z, e.g. 3 gives "D".
        /// </summary>
        string GetRandomUppercaseLetter()
        {
            lock (_labelRandom)
            {
                char randomChar = (char)('A' + _labelRandom.Next(26));
                return randomChar.ToString();
            }
        }

        /// <summary>
        /// Turns the combo box choice into a ratio. The defaults, 1:1 and not same-as-parent, are
        /// kept for empty text and for text that is neither a named option nor split by exactly one
        /// colon. E.g. "2:1" gives 2 and 1, while "1:2:3" keeps 1:1.
        /// </summary>
        private void GetSelectedScale(out double numerator, out double denominator, out bool sameAsParent)
        {
            numerator = 1;
            denominator = 1;
            sameAsParent = false;

            try
            {
                // Use ComboBox text (preferred) and fall back to Text property
                string selText = comboBox_Scale.SelectedItem?.ToString() ?? comboBox_Scale.Text ?? string.Empty;
                selText = selText.Trim();
                if (string.IsNullOrEmpty(selText))
                {
                    // keep defaults
                    return;
                }

                // Matched case-insensitively, so typed text in any case counts as the list item.
                if (selText.Equals("Same as Parent View", StringComparison.OrdinalIgnoreCase))
                {
                    // indicate to copy parent scale
                    sameAsParent = true;
                    return;
                }
                else if (selText.Equals("Custom", StringComparison.OrdinalIgnoreCase))
                {
                    // read from textboxes (double or int are fine)
                    double.TryParse(textBox_ScaleN.Text, out numerator);
                    // TryParse sets its out value to 0 when parsing fails, so a blank numerator
                    // gives 0, and a blank denominator becomes 1 through the next line.
                    double.TryParse(textBox_ScaleD.Text, out denominator);

                    if (denominator == 0) denominator = 1; // avoid division by zero
                    return;
                }
                else
                {
                    // expected format "n:d"
                    var parts = selText.Split(':');
                    if (parts.Length == 2)
                    {
                        // Same zero rule: "5:0" becomes 5:1, and a non-numeric side becomes 0 for
                        // the numerator or 1 for the denominator. Parsing uses the current
                        // culture's number format.
                        double.TryParse(parts[0], out numerator);
                        double.TryParse(parts[1], out denominator);
                        if (denominator == 0) denominator = 1; // avoid division by zero
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("GetSelectedScale parse error: " + ex.ToString());
                // fall through to defaults
                numerator = 1;
                denominator = 1;
                sameAsParent = false;
                return;
            }
        }

        // simple file logger for troubleshooting
        private void Log(string message)
        {
            // Opens, appends to and closes the file for every message, so each line is on disk
            // when Log returns. Any I/O failure is dropped, so logging never stops the caller.
            try
            {
                lock (_logLock)
                {
                    // The true argument appends; the file sits in the application base directory
                    // and is created on first write.
                    using (StreamWriter writer = new StreamWriter(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SW_CreateSectionAndDetailViews_V2.log"), true))
                    {
                        // Local time with milliseconds.
                        writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} - {message}");
                    }
                }
            }
            catch
            {
                // swallow logging errors
            }
        }

        /// <summary>
        /// Compares SelectedItem as a string, so text typed into the box never shows the custom
        /// fields; only picking the list's Custom item does.
        /// </summary>
        private void comboBox_Scale_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Case detection
            if (comboBox_Scale.SelectedItem as string == "Custom")
            {
                textBox_ScaleN.Visible = true;
                textBox_ScaleD.Visible = true;
                label_ScaleC.Visible = true;
            }
            else
            {
                textBox_ScaleN.Visible = false;
                textBox_ScaleD.Visible = false;
                label_ScaleC.Visible = false;
            }
        }

        /// <summary>
        /// Fills the defaults and attaches to SOLIDWORKS; on failure it shows a message and
        /// returns, leaving the form open.
        /// </summary>
        private void InputUI_Load(object sender, EventArgs e)
        {
            try
            {
                Log("InputUI_Load started");
                // Defaults
                radioButton_SectionView.Checked = true;

                // The items are added here rather than in the designer, so this line holds the
                // option strings that GetSelectedScale matches.
                comboBox_Scale.Items.AddRange(new object[] { "Same as Parent View", "1:1", "1:2", "1:5", "1:10", "2:1", "5:1", "10:1", "Custom" });
                // Setting the index raises SelectedIndexChanged, which already hides the custom
                // fields for the first item.
                comboBox_Scale.SelectedIndex = 0;
                if (comboBox_Scale.SelectedText == "Custom")
                {
                    textBox_ScaleN.Visible = true;
                    textBox_ScaleD.Visible = true;
                    label_ScaleC.Visible = true;
                }
                else
                {
                    textBox_ScaleN.Visible = false;
                    textBox_ScaleD.Visible = false;
                    label_ScaleC.Visible = false;
                }

                swApp = null;
                try
                {
                    // Attaches to an instance that is already running through the running object
                    // table; it does not start one.
                    swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
                }
                catch (Exception exApp)
                {
                    Log("Failed to get SolidWorks application: " + exApp.ToString());
                    MessageBox.Show("SolidWorks is not running.");
                    return;
                }

                // A non-drawing active document is still stored in swModel; only the message tells
                // the user.
                swModel = (ModelDoc2)swApp.ActiveDoc;
                // Here GetType is the SOLIDWORKS document-type call rather than Object.GetType, so
                // it is compared with the drawing enum value.
                if (swModel == null || swModel.GetType() != ((int)swDocumentTypes_e.swDocDRAWING))
                {
                    MessageBox.Show("Active document is not a Drawing.");
                    return;
                }

                Log("InputUI_Load completed successfully");
            }
            catch (Exception ex)
            {
                Log("InputUI_Load exception: " + ex.ToString());
                MessageBox.Show("Error during form load: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
