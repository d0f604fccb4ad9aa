namespace CaoProv.PELVITIA.SYNOTO.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CaoProv.PELVITIA.SYNOTO.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string MSG_ERROR_REMOTE_CERTIFICATE_CHAIN_ERRORS {
            get {
                return ResourceManager.GetString("MSG_ERROR_REMOTE_CERTIFICATE_CHAIN_ERRORS", resourceCulture);
            }
        }

        internal static string MSG_ERROR_REMOTE_CERTIFICATE_NAME_MISMATCH {
            get {
                return ResourceManager.GetString("MSG_ERROR_REMOTE_CERTIFICATE_NAME_MISMATCH", resourceCulture);
            }
        }

        internal static string MSG_ERROR_REMOTE_CERTIFICATE_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("MSG_ERROR_REMOTE_CERTIFICATE_NOT_AVAILABLE", resourceCulture);
            }
        }
    }
}
