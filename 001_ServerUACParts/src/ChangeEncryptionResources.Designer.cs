namespace Server.UACParts {
    /// <summary>
    ///   En stærkt påpefund ressourceklasse, som bruges til at foretage opslag med lokaliserede strenge osv.
    /// </summary>
    // Denne klasse genereres automatisk af klassen StronglyTypedResourceBuilder
    // via et værktøj som f.eks. ResGen eller Visual Studio.
    // For at tilføje eller fjerne et medlem redigeres .ResX-filen og kør derefter ResGen
    // igen med /str-indstillingen, eller genopbyg VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ChangeEncryptionResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ChangeEncryptionResources() {
        }
        
        /// <summary>
        ///   Returnerer den cachelagrede ResourceManager-forekomst, der bruges af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Server.UACParts.ChangeEncryptionResources", typeof(ChangeEncryptionResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Tilsidesætter CurrentUICulture-egenskaben for den aktuelle tråd for alle
        ///   ressourceopslag, der bruger denne stærkt indtastede ressourceklasse.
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
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Der opstod en fejl under sletning af den tidligere SSL-konfiguration. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyConfigurationDeleteSslConfigurationFailed {
            get {
                return ResourceManager.GetString("ApplyConfigurationDeleteSslConfigurationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Der opstod en fejl under anvendelse af den nye SSL-konfiguration. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyConfigurationEnforceSslConfigurationFailed {
            get {
                return ResourceManager.GetString("ApplyConfigurationEnforceSslConfigurationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Der opstod en fejl under anvendelse af de nye URL-reservationer. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyConfigurationEnforceUrlReservationFailed {
            get {
                return ResourceManager.GetString("ApplyConfigurationEnforceUrlReservationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: systembrugeren fra systemtjenesten kan ikke fastslås. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyConfigurationFindServerServiceUserFailed {
            get {
                return ResourceManager.GetString("ApplyConfigurationFindServerServiceUserFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: logonbrugeren for systemtjenesten kunne ikke registreres. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyConfigurationFindServerServiceUserNotFound {
            get {
                return ResourceManager.GetString("ApplyConfigurationFindServerServiceUserNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Der opstod en fejl under deaktivering af krypteringsfunktionen for indbygget webserver. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyConfigurationIisDisableSslFailed {
            get {
                return ResourceManager.GetString("ApplyConfigurationIisDisableSslFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Der opstod en fejl under aktivering af krypteringsfunktionen for indbygget webserver. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyConfigurationIisEnableSslFailed {
            get {
                return ResourceManager.GetString("ApplyConfigurationIisEnableSslFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Indstillinger for identitetsudbyder kunne ikke anvendes. Det anbefales, at du undersøger, hvorfor dette skete for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyIdpSettingsFailed {
            get {
                return ResourceManager.GetString("ApplyIdpSettingsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Indstillinger for identitetsudbyder kunne ikke anvendes, fordi konfigurationsfilen for IDP mangler. Det anbefales, at du undersøger, hvorfor dette skete for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ApplyIdpSettingsFailedMissingFile {
            get {
                return ResourceManager.GetString("ApplyIdpSettingsFailedMissingFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Det var ikke muligt at konfigurere den indbyggede webserver på den forventede port. Det anbefales, at du undersøger, hvorfor dette skete for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string LookupIisPortFailed {
            get {
                return ResourceManager.GetString("LookupIisPortFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Opretter/vælger selvsigneret certifikat.
        /// </summary>
        internal static string ProgressCreateSelfSignedCertificate {
            get {
                return ResourceManager.GetString("ProgressCreateSelfSignedCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Aktiverer sikker forbindelse.
        /// </summary>
        internal static string ProgressCreateSslBinding {
            get {
                return ResourceManager.GetString("ProgressCreateSslBinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Anvender certifikat.
        /// </summary>
        internal static string ProgressCreateSslCertificateConfiguration {
            get {
                return ResourceManager.GetString("ProgressCreateSslCertificateConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Deaktiverer sikker forbindelse.
        /// </summary>
        internal static string ProgressDeleteSslBinding {
            get {
                return ResourceManager.GetString("ProgressDeleteSslBinding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sletter certifikat.
        /// </summary>
        internal static string ProgressDeleteSslCertificateConfiguration {
            get {
                return ResourceManager.GetString("ProgressDeleteSslCertificateConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Deaktiverer kryptering i Recording Server.
        /// </summary>
        internal static string ProgressDisableEncryptionRecorderCommunication {
            get {
                return ResourceManager.GetString("ProgressDisableEncryptionRecorderCommunication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Deaktiverer https.
        /// </summary>
        internal static string ProgressDisableSsl {
            get {
                return ResourceManager.GetString("ProgressDisableSsl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Aktiverer kryptering i Recording Server.
        /// </summary>
        internal static string ProgressEnableEncryptionRecorderCommunication {
            get {
                return ResourceManager.GetString("ProgressEnableEncryptionRecorderCommunication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Registrerer system.
        /// </summary>
        internal static string ProgressRegisterManagementServer {
            get {
                return ResourceManager.GetString("ProgressRegisterManagementServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fejl under anvendelse af krypteringsindstillinger i systemtjenesten: Der opstod en fejl under læsning af konfigurationen for indbygget webserver. Det anbefales, at du undersøger, hvorfor dette skete
        ///for at forhindre, at det sker i fremtiden..
        /// </summary>
        internal static string ReadSslConfigurationsFailed {
            get {
                return ResourceManager.GetString("ReadSslConfigurationsFailed", resourceCulture);
            }
        }
    }
}
