namespace My.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class CompanyLabels {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CompanyLabels() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Company.CompanyLabels", typeof(CompanyLabels).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string Barriera {
            get {
                return ResourceManager.GetString("Barriera", resourceCulture);
            }
        }
        public static string ColoreSfondoAboutBox {
            get {
                return ResourceManager.GetString("ColoreSfondoAboutBox", resourceCulture);
            }
        }
        public static string CustomModel {
            get {
                return ResourceManager.GetString("CustomModel", resourceCulture);
            }
        }
        public static string HelpCustom {
            get {
                return ResourceManager.GetString("HelpCustom", resourceCulture);
            }
        }
        public static System.Drawing.Icon IconaForm {
            get {
                object obj = ResourceManager.GetObject("IconaForm", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        public static string IconaForm_ {
            get {
                return ResourceManager.GetString("IconaForm_", resourceCulture);
            }
        }
        public static string InfoCompanyName {
            get {
                return ResourceManager.GetString("InfoCompanyName", resourceCulture);
            }
        }
        public static string InfoProductName {
            get {
                return ResourceManager.GetString("InfoProductName", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap LogoAzienda {
            get {
                object obj = ResourceManager.GetObject("LogoAzienda", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string MailSendVisibile {
            get {
                return ResourceManager.GetString("MailSendVisibile", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap mutingL {
            get {
                object obj = ResourceManager.GetObject("mutingL", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap mutingL_Sensori {
            get {
                object obj = ResourceManager.GetObject("mutingL_Sensori", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap mutingSeq {
            get {
                object obj = ResourceManager.GetObject("mutingSeq", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap mutingSim {
            get {
                object obj = ResourceManager.GetObject("mutingSim", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap mutingT {
            get {
                object obj = ResourceManager.GetObject("mutingT", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string OggettoMail {
            get {
                return ResourceManager.GetString("OggettoMail", resourceCulture);
            }
        }
        public static string Prodotto {
            get {
                return ResourceManager.GetString("Prodotto", resourceCulture);
            }
        }
        public static string Sensore {
            get {
                return ResourceManager.GetString("Sensore", resourceCulture);
            }
        }
        public static string SupportAzienda {
            get {
                return ResourceManager.GetString("SupportAzienda", resourceCulture);
            }
        }
        public static string WebAzienda {
            get {
                return ResourceManager.GetString("WebAzienda", resourceCulture);
            }
        }
    }
}
