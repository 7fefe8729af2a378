using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Sellador.My.Resources
{
    [DebuggerNonUserCode()]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::Microsoft.VisualBasic.HideModuleName()]
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    var temp = new global::System.Resources.ResourceManager("Sellador.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                resourceCulture = value;
            }
        }

        internal static byte[] piers
        {
            get
            {
                object obj = ResourceManager.GetObject("piers", resourceCulture);
                return (byte[])obj;
            }
        }

        internal static byte[] SelloRegistroEntrada
        {
            get
            {
                object obj = ResourceManager.GetObject("SelloRegistroEntrada", resourceCulture);
                return (byte[])obj;
            }
        }

        internal static byte[] SelloRegistroEntradaCDYR
        {
            get
            {
                object obj = ResourceManager.GetObject("SelloRegistroEntradaCDYR", resourceCulture);
                return (byte[])obj;
            }
        }

        internal static byte[] SelloRegistroSalida
        {
            get
            {
                object obj = ResourceManager.GetObject("SelloRegistroSalida", resourceCulture);
                return (byte[])obj;
            }
        }

        internal static byte[] SelloRegistroSalidaCDYR
        {
            get
            {
                object obj = ResourceManager.GetObject("SelloRegistroSalidaCDYR", resourceCulture);
                return (byte[])obj;
            }
        }
    }
}
