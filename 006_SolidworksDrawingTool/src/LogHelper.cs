namespace SolidworksDrawingTool
{
    class LogHelper
    {
    }
}
