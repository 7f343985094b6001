/*
 * Adds a standard sheet-metal note to the active SolidWorks drawing when the button is clicked.
 * The click handler attaches to the running SolidWorks instance and checks that the active
 * document is a drawing whose first model view shows a part. ExtractBendingParameters then builds
 * the note text from that part's first sheet-metal feature. ComputeMatrixXY turns one cell of a 3
 * × 3 grid over the sheet into a position, and AddBendNoteToDrawing inserts the text there. Each
 * step stops quietly or with a message box when its input is missing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using View = SolidWorks.Interop.sldworks.View;
using MaterialSkin;
using MaterialSkin.Controls;
using System.Runtime.InteropServices;


namespace AddNotes
{
    public partial class Form1 : MaterialForm
    {
        /// <summary>
        /// Registers the form with the shared MaterialSkin manager so the theme and colour scheme
        /// set below apply to it.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            var materialSkinManager = MaterialSkinManager.Instance;
            materialSkinManager.AddFormToManage(this);
            materialSkinManager.Theme = MaterialSkinManager.Themes.LIGHT;
            materialSkinManager.ColorScheme = new ColorScheme(
                Primary.Cyan900, Primary.Cyan800,
                Primary.Cyan700, Accent.Cyan700,
                TextShade.WHITE
            );
        }

        private void btnAddnotes_Click(object sender, EventArgs e)
        {
            SldWorks swApp = null;

            // connect solidworks with App plugin
            try
            {
                // GetActiveObject throws when no running SolidWorks instance is registered, and
                // the catch turns that into a message instead of a crash.
                swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
            }
            catch (Exception ex)
            {
                MessageBox.Show("SolidWorks is not running.");
                return;
            }

            // Obtain active Model Doc
            ModelDoc2 swModel = swApp.ActiveDoc;

            if (swModel == null)
            {
                MessageBox.Show("No active document found.");
                return;
            }

            // Check doc type, only drawing doc is able to process
            // no model (part) is allowed to process

            if (swModel.GetType() != (int)swDocumentTypes_e.swDocDRAWING)
            {
                MessageBox.Show("Please open a drawing document.");
                return;
            }


            if (swModel.GetType() == (int)swDocumentTypes_e.swDocDRAWING)
            {
                // define output
                string noteText = "";
                bool wasFunSucc = false;

                var swDraw = (DrawingDoc)swModel;

                // Get first drawing view
                View swView = swDraw.GetFirstView(); // This is the sheet/empty view
                // The first view is the sheet itself, so the next one is the first model view. On
                // a sheet with no model view this is null and nothing is added.
                swView = swView.GetNextView(); // This is your actual part view

                if (swView != null)
                {
                    ModelDoc2 swRefModel = swView.ReferencedDocument;

                    if (swRefModel == null)
                    {
                        MessageBox.Show("The model of the first view is not loaded.");
                        return;
                    }

                    // Only a part carries the sheet-metal feature read below, so views of other
                    // document types are skipped without a message.
                    if (swRefModel.GetType() == (int)swDocumentTypes_e.swDocPART)
                    {
                        PartDoc swPart = swRefModel as PartDoc;

                        ExtractBendingParameters(swModel, swPart, ref noteText, ref wasFunSucc);

                        double sheetWidth = 0.0;
                        double sheetHeight = 0.0;

                        Sheet sheet = swDraw.GetCurrentSheet();
                        // GetSize fills both values by reference in metres, the unit that
                        // ComputeMatrixXY and its 0.01 margins work in.
                        sheet.GetSize(ref sheetWidth, ref sheetHeight);

                        //matrix coordinate: 3 x 3
                        int totalCols = 3;
                        int totalRows = 3;
                       
                        //current cell coordinate: colIndex X , rowIndex Y
                        int curRowIndex = 1;
                        // Row 1, column 2 is the middle row of the right-hand column, with both
                        // indexes counted from zero and rows counted from the top.
                        int curColIndex = 2;

                        var (noteX, noteY) = ComputeMatrixXY(
                                                    totalCols, totalRows,
                                                    curRowIndex, curColIndex,
                                                    sheetWidth, sheetHeight
                                                                            );

                        ExtractBendingParameters(swModel, swPart, ref noteText, ref wasFunSucc);
                        // If extraction failed, noteText is still empty and AddBendNoteToDrawing
                        // returns without inserting anything.
                        AddBendNoteToDrawing(swModel, noteText, noteX, noteY);
                    }
                }

            }

        }



        /// <summary>
        /// Splits the sheet, less a 0.01 margin on each side, into equal cells and returns the
        /// centre of cell (row, col). Example: a 0.42 × 0.297 sheet leaves 0.40 × 0.277, so each
        /// cell is 0.1333 × 0.0923. Cell row 1, col 2 gives x = 0.01 + 2 × 0.1333 + 0.0667 ≈ 0.3433
        /// and y = 0.01 + 1 × 0.0923 + 0.0462 ≈ 0.1485. Indexes outside 0 to count − 1 land outside
        /// the usable area.
        /// </summary>
        private (double x, double y) ComputeMatrixXY(
                                        int totalCols,
                                        int totalRows,
                                        int row,
                                        int col,
                                        double sheetWidth,
                                        double sheetHeight)
        {
            double leftMargin = 0.01;
            double rightMargin = 0.01;
            double bottomMargin = 0.01;
            double topMargin = 0.01;

            double usableWidth = sheetWidth - leftMargin - rightMargin;
            double usableHeight = sheetHeight - bottomMargin - topMargin;

            double cellWidth = usableWidth / totalCols;
            double cellHeight = usableHeight / totalRows;

            // With 3 rows, row 0 becomes 2 (the top band) and row 2 becomes 0.
            int invertedRow = totalRows - 1 - row; // invert Y since the sheet origin is at the bottom


            double noteX = leftMargin + col * cellWidth + cellWidth / 2;
            double noteY = topMargin + invertedRow * cellHeight + cellHeight / 2;

            return (noteX, noteY);
        }



        /// <summary>
        /// Writes the note text for the part's first sheet-metal feature into stndBendParamNote.
        /// isFunSucc becomes true only after the whole text is built. On null input, with no
        /// sheet-metal feature, or on any exception, isFunSucc stays false and stndBendParamNote
        /// keeps the value passed in.
        /// </summary>
        public void ExtractBendingParameters(
            ModelDoc2 swModel,
            PartDoc partDoc,
            ref string stndBendParamNote,
            ref bool isFunSucc)
        {
            // initial return value: false, in order to display error msg
            // value only gets changed at end of program: isFunSucc = true.
            isFunSucc = false;


            if (swModel == null || partDoc == null)
                return;

            try
            {
                Feature feature = partDoc.FirstFeature();
                SheetMetalFeatureData sheetMetalData = null;

                // Find "Sheet-Metal" func
                while (feature != null)
                {
                    try
                    {
                        // GetDefinition can throw for some features, and the catch skips them so
                        // the search goes on.
                        sheetMetalData = feature.GetDefinition() as SheetMetalFeatureData;
                        if (sheetMetalData != null) break;
                    }
                    catch
                    {
                        // Skip to next feature
                    }

                    feature = feature.GetNextFeature();
                }

                if (sheetMetalData == null)
                    return; // no feature sheet-metal found

                // access feature definition before extracting
                sheetMetalData.AccessSelections(swModel, null);

                // handle unit conversion
                double bendRadius_mm = Math.Round(sheetMetalData.BendRadius * 1000.0, 2);
                // The API gives metres, so multiplying by 1000 gives millimetres; for example, a
                // thickness of 0.0015 becomes 1.5. Lengths keep two decimals and the K-factor
                // keeps three.
                double thickness_mm = Math.Round(sheetMetalData.Thickness * 1000.0, 2);
                double kFactor = Math.Round(sheetMetalData.KFactor, 3);


                // Default values
                double bendAngleDeg = 90.0;
                // The bend angle, chamfer and tolerance are fixed values and are not read from the
                // part.
                string roundingText = "2 × 45°";
                string radiusTol = "±0,5";

                // Build text multi line
                var sb = new System.Text.StringBuilder();
                // The 0.### format drops trailing zeros, so 2.00 prints as 2, and the current
                // culture decides the decimal separator.
                sb.AppendLine($"Alle nicht bemaßten Biegeradien  R = {bendRadius_mm:0.###}");
                sb.AppendLine($"Alle nicht bemaßten Biegewinkel  = {bendAngleDeg:0}°");
                sb.AppendLine($"Alle nicht bemaßten Fasen        = {roundingText}");
                sb.AppendLine($"Alle nicht bemaßten Radien       = {bendRadius_mm:0.###} {radiusTol}");
                sb.AppendLine();
                sb.AppendLine("—— = Biegekante nach oben");
                sb.AppendLine("—— = edges folded upwards");
                sb.AppendLine("__  = Biegekante nach unten");
                sb.AppendLine("__  = edges folded downwards");
                sb.AppendLine();
                sb.AppendLine($"Blechdicke (Thickness) = {thickness_mm:0.###} mm");
                sb.AppendLine($"K-Faktor               = {kFactor:0.###}");

                stndBendParamNote = sb.ToString();

                // Pairs with AccessSelections above and is reached only after every value has been
                // read.
                sheetMetalData.ReleaseSelectionAccess();

                isFunSucc = true;
            }
            catch
            {
                // Keep null or default in case of an exception
                isFunSucc = false;
            }
        }

        /// <summary>
        /// Returns without change for a null document, empty text or a non-drawing. Otherwise it
        /// inserts the note and moves its annotation 0.03 left of X at height Y, so x = 0.3433
        /// becomes 0.3133.
        /// </summary>
        public void AddBendNoteToDrawing(ModelDoc2 swDraw, string noteText, double X, double Y)
        {
            if (swDraw == null || string.IsNullOrEmpty(noteText))
                return;

            // Only drawing documents are processed
            DrawingDoc swDrawing = swDraw as DrawingDoc;
            if (swDrawing == null)
                return;
      
            // Insert note
            Note swNote = swDraw.InsertNote(noteText);
            // A null result means no note was created, so no position is set.
            if (swNote != null)
            {
                Annotation swAnn = swNote.GetAnnotation();
                swAnn.SetPosition(X - 0.03, Y, 0);
            }
        }


    }
}
