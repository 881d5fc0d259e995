using System;
using System.Configuration;

namespace Selberix.EA.Tools.Properties {
    
    internal sealed partial class Settings {
        
        public Settings() {
            // Mono saves a setting that was never assigned as an empty value, which reads back as "" on the
            // next start; assigning each setting the value it has before saving keeps the defaults.
            if (Type.GetType("Mono.Runtime") != null) {
                this.SettingsSaving += (sender, e) => {
                    foreach (SettingsPropertyValue value in this.PropertyValues) {
                        this[value.Name] = value.PropertyValue;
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
