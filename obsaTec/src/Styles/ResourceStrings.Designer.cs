using System.Reflection;

namespace obsaTec.Styles {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FlagSpree.Styles.ResourceStrings", typeof(ResourceStrings).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string invalidLogin {
            get {
                return ResourceManager.GetString("invalidLogin", resourceCulture);
            }
        }
        
        internal static string missingemailandphone {
            get {
                return ResourceManager.GetString("missingemailandphone", resourceCulture);
            }
        }
        
        internal static string failedResetPassword {
            get {
                return ResourceManager.GetString("failedResetPassword", resourceCulture);
            }
        }
        
        internal static string invalidAccountData {
            get {
                return ResourceManager.GetString("invalidAccountData", resourceCulture);
            }
        }
        
        internal static string failedCreateAccount {
            get {
                return ResourceManager.GetString("failedCreateAccount", resourceCulture);
            }
        }
        
        internal static string failedNewAccountLogin {
            get {
                return ResourceManager.GetString("failedNewAccountLogin", resourceCulture);
            }
        }
        
        internal static string failedSaveSettings {
            get {
                return ResourceManager.GetString("failedSaveSettings", resourceCulture);
            }
        }
        
        internal static string defaultMsgBulletinBoard {
            get {
                return ResourceManager.GetString("defaultMsgBulletinBoard", resourceCulture);
            }
        }
        
        internal static string NoNetworkConnection {
            get {
                return ResourceManager.GetString("NoNetworkConnection", resourceCulture);
            }
        }
    }
}
