/*
 * Declares an internal LogHelper class that has no members.
 */
namespace SolidworksDrawingTool
{
    class LogHelper
    {
    }
}
