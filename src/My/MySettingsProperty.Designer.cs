using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Sellador.My
{
    [global::Microsoft.VisualBasic.HideModuleName()]
    [DebuggerNonUserCode()]
    internal static class MySettingsProperty
    {
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
        internal static global::Sellador.My.MySettings Settings
        {
            get
            {
                return global::Sellador.My.MySettings.Default;
            }
        }
    }
}
