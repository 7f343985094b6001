using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using SolidWorksHost;

namespace DrawingTool.Tests
{
    // Starts the SolidWorks stand-in on a sample input, as the running SolidWorks, with message
    // boxes answered; and reaches the private members that the programs join.
    public static class StandIn
    {
        public static XDocument Sample(string name) =>
            XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", name), LoadOptions.SetBaseUri);

        public static App Start(XDocument input)
        {
            MessageBoxes.Install();
            MessageBoxes.Clear();
            var app = App.Load(input);
            app.Register();
            return app;
        }

        public static App Start(string sample) => Start(Sample(sample));

        public static void NotRunning()
        {
            MessageBoxes.Install();
            MessageBoxes.Clear();
            App.Current = null;
        }

        /// <summary>
        /// Covers public and private, instance and static members.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

        public static object Call(object owner, string name, params object[] args) =>
            (owner as Type ?? owner.GetType()).GetMethod(name, Any).Invoke(owner is Type ? null : owner, args);
    }
}
