/*
 * Starts the drawing view creator: attaches to the running SolidWorks, asks GetBestTemplate for the
 * active part's template and scale, and lets CreateAutomatedDrawing build the drawing. With no part
 * active, CreateAutomatedDrawing gives its own message.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

static class Program
{
    [STAThread]
    static void Main()
    {
        SldWorks swApp = null;
        try
        {
            swApp = (SldWorks)Marshal.GetActiveObject("SldWorks.Application");
        }
        catch (Exception)
        {
            MessageBox.Show("SolidWorks is not running.");
            return;
        }

        var engine = new SWDrawingEngine();
        double scale = 1.0;
        string template = "";
        ModelDoc2 swModel = swApp.ActiveDoc;
        if (swModel != null && swModel.GetType() == (int)swDocumentTypes_e.swDocPART)
        {
            template = engine.GetBestTemplate(swModel, out scale);
        }

        engine.CreateAutomatedDrawing(template, "*Front", 1, 1 / scale, true, true);
    }
}
