// Stand-in for the SolidWorks constants (SolidWorks is not on this machine): only the enums and
// members that the suite names.
namespace SolidWorks.Interop.swconst
{
    /// <summary>
    /// Only some members of the SolidWorks constant enums are declared here, so naming any other
    /// member fails to compile against this stub.
    /// </summary>
    public enum swDocumentTypes_e { swDocNONE = 0, swDocPART = 1, swDocASSEMBLY = 2, swDocDRAWING = 3 }
    public enum swDwgPaperSizes_e { swDwgPaperAsize = 0, swDwgPaperA4size = 6, swDwgPaperA3size = 8, swDwgPaperA2size = 9, swDwgPaperA1size = 10, swDwgPaperA0size = 11, swDwgPapersUserDefined = 12 }
    public enum swDwgTemplates_e { swDwgTemplateCustom = 12, swDwgTemplateNone = 13 }
    public enum swDisplayMode_e { swWIREFRAME = 0, swHIDDEN_GREYED = 1, swHIDDEN = 2, swSHADED = 3 }
    public enum swMessageBoxIcon_e { swMbWarning = 1, swMbInformation = 2, swMbQuestion = 3, swMbStop = 4 }
    public enum swMessageBoxBtn_e { swMbAbortRetryIgnore = 1, swMbOk = 2, swMbOkCancel = 3 }
    public enum swAlignDimensionType_e { swAlignDimensionType_AutoArrange = 0 }
    public enum swImportModelItemsSource_e { swImportModelItemsFromEntireModel = 0 }
    public enum swInsertAnnotation_e { swInsertDimensionsMarkedForDrawing = 32768 }
    public enum swViewEntityType_e { swViewEntityType_Edge = 1 }
    public enum swBodyType_e { swAllBodies = -1, swSolidBody = 0, swSheetBody = 1 }
    public enum swConstrainedStatus_e { swUnderConstrained = 2, swFullyConstrained = 3, swOverConstrained = 4 }
    public enum swSelectType_e { swSelEDGES = 1, swSelSKETCHES = 9, swSelSKETCHSEGS = 10, swSelDRAWINGVIEWS = 12, swSelDIMENSIONS = 14, swSelNOTES = 15, swSelSHEETS = 19 }
    public enum swCustomInfoType_e { swCustomInfoText = 30 }
    public enum swCustomPropertyAddOption_e { swCustomPropertyOnlyIfNew = 0, swCustomPropertyDeleteAndAdd = 1, swCustomPropertyReplaceValue = 2 }
    public enum swAnnotationType_e { swNote = 6, swDisplayDimension = 4 }
    public enum swCommandItemType_e { swMenuItem = 1, swToolbarItem = 2 }
}
