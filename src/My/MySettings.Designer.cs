using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Sellador.My
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    [DebuggerNonUserCode()]
    internal sealed partial class MySettings
    {
        private static readonly MySettings defaultInstance = new MySettings();

        internal static MySettings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
