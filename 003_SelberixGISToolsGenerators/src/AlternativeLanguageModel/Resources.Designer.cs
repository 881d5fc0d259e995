namespace Selberix.GISTools.Generators.AlternativeLanguageModel {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Selberix.GISTools.Generators.AlternativeLanguageModel.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error: {0} has no designation tag and keeps its name.
        /// </summary>
        internal static string ErrorObjectNotTranslatedMessage {
            get {
                return ResourceManager.GetString("ErrorObjectNotTranslatedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning: the designation of {0} is in language '{1}', not in the package's language '{2}'.
        /// </summary>
        internal static string WarningTaggedLanguageAndAlternativeLanguageMismatch {
            get {
                return ResourceManager.GetString("WarningTaggedLanguageAndAlternativeLanguageMismatch", resourceCulture);
            }
        }
    }
}
