using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using HarmonyLib;

// The tests share global patches and WinForms, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DrawingTool.Tests
{
    // Answers every MessageBox.Show with OK, shows nothing, and records the text of each box.
    // The patch takes effect under Mono only with inlining off: MONO_ENV_OPTIONS=-O=-inline.
    public static class MessageBoxes
    {
        public static readonly List<string> Shown = new List<string>();
        static bool installed;

        public static void Install()
        {
            lock (Shown)
            {
                if (installed) return;
                var harmony = new Harmony("tests.messageboxes");
                var prefix = new HarmonyMethod(typeof(MessageBoxes), nameof(Prefix));
                foreach (var m in typeof(MessageBox).GetMethods().Where(m => m.Name == "Show"))
                    harmony.Patch(m, prefix: prefix);
                installed = true;
            }
        }

        public static void Clear()
        {
            lock (Shown) Shown.Clear();
        }

        static bool Prefix(object[] __args, ref DialogResult __result)
        {
            // The text is the first string, after an optional IWin32Window owner.
            var text = __args.OfType<string>().FirstOrDefault();
            lock (Shown) Shown.Add(text);
            __result = DialogResult.OK;
            return false;
        }
    }
}
