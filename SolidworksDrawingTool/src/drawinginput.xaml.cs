/*
 * Collects drawing settings in a WPF window and hands them to cls_drawing, which builds and
 * annotates SolidWorks drawings. Title-block attributes are kept as label, value box and
 * remove-button triples in AttributeGrid. They are mirrored in AttributeWidgetsDict and saved to a
 * key=value text file beside the executable. The sheet count builds one tab per sheet, each with
 * named text boxes and a view panel. The panel's text lines are parsed back by ReadText, ReadInt
 * and ReadDouble when Submit builds a UserDrawingConfig, and Submit then creates a drawing only
 * when the running SolidWorks has a part active. The dimensioning handlers poll the SolidWorks
 * selection on the UI thread to pick a view, sketch or point, then pass the picked names to the
 * helper.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace SolidworksDrawingTool
{
    public partial class DrawingInput : Window
    {
        #region Variable
        /// <summary>
        /// Mirrors the collapsed state that the constructor sets with CollapseOrExpandAll(true);
        /// each toggle flips it, and the button text follows it.
        /// </summary>
        bool _isCollapsed = true;
        /// <summary>
        /// Path of the key=value file that btnSaveAttributes_Click writes and LoadSavedAttributes
        /// reads at start-up; it sits next to the executable, not in a per-user folder.
        /// </summary>
        private string saveFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TitleBlockAttributes.txt");

        /// <summary>
        /// Pairs each attribute's label with its value box. btnSubmit_Click reads title-block
        /// values from here rather than from the grid, so every row added to or removed from
        /// AttributeGrid must be added to or removed from this dictionary as well.
        /// </summary>
        private Dictionary<TextBlock, TextBox> AttributeWidgetsDict = new Dictionary<TextBlock, TextBox>();
        /// <summary>
        /// One helper instance serves every SolidWorks call in this window, from part drawing
        /// creation on Submit to the section, detail and dimension buttons.
        /// </summary>
        cls_drawing _drawingHelper;
        #endregion

        #region Constructor
        public DrawingInput()
        {
            InitializeComponent();

            // Runs right after InitializeComponent because AddAttributeRow needs AttributeGrid to
            // exist; a missing save file just leaves the grid empty.
            LoadSavedAttributes();

            _drawingHelper = new cls_drawing();

            // If the selection-changed handlers below are attached to these combo boxes, the
            // template size must be chosen first: cmbSheetCount_SelectionChanged copies
            // txtTemplateFile.Text into each new tab, so this order lets the tabs start with the
            // template found for the default size.
            cmbTemplateSize.SelectedIndex = 3;
            cmbSheetCount.SelectedIndex = 1;

            // Matches the initial _isCollapsed value of true, so the first click on the button
            // expands.
            BtnToggleAll.Content = "Expand All";
            CollapseOrExpandAll(true);
        }
        #endregion

        #region Drawing Input Helper
        #region Main UI For Collapse/Expand
        private void BtnToggleAll_Click(object sender, RoutedEventArgs e)
        {
            _isCollapsed = !_isCollapsed;
            BtnToggleAll.Content = _isCollapsed ? "Expand All" : "Collapse All";
            CollapseOrExpandAll(_isCollapsed);
        }

        /// <summary>
        /// Hides or shows only the content of each direct child GroupBox tagged "collapsible", so
        /// its header stays visible and clickable; group boxes nested deeper or tagged otherwise
        /// are left as they are.
        /// </summary>
        private void CollapseOrExpandAll(bool collapse)
        {
            foreach (var child in MainStackPanel.Children)
            {
                if (child is GroupBox gb && gb.Tag as string == "collapsible")
                {
                    if (gb.Content is UIElement content)
                        content.Visibility = collapse ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }
        #endregion

        #region Template Size & File Selection
        private void btnBrowseTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                // The Templates folder is created when absent so the dialog below can open inside
                // a folder that exists.
                string templatesFolder = System.IO.Path.Combine(baseDir, "Templates");

                // Create folder if not exists
                if (!Directory.Exists(templatesFolder))
                {
                    Directory.CreateDirectory(templatesFolder);
                }

                OpenFileDialog dlg = new OpenFileDialog
                {
                    InitialDirectory = templatesFolder,  // 👈 default location
                    Filter = "Template Files (*.slddrt)|*.slddrt|All Files|*.*",
                    Title = "Select SolidWorks Template File"
                };

                // Cancelling returns false or null and leaves the current path in place.
                if (dlg.ShowDialog() == true)
                {
                    txtTemplateFile.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as the folder not being creatable, is reported and the path
                // stays unchanged.
                MessageBox.Show("Error selecting template file.\n" + ex.Message);
            }
        }

        /// <summary>
        /// Fills txtTemplateFile with the first file in Templates whose name contains the chosen
        /// size text. For example, "A3" gives the pattern "*A3*.*", which matches "Frame_A3.slddrt"
        /// but also a file of any other extension. Only txtTemplateFile changes; template boxes on
        /// existing sheet tabs keep the copy they got when built.
        /// </summary>
        private void cmbTemplateSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selected = cmbTemplateSize.SelectedItem as ComboBoxItem;
            if (selected != null)
            {
                string selectedText = selected.Content.ToString(); // e.g. "A4"

                // Full path: AppDomain BaseDirectory + \Templates
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                string templatesFolder = System.IO.Path.Combine(baseDir, "Templates");

                // A missing folder stops here with txtTemplateFile unchanged, unlike the no-match
                // case below, which clears it.
                if (!Directory.Exists(templatesFolder))
                {
                    MessageBox.Show("Templates folder not found:\n" + templatesFolder);
                    return;
                }

                // Search for matching file
                var matchingFile = Directory.GetFiles(templatesFolder, "*" + selectedText + "*.*")
                                            .FirstOrDefault();

                if (matchingFile != null)
                {
                    txtTemplateFile.Text = matchingFile;
                }
                else
                {
                    txtTemplateFile.Text = "";
                    MessageBox.Show("No template file found containing '" + selectedText + "' in name.");
                }
            }
        }
        #endregion

        #region Attribute Grid For TitleBlock
        /// <summary>
        /// The name is trimmed and must be non-empty and not already present before a row is added
        /// with an empty value.
        /// </summary>
        private void btnAddAttribute_Click(object sender, RoutedEventArgs e)
        {
            var popup = new InputDialog("Enter Attribute Name");

            if (popup.ShowDialog() == true)
            {
                string attrName = popup.ResultText.Trim();
                if (string.IsNullOrEmpty(attrName))
                {
                    MessageBox.Show("Attribute name cannot be empty!");
                    return;
                }

                if (IsAttributeExists(attrName))
                {
                    MessageBox.Show("Attribute already exists!");
                    return;
                }

                AddAttributeRow(attrName, "");
            }
        }

        /// <summary>
        /// Compares against the TextBox Tag, which holds the raw name without the colon; the
        /// comparison is case-sensitive, so "Material" and "material" can both exist.
        /// </summary>
        private bool IsAttributeExists(string attrName)
        {
            foreach (UIElement child in AttributeGrid.Children)
            {
                if (child is TextBox tb && tb.Tag?.ToString() == attrName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Appends a label, value box and remove button in columns 0, 1 and 2 of a new Auto-height
        /// row. The row index is the count of row definitions before adding, so with three rows
        /// defined the widgets go to row 3. The name is stored as Tag on both box and button, and
        /// removal, saving and the duplicate check all key on that Tag.
        /// </summary>
        private void AddAttributeRow(string attrName, string value)
        {
            int row = AttributeGrid.RowDefinitions.Count;
            AttributeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            TextBlock lbl = new TextBlock
            {
                Text = attrName + ":",
                Margin = new Thickness(5),
                VerticalAlignment = VerticalAlignment.Center
            };

            TextBox txt = new TextBox
            {
                Text = value,
                Margin = new Thickness(5),
                Tag = attrName
            };
            // The pair is registered here so Submit sends this row to the title block.
            AttributeWidgetsDict.Add(lbl, txt);
            Button btnRemove = new Button
            {
                Content = "X",
                Width = 25,
                Height = 25,
                Margin = new Thickness(5),
                Tag = attrName
            };
            btnRemove.Click += BtnRemove_Click;

            // The children are added in label, box, button order; ReorderAttributeGrid relies on
            // this order to keep each triple on one row.
            AttributeGrid.Children.Add(lbl);
            AttributeGrid.Children.Add(txt);
            AttributeGrid.Children.Add(btnRemove);

            Grid.SetRow(lbl, row); Grid.SetColumn(lbl, 0);
            Grid.SetRow(txt, row); Grid.SetColumn(txt, 1);
            Grid.SetRow(btnRemove, row); Grid.SetColumn(btnRemove, 2);
        }

        /// <summary>
        /// Removes every grid element tied to the clicked button's name, drops the matching
        /// dictionary entries, then repacks the remaining rows.
        /// </summary>
        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button btn)
            {
                string attrName = btn.Tag.ToString();
                // Elements are collected first and removed afterwards, because removing from
                // Children while enumerating it would throw.
                List<UIElement> toRemove = new List<UIElement>();

                foreach (UIElement child in AttributeGrid.Children)
                {
                    if (child is TextBox tb && tb.Tag.ToString() == attrName)
                        toRemove.Add(tb);

                    // Matched by the whole label, so removing "A" leaves the label of a row named
                    // "A:B".
                    if (child is TextBlock lbl && lbl.Text == attrName + ":")
                        toRemove.Add(lbl);

                    if (child is Button b && b.Tag?.ToString() == attrName)
                        toRemove.Add(b);
                }

                foreach (var ui in toRemove)
                    AttributeGrid.Children.Remove(ui);

                // ToList copies the matching keys before removal, for the same reason as above.
                var removedLabels = AttributeWidgetsDict
                    .Where(pair => pair.Value.Tag?.ToString() == attrName)
                    .Select(pair => pair.Key)
                    .ToList();
                foreach (var label in removedLabels)
                    AttributeWidgetsDict.Remove(label);

                ReorderAttributeGrid();
            }
        }

        /// <summary>
        /// Keeps the same number of row definitions and reassigns rows by walking the children in
        /// order, moving to the next row after each column-2 button. Example: with rows A, B and C
        /// and B removed, the children A-label, A-box, A-X, C-label, C-box, C-X get rows
        /// 0,0,0,1,1,1. The third definition stays empty and, being Auto, takes no height. A later
        /// AddAttributeRow uses index 3.
        /// </summary>
        private void ReorderAttributeGrid()
        {
            int totalRows = AttributeGrid.RowDefinitions.Count;

            AttributeGrid.RowDefinitions.Clear();
            for (int i = 0; i < totalRows; i++)
                AttributeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            int row = 0;
            foreach (UIElement child in AttributeGrid.Children)
            {
                Grid.SetRow(child, row);
                if (Grid.GetColumn(child) == 2) row++; // after btnRemove
            }
        }

        /// <summary>
        /// Writes one name=value line per TextBox in grid order, replacing the whole file each
        /// time.
        /// </summary>
        private void btnSaveAttributes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(saveFile))
                {
                    foreach (UIElement child in AttributeGrid.Children)
                    {
                        if (child is TextBox tb)
                        {
                            string key = tb.Tag.ToString();
                            // An '=' in a value becomes '-', so "A=B" is saved as "A-B" and the
                            // loader's split on '=' returns the whole value; names are written
                            // unchanged.
                            string value = tb.Text.Replace("=", "-"); // prevent parsing issues
                            writer.WriteLine(key + "=" + value);
                        }
                    }
                }
                MessageBox.Show("Attributes Saved Successfully!");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error saving attributes:\n" + ex.Message);
            }
        }

        /// <summary>
        /// Each line containing '=' becomes a row. There is no duplicate check here, so a name
        /// repeated in the file gives two rows.
        /// </summary>
        private void LoadSavedAttributes()
        {
            if (!File.Exists(saveFile))
                return;

            string[] lines = File.ReadAllLines(saveFile);
            foreach (string line in lines)
            {
                // Lines without '=', blank lines included, are skipped.
                if (!line.Contains("="))
                    continue;

                string[] parts = line.Split(new[] { '=' });
                if (parts.Length == 0)
                    continue;

                // Example: "Material = Steel " loads as key "Material" with value "Steel". Only
                // the text between the first and second '=' is kept, so "A=B=C" loads value "B".
                string key = parts[0].Trim();
                string value = (parts.Length > 1) ? parts[1].Trim() : "";

                AddAttributeRow(key, value);
            }
        }
        #endregion
        #endregion

        #region Multi Sheet Creation
        /// <summary>
        /// Rebuilds every sheet tab for the selected count, discarding the names, templates and
        /// view plans already entered. Tab i gets boxes named txtSheetName_i and txtSheetTemplate_i
        /// and a Grid named viewPanel_i. FindChild, AddViewToSheet and btnSubmit_Click find these
        /// by name, and both of the tab's buttons carry i in Tag.
        /// </summary>
        private void cmbSheetCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var selected = cmbSheetCount.SelectedItem as ComboBoxItem;
                if (selected != null)
                {
                    // int.Parse runs before the tabs are cleared, so an item whose text is not a
                    // number throws into the empty catch and leaves the existing tabs untouched.
                    int sheetCount = int.Parse(selected.Content.ToString());

                    tabSheets.Items.Clear();

                    for (int i = 1; i <= sheetCount; i++)
                    {
                        StackPanel contentStack = new StackPanel
                        {
                            Margin = new Thickness(10),
                            Orientation = Orientation.Vertical
                        };

                        // === Row: Sheet Name + Add View (SAME ROW) ===
                        Grid sheetNameRow = new Grid
                        {
                            Margin = new Thickness(0, 0, 0, 8)
                        };
                        sheetNameRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        sheetNameRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        sheetNameRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                        // Sheet Name Label
                        TextBlock lblName = new TextBlock
                        {
                            Text = "Sheet Name:  ",
                            FontWeight = FontWeights.Bold,
                            VerticalAlignment = VerticalAlignment.Center,
                            Margin = new Thickness(0, 0, 8, 0)
                        };
                        sheetNameRow.Children.Add(lblName);

                        // Sheet Name TextBox
                        TextBox txtSheetName = new TextBox
                        {
                            Name = $"txtSheetName_{i}",
                            Text = $"Sheet{i}",
                            MinWidth = 150,
                            Margin = new Thickness(0, 0, 8, 0)
                        };
                        Grid.SetColumn(txtSheetName, 1);
                        sheetNameRow.Children.Add(txtSheetName);

                        // Add View Button
                        Button btnAddView = new Button
                        {
                            Content = "Add View",
                            Width = 110,
                            Height = 30,
                            Tag = i
                        };
                        btnAddView.Click += BtnAddView_Click;
                        Grid.SetColumn(btnAddView, 2);
                        sheetNameRow.Children.Add(btnAddView);

                        contentStack.Children.Add(sheetNameRow);

                        // === Template File Row ===
                        Grid templateRow = new Grid
                        {
                            Margin = new Thickness(0, 5, 0, 5)
                        };
                        templateRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        templateRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        templateRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                        TextBlock lbl = new TextBlock
                        {
                            Text = "Template File:",
                            VerticalAlignment = VerticalAlignment.Center,
                            Margin = new Thickness(0, 0, 8, 0)
                        };
                        templateRow.Children.Add(lbl);

                        TextBox txtTemplate = new TextBox
                        {
                            Name = $"txtSheetTemplate_{i}",
                            Text = txtTemplateFile.Text,
                            MinWidth = 150,
                            Margin = new Thickness(0, 0, 8, 0)
                        };
                        Grid.SetColumn(txtTemplate, 1);
                        templateRow.Children.Add(txtTemplate);

                        Button btnBrowse = new Button
                        {
                            Content = "Browse…",
                            Width = 110,
                            Height = 30,
                            Tag = i
                        };
                        btnBrowse.Click += BtnBrowseTemplate_Click;
                        Grid.SetColumn(btnBrowse, 2);
                        templateRow.Children.Add(btnBrowse);

                        contentStack.Children.Add(templateRow);

                        // === View Panel ===
                        Grid viewPanel = new Grid
                        {
                            Name = $"viewPanel_{i}",
                            Margin = new Thickness(0, 6, 0, 0)
                        };
                        contentStack.Children.Add(viewPanel);

                        ScrollViewer scroll = new ScrollViewer
                        {
                            Content = contentStack,
                            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
                        };

                        TabItem newTab = new TabItem
                        {
                            Header = $"Sheet {i}",
                            Content = scroll
                        };

                        tabSheets.Items.Add(newTab);
                    }

                    tabSheets.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Uses the sheet number in the button's Tag to find txtSheetTemplate_i under the window.
        /// Unlike the main browse button, it sets no starting folder and also accepts .drwdot
        /// files. Any exception, including a box that is not found, is swallowed without a message.
        /// </summary>
        private void BtnBrowseTemplate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                int sheetIndex = (int)btn.Tag;

                // find the associated TextBox dynamically
                string txtName = $"txtSheetTemplate_{sheetIndex}";
                TextBox txtBox = FindChild<TextBox>(this, txtName);

                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Title = "Select Template File",
                    Filter = "SolidWorks Templates (*.slddrt;*.drwdot)|*.slddrt;*.drwdot|All Files (*.*)|*.*"
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    txtBox.Text = openFileDialog.FileName; // set directly
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Searches the visual tree below parent depth-first and returns the first T whose Name
        /// equals childName, or the first T at all when childName is null or empty. A T with
        /// another name is not returned, but its descendants are still searched. Null comes back
        /// when parent is null or nothing matches.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName)
                                        where T : DependencyObject
        {
            if (parent == null) return null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (child is T)
                {
                    if (!string.IsNullOrEmpty(childName))
                    {
                        if (child is FrameworkElement fe && fe.Name == childName)
                            return (T)child;
                    }
                    else return (T)child;
                }

                var foundChild = FindChild<T>(child, childName);
                if (foundChild != null)
                    return foundChild;
            }
            return null;
        }

        #region Sheet Information View Itterate
        /// <summary>
        /// Opens the view dialog for the sheet number in the button's Tag and, on OK, stores its
        /// answers as that sheet's view plan.
        /// </summary>
        private void BtnAddView_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            int sheetIndex = (int)btn.Tag;
            int sheetCount = tabSheets.Items.Count;

            InputGridWindow inputGrid = new InputGridWindow(sheetIndex, sheetCount);
            inputGrid.Owner = this;

            if (inputGrid.ShowDialog() == true)
            {
                // Example with three sheets: OK on sheet 1 fills sheet 1, then
                // AddFlatPatternOnly(3) gives sheet 3 a flat-pattern entry if it has none. OK on
                // sheet 3 fills sheet 3 first, so the flat-pattern call finds it occupied and
                // leaves it. With one sheet, no flat-pattern entry is added.
                AddViewToSheet(
                    sheetIndex,
                    inputGrid.ViewCount,
                    inputGrid.BaseViewName,
                    inputGrid.Scale,
                    inputGrid.RotationAngle,
                    inputGrid.IsIsometric,
                    inputGrid.IsFlatpattern
                );

                // Automatically add flat pattern view when there is more than one sheet and the
                // last sheet has no view plan yet
                if (sheetCount > 1)
                {
                    // Create flat pattern view entry on the last sheet
                    AddFlatPatternOnly(sheetCount);
                }
            }
        }

        /// <summary>
        /// Replaces whatever plan the sheet had, so each sheet holds only one. sheetIndex is
        /// 1-based: sheet 1 is tab 0 with panel viewPanel_1.
        /// </summary>
        private void AddViewToSheet(int sheetIndex, int viewCount, string baseViewName, string scale, double rotation, bool isIsometric, bool isFlatPattern)
        {
            TabItem selectedTab = tabSheets.Items[sheetIndex - 1] as TabItem;
            ScrollViewer scrollViewer = selectedTab.Content as ScrollViewer;

            StackPanel contentStack = scrollViewer.Content as StackPanel;

            Grid viewPanel = contentStack.Children
                .OfType<Grid>()
                .First(x => x.Name == $"viewPanel_{sheetIndex}");

            viewPanel.Children.Clear();
            viewPanel.RowDefinitions.Clear();
            UIElement viewInfoUI = CreateViewInfoUI(viewCount, baseViewName, scale, rotation, isIsometric, isFlatPattern);
            viewPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            viewPanel.Children.Add(viewInfoUI);
        }

        /// <summary>
        /// Gives the sheet a flat-pattern-only summary unless it already has one: no views, no base
        /// view or scale, rotation 0, isometric No and flat pattern Yes.
        /// </summary>
        private void AddFlatPatternOnly(int sheetIndex)
        {
            TabItem selectedTab = tabSheets.Items[sheetIndex - 1] as TabItem;
            ScrollViewer scrollViewer = selectedTab.Content as ScrollViewer;

            StackPanel contentStack = scrollViewer.Content as StackPanel;

            Grid viewPanel = contentStack.Children
                .OfType<Grid>()
                .First(x => x.Name == $"viewPanel_{sheetIndex}");

            // A view plan already on this sheet, as the user entered it, is kept.
            if (viewPanel.Children.Count > 0)
                return;

            viewPanel.Children.Clear();
            viewPanel.RowDefinitions.Clear();

            UIElement flatInfoUI = CreateViewInfoUI(0, null, null, 0, false, true);
            viewPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            viewPanel.Children.Add(flatInfoUI);
        }

        /// <summary>
        /// Builds the summary as six TextBlocks of the form "Label : value". These lines are the
        /// only place the plan is stored: btnSubmit_Click finds them by label prefix through
        /// ReadText, so any label change here must match the keys passed there. Rotation is
        /// formatted with the current culture, and ReadDouble parses it with the same culture.
        /// </summary>
        private UIElement CreateViewInfoUI(int ViewCount, string baseView, string scaleText, double rotation, bool isIsometric, bool isFlatpattern)
        {
            Border border = new Border
            {
                BorderBrush = Brushes.LightGray,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6),
                Margin = new Thickness(0, 5, 0, 5),
                Padding = new Thickness(8)
            };

            StackPanel stack = new StackPanel();
            stack.Children.Add(new TextBlock { Text = $"No. of Views : {ViewCount}" });
            // A null base view prints as "Base View : ", with nothing after the colon.
            stack.Children.Add(new TextBlock { Text = $"Base View : {baseView}" });
            stack.Children.Add(new TextBlock { Text = $"Scale     : {scaleText}" });
            stack.Children.Add(new TextBlock { Text = $"Rotation  : {rotation}°" });
            stack.Children.Add(new TextBlock { Text = $"Isometric : {(isIsometric ? "Yes" : "No")}" });
            stack.Children.Add(new TextBlock { Text = $"Flat Pattern : {(isFlatpattern ? "Yes" : "No")}" });

            border.Child = stack;
            return border;
        }
        #endregion

        #region Submit Button Click
        /// <summary>
        /// Reads the sheet tabs and title-block values, takes the running SolidWorks, and creates
        /// the drawing through the helper only when the active document is a part. Any exception
        /// from these steps ends in a message box showing its text.
        /// </summary>
        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var config = new UserDrawingConfig
                {
                    TemplateFile = txtTemplateFile.Text,
                    SheetCount = tabSheets.Items.Count
                };

                // Tabs are read by position and their controls by the 1-based names set when the
                // tabs were built, so tab i-1 must hold the controls suffixed _i.
                for (int i = 1; i <= config.SheetCount; i++)
                {
                    var tab = tabSheets.Items[i - 1] as TabItem;
                    ScrollViewer scrollViewer = tab.Content as ScrollViewer;
                    StackPanel mainStack = scrollViewer.Content as StackPanel;

                    // === Read Sheet Name & Template === //
                    TextBox txtSheetName = FindChild<TextBox>(mainStack, $"txtSheetName_{i}");
                    // FindChild returns null for a missing box, and the ?. below then leaves the
                    // name or template null instead of throwing.
                    TextBox txtTemplate = FindChild<TextBox>(mainStack, $"txtSheetTemplate_{i}");

                    SheetInfo sheet = new SheetInfo
                    {
                        SheetName = txtSheetName?.Text,
                        SheetTemplate = txtTemplate?.Text
                    };

                    // === Read View Data === //
                    Grid viewPanel = mainStack.Children
                                              .OfType<Grid>()
                                              .First(x => x.Name == $"viewPanel_{i}");

                    // A sheet with no view plan keeps SheetInfo's default view values.
                    if (viewPanel.Children.Count > 0)
                    {
                        // The panel's first child is taken to be the Border built by
                        // CreateViewInfoUI.
                        Border viewBorder = viewPanel.Children[0] as Border;
                        StackPanel viewStack = viewBorder.Child as StackPanel;

                        // Example: "No. of Views : 3" gives 3, "Rotation  : 90°" gives 90.0, and
                        // "Isometric : Yes" gives true.
                        sheet.ViewCount = ReadInt(viewStack, "No. of Views");
                        sheet.BaseViewName = ReadText(viewStack, "Base View");
                        sheet.Scale = ReadText(viewStack, "Scale");
                        sheet.Rotation = ReadDouble(viewStack, "Rotation");
                        sheet.IsIsometric = ReadText(viewStack, "Isometric") == "Yes";
                        sheet.IsFlatpattern = ReadText(viewStack, "Flat Pattern") == "Yes";
                    }

                    config.Sheets.Add(sheet);
                }

                // Keys are label texts, which end in ':' from AddAttributeRow, so an attribute
                // named "Material" reaches the helper as "Material:". Two rows with the same label
                // would make Add throw, and the outer catch reports it.
                Dictionary<string, string> titleBlockAttributes = new Dictionary<string, string>();

                if (AttributeWidgetsDict.Count > 0)
                {
                    foreach (var pair in AttributeWidgetsDict)
                    {
                        TextBlock tb = pair.Key;
                        TextBox txtB = pair.Value;
                        titleBlockAttributes.Add(tb.Text, txtB.Text);
                    }
                }

               
                SldWorks swApp = null;
                try
                {
                    // GetActiveObject returns the SolidWorks instance already running; when none
                    // is running it throws, which is reported as not running.
                    swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
                }
                catch (Exception)
                {
                    MessageBox.Show("SolidWorks is not running.");
                    return;
                }

                // Active document check
                dynamic activeDoc = swApp.ActiveDoc;
                // A running SolidWorks with no open document gives null here.
                if (activeDoc == null)
                {
                    MessageBox.Show("No active document found.");
                    return;
                }
                ModelDoc2 swModel = activeDoc; // Active model document

                #region Part CheckBox
                // Only part documents lead to drawing creation. For other types nothing is
                // created, and the user is told so instead of the completion message below.
                if (swModel.GetType() == (int)swDocumentTypes_e.swDocPART)
                {
                    #region bending parameters check
                    string bendNote = "";
                    bool bendNoteExtracted = false;
                    // activeDoc is cast to PartDoc only inside the part branch, where the type
                    // check has passed.
                    PartDoc swPart = (PartDoc)activeDoc;

                    // The helper fills bendNote through ref. It starts as an empty string, so an
                    // empty note is passed on when nothing is filled.
                    _drawingHelper.ExtractBendingParameters(
                        swModel,
                        swPart,
                        ref bendNote,
                        ref bendNoteExtracted);
                    #endregion

                    // A false result returns before the completion message is shown.
                    if (!_drawingHelper.DrawingCreationFor_Part(swApp, swModel, config, titleBlockAttributes, bendNote))
                        return;

                }
                else
                {
                    MessageBox.Show("Active document is not a Part.");
                    return;
                }
                
                #endregion

                MessageBox.Show("Drawing Completed Successfully");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        #endregion

        #region OutClass Method
        // === Helper Methods === //
        private string ReadText(StackPanel panel, string key)
        {
            // Takes the first row whose text begins with key; when no row matches, ?. makes the
            // result null.
            TextBlock tb = panel.Children
                                .OfType<TextBlock>()
                                .FirstOrDefault(t => t.Text.StartsWith(key));
            // Splits on the first colon only and returns what follows, which needs every row in
            // CreateViewInfoUI to read "Label : value". A value that itself holds a colon, as the
            // scale "1:2" does, is kept whole. A null or empty base view gives an empty string, not null.
            return tb?.Text.Split(new[] { ':' }, 2)[1].Trim();
        }

        /// <summary>
        /// A missing row or text that is not a whole number gives 0, since TryParse leaves val at 0
        /// on failure.
        /// </summary>
        private int ReadInt(StackPanel panel, string key)
        {
            int.TryParse(ReadText(panel, key), out int val);
            return val;
        }

        /// <summary>
        /// The degree sign is stripped before parsing. A missing row stays null through ?. and,
        /// like unparsable text, yields 0.
        /// </summary>
        private double ReadDouble(StackPanel panel, string key)
        {
            string val = ReadText(panel, key)?.Replace("°", "");
            double.TryParse(val, out double number);
            return number;
        }
        #endregion

        #region Dimentioning UI
        private void ViewType_Checked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Holds the view picked by PickParentView_Click; only its Name is passed on, through
        /// txtParentView.
        /// </summary>
        private IView _parentView = null;
        private void PickParentView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // GetActiveObject throws when SolidWorks is not running, and the catch shows that
                // message.
                SldWorks swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");

                // Active document check
                dynamic activeDoc = swApp.ActiveDoc;
                ModelDoc2 swModel = activeDoc;

                if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocDRAWING)
                {
                    MessageBox.Show("Please open a drawing document.");
                    return;
                }

                // The selection is cleared first so that an object selected earlier does not end
                // the wait at once.
                swModel.ClearSelection2(true);
                swApp.SendMsgToUser2("Click anywhere inside the parent drawing view.", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);

                dynamic selMgr = swModel.SelectionManager;
                // Polls every 200 ms on the UI thread until the first selected object is a drawing
                // view; any other selection is cleared and the wait goes on, so the window is
                // frozen until a view is picked. Each click picks anew.
                _parentView = null;
                while (_parentView == null)
                {
                    System.Threading.Thread.Sleep(200);
                    if (selMgr.GetSelectedObjectCount2(-1) > 0)
                    {
                        _parentView = selMgr.GetSelectedObject6(1, -1) as IView;
                        if (_parentView == null)
                        {
                            swModel.ClearSelection2(true); // clear invalid selection
                        }
                    }
                }

                txtParentView.Text = _parentView.Name;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the view pickers, this accepts any open document type. It waits until the first
        /// selection is of the sketch type and converts to a Feature, then shows that feature's
        /// name; selections of other types are cleared.
        /// </summary>
        private void PickSectionSketch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SldWorks swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
                dynamic activeDoc = swApp.ActiveDoc;
                ModelDoc2 swModel = activeDoc;

                if (swModel == null)
                {
                    MessageBox.Show("No model document open.");
                    return;
                }

                swModel.ClearSelection2(true);
                swApp.SendMsgToUser2("Please select a Sketch in the graphics area.", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);

                dynamic selMgr = swModel.SelectionManager;
                bool validSelection = false;

                while (!validSelection)
                {
                    System.Threading.Thread.Sleep(200);
                    // The mark argument -1 counts selections of every mark.
                    int count = selMgr.GetSelectedObjectCount2(-1);
                    if (count > 0)
                    {
                        var type = selMgr.GetSelectedObjectType3(1, -1);
                        if (type == (int)swSelectType_e.swSelSKETCHES)
                        {
                            var feature = selMgr.GetSelectedObject6(1, -1) as Feature;
                            if (feature != null)
                            {
                                txtSectionSketch.Text = feature.Name;
                                validSelection = true;
                            }
                        }
                        else
                        {
                            swModel.ClearSelection2(true); // clear invalid selection
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Waits for any selection in an open drawing and reports where it was picked; the point is
        /// only shown and is not stored.
        /// </summary>
        private void PickViewPosition_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SldWorks swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
                dynamic activeDoc = swApp.ActiveDoc;
                ModelDoc2 swModel = activeDoc;

                if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocDRAWING)
                {
                    MessageBox.Show("Please open a drawing document.");
                    return;
                }

                swModel.ClearSelection2(true);
                swApp.SendMsgToUser2("Click anywhere on the drawing sheet to place the view.", (int)swMessageBoxIcon_e.swMbInformation, (int)swMessageBoxBtn_e.swMbOk);

                dynamic selMgr = swModel.SelectionManager;
                double[] clickPointArray = null;
                while (clickPointArray == null)
                {
                    System.Threading.Thread.Sleep(200);
                    if (selMgr.GetSelectedObjectCount2(-1) > 0)
                    {
                        // GetSelectionPoint2 returns X, Y and Z; only the first two are used.
                        clickPointArray = (double[])selMgr.GetSelectionPoint2(1, -1);
                    }
                }

                // The click point is already in sheet coordinates, so the sheet's scale does not
                // apply to it: with a scale of 1:2 a click at (0.4, 0.3) reports X = 0.400, Y = 0.300.
                double viewX = clickPointArray[0];
                double viewY = clickPointArray[1];

                MessageBox.Show($"Correct Sheet Coordinates:\nX = {viewX:F3}\nY = {viewY:F3}");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region Dimensioning Tab Action Buttons
        /// <summary>
        /// Letter for the next section or detail view, shared by both kinds. It starts at "A" and
        /// advances by one character after each view the helper creates without throwing, giving A,
        /// B, C; a failed creation keeps the same letter.
        /// </summary>
        private string nextViewLabel = "A";
        private void AddSectionView_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SldWorks swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");

                dynamic activeDoc = swApp.ActiveDoc;
                ModelDoc2 swModel = activeDoc;
                if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocDRAWING)
                {
                    MessageBox.Show("Please open a drawing document.");
                    return;
                }
                DrawingDoc swDrawing = (DrawingDoc)swModel;

                // Both radio checks are tested in turn, so whichever is checked chooses the view.
                // The helper receives the parent view name, the label letter and the sketch name
                // from the text boxes.
                if (rbSectionView.IsChecked == true)
                {
                    _drawingHelper.CreateSectionView(swApp, swModel, swDrawing, txtParentView.Text, Convert.ToChar(nextViewLabel), txtSectionSketch.Text);
                    nextViewLabel = ((char)(Convert.ToChar(nextViewLabel)+1)).ToString();
                    MessageBox.Show("Section View Created Successfully");
                }

                if(rbDetailView.IsChecked == true)
                {
                    // The detail view uses the same parent-view and sketch boxes as the section
                    // view.
                    _drawingHelper.CreateDetailView(swApp, swModel, swDrawing, txtParentView.Text, Convert.ToChar(nextViewLabel), txtSectionSketch.Text);
                    nextViewLabel = ((char)(Convert.ToChar(nextViewLabel) + 1)).ToString();
                    MessageBox.Show("Detailed View Created Successfully");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void AddDimemsion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SldWorks swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");

                dynamic activeDoc = swApp.ActiveDoc;
                ModelDoc2 swModel = activeDoc;
                // Like AddSectionView_Click, this needs an open drawing.
                if (swModel == null || swModel.GetType() != (int)swDocumentTypes_e.swDocDRAWING)
                {
                    MessageBox.Show("Please open a drawing document.");
                    return;
                }
                DrawingDoc drawingDoc = (DrawingDoc)swModel;

                // The dimensioning is done by the helper; no success message is shown here, and
                // any exception is reported by the catch below.
                _drawingHelper.CreateDimensions(swModel, drawingDoc);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
