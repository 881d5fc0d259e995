using System;
using System.Configuration;

namespace Selberix.EA.Tools.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            // Mono saves a setting that still has its default value as an empty value, which reads back
            // as "" on the next start; giving each such setting its value before saving keeps the default.
            if (Type.GetType("Mono.Runtime") != null) {
                this.SettingsSaving += (sender, e) => {
                    foreach (SettingsPropertyValue value in this.PropertyValues) {
                        if (value.UsingDefaultValue) {
                            this[value.Name] = value.PropertyValue;
                        }
                    }
                };
            }
        }
        
        /// <summary>
        /// Mono's Upgrade writes every setting as an empty value; there it keeps the stored values instead.
        /// </summary>
        public new void Upgrade() {
            if (Type.GetType("Mono.Runtime") == null) {
                base.Upgrade();
            }
        }
    }
}
