/*
 * Plain data holders for a drawing request (one template file plus per-sheet settings) and for
 * name/value and check-result rows. They contain no logic, so other code must fill and read them.
 */
using System.Collections.Generic;

namespace SolidworksDrawingTool
{
    public class UserDrawingConfig
    {
        public string TemplateFile { get; set; }
        /// <summary>
        /// Kept separately from Sheets, and nothing here keeps the two counts equal.
        /// </summary>
        public int SheetCount { get; set; }
        /// <summary>
        /// Starts as an empty list so callers can add sheets at once, but the setter can still
        /// replace it with null.
        /// </summary>
        public List<SheetInfo> Sheets { get; set; } = new List<SheetInfo>(); 
    }

    public class SheetInfo
    {
        public string SheetName { get; set; }
        public string SheetTemplate { get; set; }
        public int ViewCount { get; set; }
        public string BaseViewName { get; set; }
        /// <summary>
        /// Held as text rather than a number; no format is checked here.
        /// </summary>
        public string Scale { get; set; } 
        public double Rotation { get; set; }
        public bool IsIsometric { get; set; }
    
        public bool IsFlatpattern { get; set; }
    }

    public class ViewInfo
    {
        public string IsometricViewname { get; set; }
    }
}

namespace SolidworksDrawingTool
{
    public enum CheckStatus { Pass, Fail, Warning }

    /// <summary>
    /// One row of the pre-check results grid and of the exported checklist.
    /// </summary>
    public class ValidationResult
    {
        public string Category { get; set; }
        public string CheckName { get; set; }
        public CheckStatus Status { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// One row of the model info grid.
    /// </summary>
    public class ModelInfoItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
