/*
 * Validates the part open in a running SolidWorks session and shows the outcome in two bound
 * lists, then can write those results to an Excel workbook on the desktop. The constructor first
 * attaches to SolidWorks and runs a chain of license, version and machine checks; only if all pass
 * is the window built and bound to itself. The pre-check button attaches again, stores the active
 * part in shared fields, fills the model info list and then runs the check groups in a fixed
 * order, each adding rows to the results list. Most checks walk the feature tree from the first
 * feature, or the part's solid bodies, faces and edges, and stop at their first hit. The export
 * and proceed buttons only read the results or move on to the next window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using VerifyLicense;
using Application = System.Windows.Application;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.IO;
namespace SolidworksDrawingTool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Handle to the running SolidWorks instance; set during the license check and fetched
        /// again on every pre-check run.
        /// </summary>
        private SldWorks swApp;
        /// <summary>
        /// Active document stored by the pre-check button; every check method reads it, so they
        /// give meaningful results only after that handler has stored a part here.
        /// </summary>
        private ModelDoc2 swModel;
        /// <summary>
        /// Same document as swModel, cast to its part interface for body queries; set only when the
        /// active document is a part.
        /// </summary>
        private PartDoc swPart;

        /// <summary>
        /// Rows of the checklist grid, bound through the window being its own DataContext; cleared
        /// at the start of each run, added to by every check group in turn, and the source for the
        /// Excel export.
        /// </summary>
        public ObservableCollection<ValidationResult> ValidationResults { get; set; } = new ObservableCollection<ValidationResult>();
        /// <summary>
        /// Name/value rows for the model info tab, rebuilt from scratch by LoadModelInfo on each
        /// run.
        /// </summary>
        public ObservableCollection<ModelInfoItem> ModelInfoItems { get; set; } = new ObservableCollection<ModelInfoItem>();  //Model Info Tab

        public MainWindow()
        {
            // When any gate fails, shutdown is requested and InitializeComponent is skipped, so no
            // content or bindings are created for this window.
            if (!LicenseCheck())
            {
                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                InitializeComponent();
                // Binding against the window itself exposes the two collections to the XAML by
                // property name.
                this.DataContext = this;
            }
        }

        /// <summary>
        /// Gates start-up in a fixed order: attach to SolidWorks, then license expiry, then the
        /// SolidWorks revision, then the machine ID. Each failure shows its own message and returns
        /// false at once, so later checks never run; the version check reads the revision from
        /// swApp, which is why attaching comes first.
        /// </summary>
        private bool LicenseCheck()
        {
            bool isLicenseValid = true;
            swApp = null;
            try
            {
                // GetActiveObject throws when no instance is registered under that ProgID; the
                // catch turns that into a message and a false result.
                swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("SolidWorks is not running.");
                isLicenseValid = false;
                return isLicenseValid;
            }

            //License Check.
            bool isLicenseExpired = VerifyLicense.LicenseCheck.LicenseExpired();
            if (isLicenseExpired)
            {
                System.Windows.MessageBox.Show("License check failed. Please contact support.");
                isLicenseValid = false;
                return isLicenseValid;
            }

            //CAD Version Check.
            bool isCADVersionValid = VerifyLicense.LicenseCheck.CADVersionCheck(swApp.RevisionNumber());
            if (!isCADVersionValid)
            {
                System.Windows.MessageBox.Show("Incompatible SolidWorks version. Please use a supported version.");
                isLicenseValid = false;
                return isLicenseValid;
            }

            //System Machine ID check.
            bool isMachineIDValid = VerifyLicense.LicenseCheck.CheckMachineID();
            if (!isMachineIDValid)
            {
                System.Windows.MessageBox.Show("Machine ID mismatch. License is not valid for this machine.");
                isLicenseValid = false;
                return isLicenseValid;
            }

            return isLicenseValid;
        }
        /// <summary>
        /// Runs one full validation pass. Results are cleared first so rows from an earlier run
        /// never mix with new ones, even when this run stops early because SolidWorks is missing or
        /// the document is not a part.
        /// </summary>
        private void RunPreCheck_Click(object sender, RoutedEventArgs e)
        {
            // Clear old results
            ValidationResults.Clear();

            swApp = null;
            try
            {
                // Attaching again picks up an instance started or restarted since the window
                // opened.
                swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
            }
            catch (Exception)
            {
                System.Windows.MessageBox.Show("SolidWorks is not running.");
                return;
            }
            swModel = swApp.ActiveDoc as ModelDoc2;
            // The null test covers no open document; the type test keeps assemblies and drawings
            // out, since every check below assumes a part.
            if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocPART)
            {
                System.Windows.MessageBox.Show("Active document is not a Part.");
                return;
            }
            else
            {
                // swPart must be set before the checks because the body-based sheet metal checks
                // read it directly.
                swPart = (PartDoc)swModel;

                // The call order fixes the order of rows in the grid: model info first, then sheet
                // metal, material and custom properties, feature health, sketches, and geometry.
                LoadModelInfo(swModel);
                RunSheetMetalChecks();
                RunMaterialChecks();
                RunFeatureHealthChecks();
                CheckSketchQuality();
                RunGeometryManufacturingChecks(); 
            }
        }
        //Load Model Info Data
        private void LoadModelInfo(ModelDoc2 swModel)
        {
            // Clearing before the null test leaves the tab empty rather than stale when no
            // document is given. Rows are added in a fixed order, and the thickness row appears
            // only for sheet metal parts.
            ModelInfoItems.Clear();

            if (swModel == null) return;

            // ===== Document Type =====
            string docType;
            // GetType returns a swDocumentTypes_e value as an int; any value outside the three
            // handled ones shows as Unknown.
            switch (swModel.GetType())
            {
                case (int)swDocumentTypes_e.swDocPART: docType = "Part"; break;
                case (int)swDocumentTypes_e.swDocASSEMBLY: docType = "Assembly"; break;
                case (int)swDocumentTypes_e.swDocDRAWING: docType = "Drawing"; break;
                default: docType = "Unknown"; break;
            }
            ModelInfoItems.Add(new ModelInfoItem
            {
                Name = "Document Type",
                Value = docType
            });

            // ===== Part Name =====
            ModelInfoItems.Add(new ModelInfoItem
            {
                Name = "Part Name",
                Value = Path.GetFileNameWithoutExtension(swModel.GetTitle())
            });

            // ===== Sheet Metal Status =====
            double thicknessMM;
            // The same feature walk that decides sheet metal status also supplies the thickness,
            // which stays 0 for a part that is not sheet metal.
            bool isSheetMetal = HasSheetMetalFeature(swModel, out thicknessMM);

            ModelInfoItems.Add(new ModelInfoItem
            {
                Name = "Sheet Metal Status",
                Value = isSheetMetal ? "✔ Sheet Metal Part" : "✘ Not a Sheet Metal Part"
            });

            // ===== Thickness =====
            if (isSheetMetal)
            {
                // Thickness is shown with up to three decimals and no trailing zeros: 1.5 mm shows
                // as "1.5 mm", 1.23456 mm as "1.235 mm".
                ModelInfoItems.Add(new ModelInfoItem
                {
                    Name = "Thickness",
                    Value = $"{thicknessMM:0.###} mm"
                });
            }

            // ===== Material =====
            string materialName = GetMaterialName(swModel);
            // A null or empty material name is shown as Not Assigned.
            ModelInfoItems.Add(new ModelInfoItem
            {
                Name = "Material",
                Value = string.IsNullOrEmpty(materialName) ? "Not Assigned" : materialName
            });
        }

        /// <summary>
        /// Walks the feature tree from the first feature and stops at the first feature whose type
        /// name is exactly "SheetMetal", compared case-sensitively. It returns true even when the
        /// definition cannot be read, leaving thickness at 0; a definition thickness of 0.002 m
        /// comes out as 2 mm.
        /// </summary>
        private bool HasSheetMetalFeature(ModelDoc2 swModel, out double thicknessMM)
        {
            thicknessMM = 0;

            Feature swFeat = swModel.FirstFeature();

            while (swFeat != null)
            {
                if (swFeat.GetTypeName2() == "SheetMetal")
                {
                    SheetMetalFeatureData smData = swFeat.GetDefinition() as SheetMetalFeatureData;
                    if (smData != null)
                    {
                        // meters → mm
                        thicknessMM = smData.Thickness * 1000.0;
                    }
                    return true;
                }

                swFeat = swFeat.GetNextFeature();
            }

            return false;
        }

        /// <summary>
        /// Reads the material of the active configuration. A document that is not a part yields an
        /// empty string, and so does a null name, so callers only need an emptiness test.
        /// </summary>
        private string GetMaterialName(ModelDoc2 swModel)
        {
            if (swModel == null)
                return string.Empty;

            PartDoc swPart = swModel as PartDoc;
            if (swPart == null)
                return string.Empty;

            // The active configuration's name is passed because the material lookup is made per
            // configuration.
            string configName = swModel.ConfigurationManager.ActiveConfiguration.Name;

            string database;
            string materialName = swPart.GetMaterialPropertyName2(configName, out database);

            return materialName ?? string.Empty;
        }

        /// <summary>
        /// Adds five Sheet Metal rows in a fixed order. The first two carry their own messages; the
        /// last three go through CreateResult and so read OK or Check failed.
        /// </summary>
        private void RunSheetMetalChecks()
        {
            bool hasSheetMetal = CheckSheetMetalFeature();
            bool hasSingleSheetMetalBody = CheckSingleSheetMetalBody();

            ValidationResults.Add(new ValidationResult
            {
                Category = "Sheet Metal",
                CheckName = "Sheet Metal Feature Present",
                Status = hasSheetMetal ? CheckStatus.Pass : CheckStatus.Fail,
                Message = hasSheetMetal ? "Sheet metal feature found" : "No sheet metal feature"
            });

            ValidationResults.Add(new ValidationResult
            {
                Category = "Sheet Metal",
                CheckName = "Single Sheet Metal Body",
                Status = hasSingleSheetMetalBody ? CheckStatus.Pass : CheckStatus.Fail,
                Message = hasSingleSheetMetalBody ? "Single body OK" : "Multiple sheet metal bodies found"
            });

            ValidationResults.Add(CreateResult("Sheet Metal", "Flat Pattern Exists", CheckFlatPattern()));
            ValidationResults.Add(CreateResult("Sheet Metal", "Fixed Face Defined", CheckFixedFace()));
            ValidationResults.Add(CreateResult("Sheet Metal", "Thickness Defined", CheckThickness()));
        }

        /// <summary>
        /// Passes true for visible-only, so a hidden sheet metal body is not counted here, while
        /// the single-body count below includes hidden bodies.
        /// </summary>
        private bool CheckSheetMetalFeature()
        {
            var bodies = swPart.GetBodies2((int)swBodyType_e.swSolidBody, true) as object[];
            if (bodies == null) return false;
            foreach (Body2 body in bodies)
            {
                if (body.IsSheetMetal())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts every solid sheet metal body, hidden ones included; exactly one passes, so zero
        /// bodies and two or more both fail.
        /// </summary>
        private bool CheckSingleSheetMetalBody()
        {
            var bodies = swPart.GetBodies2((int)swBodyType_e.swSolidBody, false) as object[];
            if (bodies == null) return false;
            int smBodyCount = 0;
            foreach (Body2 body in bodies)
            {
                if (body.IsSheetMetal())
                    smBodyCount++;
            }
            return smBodyCount == 1;
        }

        /// <summary>
        /// Matches the feature type name case-insensitively; the first FlatPattern feature found
        /// ends the walk with true, and a part without one returns false.
        /// </summary>
        private bool CheckFlatPattern()
        {
            Feature swFeat = swModel.FirstFeature();

            while (swFeat != null)
            {
                if (swFeat.GetTypeName2().Equals(
                        "FlatPattern",
                        StringComparison.OrdinalIgnoreCase))
                {
                    return true;   // Flat pattern feature exists
                }

                swFeat = swFeat.GetNextFeature();
            }

            return false;
        }

        /// <summary>
        /// Only the first FlatPattern feature in the tree is inspected, because the method returns
        /// from inside the loop as soon as it finds one.
        /// </summary>
        private bool CheckFixedFace()
        {
            if (swModel == null)
                return false;

            Feature swFeat = swModel.FirstFeature();

            while (swFeat != null)
            {
                if (swFeat.GetTypeName2().Equals(
                        "FlatPattern",
                        StringComparison.OrdinalIgnoreCase))
                {
                    FlatPatternFeatureData flatData =
                        swFeat.GetDefinition() as FlatPatternFeatureData;

                    if (flatData == null)
                        return false;

                    // The fixed face is a selection held in the feature definition, so selection
                    // access is opened before reading it and released right after; after release,
                    // the code uses only whether the face is null.
                    flatData.AccessSelections(swModel, null);

                    Face2 fixedFace = flatData.FixedFace2;

                    flatData.ReleaseSelectionAccess();

                    // If fixed face exists → fixed face is defined
                    return fixedFace != null;
                }

                swFeat = swFeat.GetNextFeature();
            }

            return false;
        }

        /// <summary>
        /// Works like HasSheetMetalFeature but matches the type name case-insensitively and judges
        /// only the first match. An unreadable definition or a thickness of 0 or below fails, and a
        /// part with no sheet metal feature also fails.
        /// </summary>
        private bool CheckThickness()
        {
            if (swModel == null)
                return false;

            Feature swFeat = swModel.FirstFeature();

            while (swFeat != null)
            {
                if (swFeat.GetTypeName2().Equals(
                        "SheetMetal",
                        StringComparison.OrdinalIgnoreCase))
                {
                    SheetMetalFeatureData smData =
                        swFeat.GetDefinition() as SheetMetalFeatureData;

                    // Thickness must exist and be greater than 0
                    return smData != null && smData.Thickness > 0;
                }

                swFeat = swFeat.GetNextFeature();
            }

            return false;
        }

        /// <summary>
        /// Two material rows go through CreateResult, then one row is added per listed custom
        /// property. A missing property is reported as Warning, not Fail, so these rows never show
        /// as failed.
        /// </summary>
        private void RunMaterialChecks()
        {
            ValidationResults.Add(CreateResult("Material", "Material Assigned", CheckMaterialAssigned()));
            ValidationResults.Add(CreateResult("Material", "Density Valid", CheckDensity()));

            // Each name is looked up exactly as written here; a property stored under another
            // spelling reads as missing.
            string[] customPropsToCheck = { "Part Number", "Description", "Material", "Thickness", "Revision" };
            foreach (string prop in customPropsToCheck)
            {
                bool exists = CheckCustomProperty(prop);
                ValidationResults.Add(new ValidationResult
                {
                    Category = "Custom Properties",
                    CheckName = prop,
                    Status = exists ? CheckStatus.Pass : CheckStatus.Warning,
                    Message = exists ? "Property exists" : "Property missing"
                });
            }
        }
        /// <summary>
        /// Public, but it reads the swModel field, so it depends on the pre-check having stored a
        /// part. Unlike GetMaterialName it uses the call without a configuration name; any
        /// exception yields false.
        /// </summary>
        public bool CheckMaterialAssigned()
        {
            try
            {
                if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocPART) return false;

                PartDoc swPart = swModel as PartDoc;
                string database;
                string material = swPart.GetMaterialPropertyName(out database);

                return !string.IsNullOrEmpty(material);
            }
            catch { return false; }
        }

        /// <summary>
        /// Reads the mass properties and treats element 5 of the returned array as the mass; a
        /// positive mass passes. A null result, an array shorter than six values or any exception
        /// fails.
        /// </summary>
        public bool CheckDensity()
        {
            try
            {
                if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocPART) return false;

                int accuracy = 1;
                double[] massProps = swModel.GetMassProperties2(ref accuracy) as double[];
                if (massProps != null && massProps.Length >= 6)
                {
                    double mass = massProps[5];
                    return mass > 0;
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Looks up the name in the custom property manager obtained with an empty configuration
        /// name and tests the resolved value, which is the second out parameter of Get2. A property
        /// that exists but resolves to empty text counts as missing, as does any exception.
        /// </summary>
        public bool CheckCustomProperty(string propName)
        {
            try
            {
                if (swModel == null) return false;

                CustomPropertyManager cpm = swModel.Extension.get_CustomPropertyManager("");
                cpm.Get2(propName, out string resVal, out string resValOut);
                return !string.IsNullOrEmpty(resValOut);
            }
            catch { return false; }
        }
        /// <summary>
        /// Adds four Feature Health rows. Each helper returns true when it finds a problem, so the
        /// status is inverted here: true gives Fail and false gives Pass.
        /// </summary>
        private void RunFeatureHealthChecks()
        {
            bool hasSuppressed = HasSuppressedFeatures();
            ValidationResults.Add(new ValidationResult
            {
                Category = "Feature Health",
                CheckName = "No Suppressed Features",
                Status = hasSuppressed ? CheckStatus.Fail : CheckStatus.Pass,
                Message = hasSuppressed ? "Suppressed features detected" : "No suppressed features"
            });

            bool hasHidden = HasHiddenFeatures();
            ValidationResults.Add(new ValidationResult
            {
                Category = "Feature Health",
                CheckName = "No Hidden / Buried Features",
                Status = hasHidden ? CheckStatus.Fail : CheckStatus.Pass,
                Message = hasHidden ? "Hidden features detected" : "No hidden features"
            });

            bool hasRollback = HasRollback();
            ValidationResults.Add(new ValidationResult
            {
                Category = "Feature Health",
                CheckName = "No Rollback Features",
                Status = hasRollback ? CheckStatus.Fail : CheckStatus.Pass,
                Message = hasRollback ? "Rolled back features detected" : "No rollback features"
            });

            bool hasFailed = HasFailedFeatures();
            ValidationResults.Add(new ValidationResult
            {
                Category = "Feature Health",
                CheckName = "No Failed Features",
                Status = hasFailed ? CheckStatus.Fail : CheckStatus.Pass,
                Message = hasFailed ? "Failed features detected" : "No failed features"
            });
        }
        /// <summary>
        /// Returns true at the first suppressed feature in tree order; an empty tree or a null
        /// model gives false.
        /// </summary>
        private bool HasSuppressedFeatures()
        {
            if (swModel == null)
                return false;

            Feature feat = (Feature)swModel.FirstFeature();

            while (feat != null)
            {
                if (feat.IsSuppressed())
                    return true;

                feat = (Feature)feat.GetNextFeature();
            }

            return false;
        }
        /// <summary>
        /// A feature whose Visible property reads 1 counts as hidden, and the first such feature
        /// ends the walk; any other value is passed over.
        /// </summary>
        private bool HasHiddenFeatures()
        {
            if (swModel == null)
                return false;

            Feature feat = (Feature)swModel.FirstFeature();

            while (feat != null)
            {
                int visible = feat.Visible;

                if (visible == 1)
                    return true;

                feat = (Feature)feat.GetNextFeature();
            }

            return false;
        }
        /// <summary>
        /// Stops at the first feature that reports being rolled back; the flag and break give the
        /// same result as returning from inside the loop.
        /// </summary>
        private bool HasRollback()
        {
            if (swModel == null)
                return false;

            Feature feat = (Feature)swModel.FirstFeature();
            bool rolledBack = false;

            while (feat != null)
            {
                if (feat.IsRolledBack())
                {
                    rolledBack = true;
                    break;
                }

                feat = (Feature)feat.GetNextFeature();
            }

            return rolledBack;
        }
        /// <summary>
        /// The boolean that GetErrorCode2 writes to its out parameter decides the result; the first
        /// feature with it set ends the walk with true.
        /// </summary>
        private bool HasFailedFeatures()
        {
            if (swModel == null)
                return false;

            Feature feat = (Feature)swModel.FirstFeature();

            while (feat != null)
            {
                bool isFailed;
                feat.GetErrorCode2(out isFailed);

                if (isFailed)
                    return true;

                feat = (Feature)feat.GetNextFeature();
            }

            return false;
        }
        /// <summary>
        /// For each feature whose type name is exactly "ProfileFeature", adds four Sketch Quality
        /// rows: definition status, dangling dimensions, use by other features and open contours. A
        /// sketch that cannot be selected, or whose specific feature is not a Sketch, is skipped
        /// without rows. Each skip path advances swFeature itself before continue; without that,
        /// the loop would revisit the same feature forever.
        /// </summary>
        private void CheckSketchQuality()
        {
            if (swModel == null) return;

            SketchManager swSketchMgr = swModel.SketchManager;

            Feature swFeature = swModel.FirstFeature();
            while (swFeature != null)
            {
                if (swFeature.GetTypeName2() == "ProfileFeature")
                {
                    // Select sketch for checking
                    bool selected = swFeature.Select2(false, 0);
                    // Select2 with false replaces the current selection rather than adding to it,
                    // so only this sketch is selected when it is opened for editing.
                    if (!selected)
                    {
                        swFeature = swFeature.GetNextFeature();
                        continue;
                    }

                    Sketch swSketch = swFeature.GetSpecificFeature2() as Sketch;
                    if (swSketch == null)
                    {
                        swFeature = swFeature.GetNextFeature();
                        continue;
                    }

                    // ----- Under-Defined Check -----
                    // The sketch is only opened and closed, never changed, so the status read
                    // below is the user's own.
                    swModel.EditSketch();
                    swModel.InsertSketch2(false);
                    // Any status other than fully constrained, including over-defined, is reported
                    // as under-defined.
                    int constrainedStatus = swSketch.GetConstrainedStatus();
                    bool isUnderDefined = constrainedStatus != (int)swConstrainedStatus_e.swFullyConstrained;
                    ValidationResults.Add(new ValidationResult
                    {
                        Category = "Sketch Quality",
                        CheckName = "No Under-Defined Sketches",
                        Status = isUnderDefined ? CheckStatus.Fail : CheckStatus.Pass,
                        Message = isUnderDefined
                            ? $"Sketch '{swFeature.Name}' is under-defined"
                            : $"Sketch '{swFeature.Name}' fully defined"
                    });
                    // ----- Dangling Dimensions Check -----
                    bool hasDangling = false;
                    // Walks the display dimensions on the sketch feature. A dimension whose value
                    // comes back null, or whose read throws a COM error, marks the sketch as
                    // dangling and stops the walk. A display dimension without an underlying
                    // Dimension is passed over.
                    DisplayDimension swDispDim = swFeature.GetFirstDisplayDimension() as DisplayDimension;
                    while (swDispDim != null)
                    {
                        Dimension swDim = swDispDim.GetDimension2(0);
                        if (swDim != null)
                        {
                            try
                            {
                                // GetConfigurationNames returns the model's configuration names,
                                // and they are fetched again for each dimension.
                                object activeConfig = swModel.GetConfigurationNames();
                                object testVal = swDim.GetSystemValue3(1, activeConfig);

                                if (testVal == null)
                                {
                                    hasDangling = true;
                                    break;
                                }
                            }
                            catch (System.Runtime.InteropServices.COMException)
                            {
                                hasDangling = true;
                                break;
                            }
                        }

                        swDispDim = swDispDim.GetNext() as DisplayDimension;
                    }

                    ValidationResults.Add(new ValidationResult
                    {
                        Category = "Sketch Quality",
                        CheckName = "No Dangling Dimensions",
                        Status = hasDangling ? CheckStatus.Fail : CheckStatus.Pass,
                        Message = hasDangling
                            ? $"Sketch '{swFeature.Name}' has dangling dimensions"
                            : $"No dangling dimensions in '{swFeature.Name}'"
                    });

                    // ----- Unused Sketch Check -----
                    bool isUnused = IsSketchUnused(swFeature);

                    ValidationResults.Add(new ValidationResult
                    {
                        Category = "Sketch Quality",
                        CheckName = "No Unused Sketches",
                        Status = isUnused ? CheckStatus.Fail : CheckStatus.Pass,
                        Message = isUnused
                            ? $"Sketch '{swFeature.Name}' is unused"
                            : $"Sketch '{swFeature.Name}' is used"
                    });

                    // ----- Open Contours Check -----
                    bool hasOpen = HasOpenContours(swFeature);
                    ValidationResults.Add(new ValidationResult
                    {
                        Category = "Sketch Quality",
                        CheckName = "No Open Contours",
                        Status = hasOpen ? CheckStatus.Fail : CheckStatus.Pass,
                        Message = hasOpen
                            ? $"Sketch '{swFeature.Name}' has open contours"
                            : $"All contours closed in '{swFeature.Name}'"
                    });
                }

                swFeature = swFeature.GetNextFeature();
            }
        }
        /// <summary>
        /// A sketch counts as used once any other feature lists it among its parents, and the
        /// parent objects are compared by reference with ==. The whole tree is searched before
        /// returning true, and a null sketch feature counts as unused.
        /// </summary>
        private bool IsSketchUnused(Feature sketchFeat)
        {
            if (sketchFeat == null) return true;

            Feature swFeature = swModel.FirstFeature();
            while (swFeature != null)
            {
                if (swFeature != sketchFeat)
                {
                    object[] parents = swFeature.GetParents() as object[];
                    if (parents != null)
                    {
                        foreach (object parent in parents)
                        {
                            if (parent == sketchFeat)
                            {
                                return false; // Sketch is used
                            }
                        }
                    }
                }
                swFeature = swFeature.GetNextFeature();
            }

            return true; // Sketch is unused
        }
        /// <summary>
        /// Reports an open contour when any SketchContour says it is not closed; entries of another
        /// type are skipped, and a feature that is not a sketch returns false.
        /// </summary>
        private bool HasOpenContours(Feature sketchFeat)
        {
            if (sketchFeat == null) return false;

            Sketch swSketch = sketchFeat.GetSpecificFeature2() as Sketch;
            if (swSketch == null) return false;

            object[] contours = swSketch.GetSketchContours() as object[];
            if (contours == null || contours.Length == 0) return true; // No contours → treat as open issue

            foreach (object contObj in contours)
            {
                SketchContour contour = contObj as SketchContour;
                if (contour == null) continue;

                // Check if contour is closed
                Boolean isClosed = contour.IsClosed();
                if (!isClosed)
                    return true; // Found at least one open contour
            }

            return false; // All contours are closed
        }
        /// <summary>
        /// Each helper answers whether a problem exists, so its result is negated before
        /// CreateResult: a found problem becomes Fail with the text Check failed. The millimetre
        /// limits passed here are converted to metres inside the helpers.
        /// </summary>
        private void RunGeometryManufacturingChecks()
        {
            // Add new Geometry & Manufacturing checks
            ValidationResults.Add(CreateResult(
                "Geometry & Manufacturing",
                "Zero Thickness Geometry",
                !HasZeroThickness(swModel)
            ));

            ValidationResults.Add(CreateResult(
                "Geometry & Manufacturing",
                "Very Small Edges",
                !HasVerySmallEdges(swModel, minLengthMM: 0.5)
            ));

            ValidationResults.Add(CreateResult(
                "Geometry & Manufacturing",
                "Sharp Internal Corners",
                !HasSharpInternalCorners(swModel)
            ));

            ValidationResults.Add(CreateResult(
                "Geometry & Manufacturing",
                "Hole Alignment",
                !AreHolesMisaligned(swModel)
            ));

            ValidationResults.Add(CreateResult(
                "Geometry & Manufacturing",
                "Cut Too Close to Bend",
                !IsCutTooCloseToBend(swModel, minDistanceMM: 0.2)
            ));
        }
        /// <summary>
        /// Flags the part as soon as any face of any solid body, hidden ones included, has an area
        /// below 1e-06. Areas are in square metres, so the limit is 1 mm²; a 0.5 mm by 1 mm face,
        /// 5e-07 m², is flagged.
        /// </summary>
        private bool HasZeroThickness(ModelDoc2 model)
        {
            if (model == null) return false;

            PartDoc part = model as PartDoc;
            if (part == null) return false;

            var bodies = part.GetBodies2(
                (int)swBodyType_e.swSolidBody, false) as object[];
            if (bodies == null) return false;

            foreach (Body2 body in bodies)
            {
                var faces = body.GetFaces() as object[];
                if (faces == null) continue;

                foreach (Face2 face in faces)
                {
                    double area = face.GetArea();
                    if (area < 1e-06) // ~0 area
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Converts the limit to metres and measures each edge curve between its own end
        /// parameters. With the 0.5 mm limit the threshold is 0.0005 m, so a 0.3 mm edge (0.0003 m)
        /// returns true; edges with no curve or unreadable end parameters are skipped.
        /// </summary>
        private bool HasVerySmallEdges(ModelDoc2 model, double minLengthMM)
        {
            if (model == null) return false;

            PartDoc part = model as PartDoc;
            if (part == null) return false;

            double minLengthM = minLengthMM / 1000.0;
            var bodies = part.GetBodies2((int)swBodyType_e.swSolidBody, false) as object[];
            if (bodies == null) return false;

            foreach (Body2 body in bodies)
            {
                var edges = body.GetEdges() as object[];
                if (edges == null) continue;

                foreach (Edge edge in edges)
                {
                    Curve c = edge.GetCurve() as Curve;
                    if (c == null) continue;

                    double start = 0, end = 0;
                    bool closed = false, periodic = false;

                    bool ok = c.GetEndParams(out start, out end, out closed, out periodic);
                    if (!ok) continue;

                    double length = c.GetLength3(start, end);

                    if (length < minLengthM)
                        return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Every cylindrical face of every solid body is tested, so holes, bosses and fillets all
        /// count, and any radius below 1 mm returns true. A 0.8 mm radius, 0.0008 m, is flagged;
        /// exactly 1 mm is not.
        /// </summary>
        private bool HasSharpInternalCorners(ModelDoc2 model)
        {
            if (model == null)
                return false;

            PartDoc part = model as PartDoc;
            if (part == null)
                return false;

            object[] bodies = part.GetBodies2(
                (int)swBodyType_e.swSolidBody, false) as object[];

            if (bodies == null)
                return false;

            foreach (Body2 body in bodies)
            {
                object[] faces = body.GetFaces() as object[];
                if (faces == null)
                    continue;

                foreach (Face2 face in faces)
                {
                    Surface surf = face.GetSurface() as Surface;
                    if (surf == null)
                        continue;

                    // Cylinder = corner / fillet / sharp internal geometry
                    if (surf.IsCylinder())
                    {
                        double[] cParams =
                            surf.CylinderParams as double[];

                        if (cParams == null)
                            continue;

                        // cParams[6] = radius
                        double radius = cParams[6];

                        // 0.001 m = 1 mm
                        if (radius < 0.001)
                            return true; // sharp internal corner found
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Collects the X of each cylindrical face's axis origin and compares every value with the
        /// first one, so only the X coordinate matters and face order picks the baseline. Fewer
        /// than two cylinders pass. For example, origins at X 0.010 m and 0.0103 m differ by 0.0003
        /// m, which falls inside the band, so the holes count as misaligned.
        /// </summary>
        private bool AreHolesMisaligned(ModelDoc2 model)
        {
            if (model == null)
                return false;

            PartDoc part = model as PartDoc;
            if (part == null)
                return false;

            List<double> centerX = new List<double>();

            object[] bodies = part.GetBodies2(
                (int)swBodyType_e.swSolidBody, false) as object[];

            if (bodies == null)
                return false;

            foreach (Body2 body in bodies)
            {
                object[] faces = body.GetFaces() as object[];
                if (faces == null) continue;

                foreach (Face2 face in faces)
                {
                    Surface surf = face.GetSurface() as Surface;
                    if (surf == null) continue;

                    // Cylinder = hole
                    if (surf.IsCylinder())
                    {
                        double[] p = surf.CylinderParams as double[];
                        if (p == null) continue;

                        // p[0],p[1],p[2] = origin X,Y,Z
                        centerX.Add(p[0]);
                    }
                }
            }

            if (centerX.Count < 2)
                return false;

            double baseline = centerX[0];

            foreach (double x in centerX)
            {
                // Within 1 µm of the first cylinder's X counts as in line with it, and more than
                // 0.5 mm off as placed elsewhere; only a difference in between, near the line but
                // not on it, counts as misaligned.
                double dx = Math.Abs(x - baseline);
                if (dx > 1e-6 && dx < 0.0005)
                    return true; // misaligned
            }

            return false;
        }
        /// <summary>
        /// For each circular edge with at least one planar neighbour, measures the closest distance
        /// to every cylindrical face of the same body except the edge's own two faces. With the 0.2
        /// mm limit the threshold is 0.0002 m, so a gap of 0.00015 m returns true; a gap of exactly
        /// 0.0002 m does not.
        /// </summary>
        private bool IsCutTooCloseToBend(ModelDoc2 model, double minDistanceMM)
        {
            if (model == null)
                return false;

            PartDoc part = model as PartDoc;
            if (part == null)
                return false;

            double minDistanceM = minDistanceMM / 1000.0;

            object[] bodies = part.GetBodies2(
                (int)swBodyType_e.swSolidBody, false) as object[];

            if (bodies == null)
                return false;

            foreach (Body2 body in bodies)
            {
                object[] edges = body.GetEdges() as object[];
                if (edges == null) continue;

                foreach (Edge edge in edges)
                {
                    Curve c = edge.GetCurve() as Curve;
                    if (c == null) continue;

                    if (!c.IsCircle()) continue;

                    // Edges without two adjacent faces are skipped, since both faces are read
                    // below.
                    object[] vFaces = edge.GetTwoAdjacentFaces2() as object[];
                    if (vFaces == null || vFaces.Length < 2)
                        continue;

                    Surface f1 = ((Face2)vFaces[0]).GetSurface() as Surface;
                    Surface f2 = ((Face2)vFaces[1]).GetSurface() as Surface;

                    // At least one of the two faces must be planar; a circular edge between two
                    // curved faces is skipped.
                    if ((f1 != null && f1.IsPlane()) ||
                        (f2 != null && f2.IsPlane()))
                    {
                        double s = 0, e = 0;
                        bool closed = false, periodic = false;

                        bool ok = c.GetEndParams(out s, out e, out closed, out periodic);
                        if (!ok) continue;

                        // The bends are the body's cylindrical faces other than the cut's own; the
                        // shortest distance from the cut edge to each is compared with the limit
                        // (-1 means no distance was found).
                        foreach (Face2 bend in body.GetFaces() as object[] ?? new object[0])
                        {
                            Surface bendSurface = bend.GetSurface() as Surface;
                            if (bendSurface == null || !bendSurface.IsCylinder() || Array.IndexOf(vFaces, bend) >= 0)
                                continue;

                            object point1, point2;
                            double distance = model.ClosestDistance(edge, bend, out point1, out point2);
                            if (distance >= 0 && distance < minDistanceM)
                                return true; // Cut edge too close to bend
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Shared row builder for checks without their own messages: true gives Pass with OK, and
        /// false gives Fail with Check failed.
        /// </summary>
        private ValidationResult CreateResult(string category, string name, bool isValid)
        {
            return new ValidationResult
            {
                Category = category,
                CheckName = name,
                Status = isValid ? CheckStatus.Pass : CheckStatus.Fail,
                Message = isValid ? "OK" : "Check failed"
            };
        }
        //Export the validation results to Excel
        private void Viewdetails_Click(object sender, RoutedEventArgs e)
        {
            ExportValidationResultsToExcel();
        }
        /// <summary>
        /// Writes the results to a new Excel workbook through COM, saves it to the desktop and
        /// leaves Excel open. With no results it shows a warning and returns before Excel is
        /// started.
        /// </summary>
        private void ExportValidationResultsToExcel()
        {
            if (ValidationResults == null || ValidationResults.Count == 0)
            {
                System.Windows.MessageBox.Show("No validation results to export.",
                    "Export", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            Microsoft.Office.Interop.Excel.Application excelApp = null;
            Microsoft.Office.Interop.Excel.Workbook workbook = null;
            Microsoft.Office.Interop.Excel.Worksheet worksheet = null;

            try
            {
                excelApp = new Microsoft.Office.Interop.Excel.Application();
                // Excel is made visible and is not quit here, so the workbook stays open for the
                // user after saving.
                excelApp.Visible = true;

                workbook = excelApp.Workbooks.Add();
                worksheet = workbook.Sheets[1];

                worksheet.Name = "Validation Checklist";

                // ===== Headers =====
                worksheet.Cells[1, 1] = "Category";
                worksheet.Cells[1, 2] = "Check Name";
                worksheet.Cells[1, 3] = "Status";
                worksheet.Cells[1, 4] = "Message";

                Microsoft.Office.Interop.Excel.Range headerRange =
                    worksheet.Range["A1", "D1"];
                headerRange.Font.Bold = true;

                // ===== Data =====
                int row = 2;
                // The header sits in row 1, so data starts in row 2 in the grid's order; Status is
                // written with ToString, which gives the enum member name, such as Pass or
                // Warning.
                foreach (var item in ValidationResults)
                {
                    worksheet.Cells[row, 1] = item.Category;
                    worksheet.Cells[row, 2] = item.CheckName;
                    worksheet.Cells[row, 3] = item.Status.ToString();
                    worksheet.Cells[row, 4] = item.Message;
                    row++;
                }

                // ===== Formatting =====
                worksheet.Columns["A:D"].AutoFit();
                // Bolds the whole C column, header included, so the status stands out.
                worksheet.Columns["C"].Font.Bold = true;

                // ===== Save File =====
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                // The timestamp goes down to the minute, so two exports within the same minute
                // produce the same file name.
                string fileName = $"Validation_Checklist_{DateTime.Now:yyyy-MM-dd_HH-mm}.xlsx";
                string filePath = Path.Combine(desktop, fileName);

                // xlOpenXMLWorkbook matches the .xlsx extension given in the file name.
                workbook.SaveAs(
                    filePath,
                    Microsoft.Office.Interop.Excel.XlFileFormat.xlOpenXMLWorkbook
                );

                System.Windows.MessageBox.Show(
                    $"Excel exported successfully:\n{filePath}",
                    "Export Complete",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                // Any failure, including Excel failing to start, is shown in a message rather than
                // thrown, and the finally block still releases whatever was created.
                System.Windows.MessageBox.Show(
                    $"Excel export failed:\n{ex.Message}",
                    "Error",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            finally
            {
                // ===== COM CLEANUP =====
                if (worksheet != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(worksheet);

                // Release runs from worksheet to workbook to application, so child objects go
                // before the objects that own them; each is skipped when creation stopped before
                // it was set.
                if (workbook != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(workbook);

                if (excelApp != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(excelApp);
            }
        }

        //Proceed button to go on the next window
        private void Proceed_Click(object sender, RoutedEventArgs e)
        {
            // The next window is shown before this one closes; under WPF's default
            // OnLastWindowClose shutdown mode, that keeps a window open, so closing this one does
            // not end the application.
            DrawingInput newPage = new DrawingInput();
            newPage.Show();
            this.Close();
        }
    }
}
