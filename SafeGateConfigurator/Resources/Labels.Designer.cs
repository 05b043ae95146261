namespace My.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Labels {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Labels() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Configurator.Resources.Labels", typeof(Labels).Assembly);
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
        public static string AggiornareConfiguratore {
            get {
                return ResourceManager.GetString("AggiornareConfiguratore", resourceCulture);
            }
        }
        public static string AvvisoCambiaLingua {
            get {
                return ResourceManager.GetString("AvvisoCambiaLingua", resourceCulture);
            }
        }
        public static string CancellaConfigurazione {
            get {
                return ResourceManager.GetString("CancellaConfigurazione", resourceCulture);
            }
        }
        public static string CancellaStoriErrori {
            get {
                return ResourceManager.GetString("CancellaStoriErrori", resourceCulture);
            }
        }
        public static string ChiusuraBarriera {
            get {
                return ResourceManager.GetString("ChiusuraBarriera", resourceCulture);
            }
        }
        public static string ChiusuraMuting {
            get {
                return ResourceManager.GetString("ChiusuraMuting", resourceCulture);
            }
        }
        public static string ColoreBlu {
            get {
                return ResourceManager.GetString("ColoreBlu", resourceCulture);
            }
        }
        public static string ColoreRosso {
            get {
                return ResourceManager.GetString("ColoreRosso", resourceCulture);
            }
        }
        public static string ConfigurazioneErrata {
            get {
                return ResourceManager.GetString("ConfigurazioneErrata", resourceCulture);
            }
        }
        public static string ConnessioneRemota {
            get {
                return ResourceManager.GetString("ConnessioneRemota", resourceCulture);
            }
        }
        public static string ConnessioneRifiutata {
            get {
                return ResourceManager.GetString("ConnessioneRifiutata", resourceCulture);
            }
        }
        public static string ControlloMutingParziale {
            get {
                return ResourceManager.GetString("ControlloMutingParziale", resourceCulture);
            }
        }
        public static string DataCancellazione {
            get {
                return ResourceManager.GetString("DataCancellazione", resourceCulture);
            }
        }
        public static string DisableEditorType {
            get {
                return ResourceManager.GetString("DisableEditorType", resourceCulture);
            }
        }
        public static string DoppiaConfigurazione {
            get {
                return ResourceManager.GetString("DoppiaConfigurazione", resourceCulture);
            }
        }
        public static string Errore {
            get {
                return ResourceManager.GetString("Errore", resourceCulture);
            }
        }
        public static string FileCorrotto {
            get {
                return ResourceManager.GetString("FileCorrotto", resourceCulture);
            }
        }
        public static string FileVecchio {
            get {
                return ResourceManager.GetString("FileVecchio", resourceCulture);
            }
        }
        public static string GapSensori {
            get {
                return ResourceManager.GetString("GapSensori", resourceCulture);
            }
        }
        public static string Indirizzo {
            get {
                return ResourceManager.GetString("Indirizzo", resourceCulture);
            }
        }
        public static string InfoAzienda {
            get {
                return ResourceManager.GetString("InfoAzienda", resourceCulture);
            }
        }
        public static string InfoNome {
            get {
                return ResourceManager.GetString("InfoNome", resourceCulture);
            }
        }
        public static string InfoProgetto {
            get {
                return ResourceManager.GetString("InfoProgetto", resourceCulture);
            }
        }
        public static string InfoUser {
            get {
                return ResourceManager.GetString("InfoUser", resourceCulture);
            }
        }
        public static string Informazioni {
            get {
                return ResourceManager.GetString("Informazioni", resourceCulture);
            }
        }
        public static string InvioSiNo {
            get {
                return ResourceManager.GetString("InvioSiNo", resourceCulture);
            }
        }
        public static string K1_K2Mancante {
            get {
                return ResourceManager.GetString("K1_K2Mancante", resourceCulture);
            }
        }
        public static string LampadaExtMancante {
            get {
                return ResourceManager.GetString("LampadaExtMancante", resourceCulture);
            }
        }
        public static string Livello {
            get {
                return ResourceManager.GetString("Livello", resourceCulture);
            }
        }
        public static string MSG_ModificheEffettuatePerse {
            get {
                return ResourceManager.GetString("MSG_ModificheEffettuatePerse", resourceCulture);
            }
        }
        public static string MSG_MonitorEseguireLoStesso {
            get {
                return ResourceManager.GetString("MSG_MonitorEseguireLoStesso", resourceCulture);
            }
        }
        public static string Mail_CreatoFileLog {
            get {
                return ResourceManager.GetString("Mail_CreatoFileLog", resourceCulture);
            }
        }
        public static string Mail_Da {
            get {
                return ResourceManager.GetString("Mail_Da", resourceCulture);
            }
        }
        public static string Mail_ErroreInvio {
            get {
                return ResourceManager.GetString("Mail_ErroreInvio", resourceCulture);
            }
        }
        public static string Mail_Invio {
            get {
                return ResourceManager.GetString("Mail_Invio", resourceCulture);
            }
        }
        public static string Mail_InvioNonPossibile {
            get {
                return ResourceManager.GetString("Mail_InvioNonPossibile", resourceCulture);
            }
        }
        public static string Mail_MessaggioInviato {
            get {
                return ResourceManager.GetString("Mail_MessaggioInviato", resourceCulture);
            }
        }
        public static string Mail_Server {
            get {
                return ResourceManager.GetString("Mail_Server", resourceCulture);
            }
        }
        public static string NoPartialMuting {
            get {
                return ResourceManager.GetString("NoPartialMuting", resourceCulture);
            }
        }
        public static string NomeFile {
            get {
                return ResourceManager.GetString("NomeFile", resourceCulture);
            }
        }
        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }
        public static string NumeroRaggi {
            get {
                return ResourceManager.GetString("NumeroRaggi", resourceCulture);
            }
        }
        public static string OccupatoSensoreInaspettato {
            get {
                return ResourceManager.GetString("OccupatoSensoreInaspettato", resourceCulture);
            }
        }
        public static string OnlyEditorType {
            get {
                return ResourceManager.GetString("OnlyEditorType", resourceCulture);
            }
        }
        public static string OverrideAzioneMantenuta {
            get {
                return ResourceManager.GetString("OverrideAzioneMantenuta", resourceCulture);
            }
        }
        public static string OverrideModo {
            get {
                return ResourceManager.GetString("OverrideModo", resourceCulture);
            }
        }
        public static string OverridePulsed {
            get {
                return ResourceManager.GetString("OverridePulsed", resourceCulture);
            }
        }
        public static string PartialMutingEnable {
            get {
                return ResourceManager.GetString("PartialMutingEnable", resourceCulture);
            }
        }
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        public static string PasswordErrata {
            get {
                return ResourceManager.GetString("PasswordErrata", resourceCulture);
            }
        }
        public static string PasswordModificata {
            get {
                return ResourceManager.GetString("PasswordModificata", resourceCulture);
            }
        }
        public static string PasswordNonModificata {
            get {
                return ResourceManager.GetString("PasswordNonModificata", resourceCulture);
            }
        }
        public static string PosizioneS2ConnettoreBlu {
            get {
                return ResourceManager.GetString("PosizioneS2ConnettoreBlu", resourceCulture);
            }
        }
        public static string PosizioneS2ConnettoreRosso {
            get {
                return ResourceManager.GetString("PosizioneS2ConnettoreRosso", resourceCulture);
            }
        }
        public static string PosizioneSensore2 {
            get {
                return ResourceManager.GetString("PosizioneSensore2", resourceCulture);
            }
        }
        public static string ProgNO {
            get {
                return ResourceManager.GetString("ProgNO", resourceCulture);
            }
        }
        public static string ProgOK {
            get {
                return ResourceManager.GetString("ProgOK", resourceCulture);
            }
        }
        public static string ProgettoInvalido {
            get {
                return ResourceManager.GetString("ProgettoInvalido", resourceCulture);
            }
        }
        public static string ProgettoNonCaricato {
            get {
                return ResourceManager.GetString("ProgettoNonCaricato", resourceCulture);
            }
        }
        public static string ReadFail {
            get {
                return ResourceManager.GetString("ReadFail", resourceCulture);
            }
        }
        public static string ReportValidazione {
            get {
                return ResourceManager.GetString("ReportValidazione", resourceCulture);
            }
        }
        public static string RiarmoAutomatico {
            get {
                return ResourceManager.GetString("RiarmoAutomatico", resourceCulture);
            }
        }
        public static string RisoluzioneMonitor {
            get {
                return ResourceManager.GetString("RisoluzioneMonitor", resourceCulture);
            }
        }
        public static string SafeGateConFilatura {
            get {
                return ResourceManager.GetString("SafeGateConFilatura", resourceCulture);
            }
        }
        public static string SafeGateNOSchemi {
            get {
                return ResourceManager.GetString("SafeGateNOSchemi", resourceCulture);
            }
        }
        public static string SafeGateNonComunica {
            get {
                return ResourceManager.GetString("SafeGateNonComunica", resourceCulture);
            }
        }
        public static string SafeGateNonRilevato {
            get {
                return ResourceManager.GetString("SafeGateNonRilevato", resourceCulture);
            }
        }
        public static string Sensore {
            get {
                return ResourceManager.GetString("Sensore", resourceCulture);
            }
        }
        public static string SensoriOccupati {
            get {
                return ResourceManager.GetString("SensoriOccupati", resourceCulture);
            }
        }
        public static string Sincro {
            get {
                return ResourceManager.GetString("Sincro", resourceCulture);
            }
        }
        public static string SincroNO {
            get {
                return ResourceManager.GetString("SincroNO", resourceCulture);
            }
        }
        public static string StoriaCaricamenti {
            get {
                return ResourceManager.GetString("StoriaCaricamenti", resourceCulture);
            }
        }
        public static string StoriaErrori {
            get {
                return ResourceManager.GetString("StoriaErrori", resourceCulture);
            }
        }
        public static string TempoLetturaK {
            get {
                return ResourceManager.GetString("TempoLetturaK", resourceCulture);
            }
        }
        public static string TempoMinimoSensori {
            get {
                return ResourceManager.GetString("TempoMinimoSensori", resourceCulture);
            }
        }
        public static string TimeOut {
            get {
                return ResourceManager.GetString("TimeOut", resourceCulture);
            }
        }
        public static string TipoMutingCon {
            get {
                return ResourceManager.GetString("TipoMutingCon", resourceCulture);
            }
        }
        public static string TipoMutingSeq {
            get {
                return ResourceManager.GetString("TipoMutingSeq", resourceCulture);
            }
        }
        public static string VerificaDistaccoLampadaEsterna {
            get {
                return ResourceManager.GetString("VerificaDistaccoLampadaEsterna", resourceCulture);
            }
        }
        public static string attenzione {
            get {
                return ResourceManager.GetString("attenzione", resourceCulture);
            }
        }
        public static string attivato {
            get {
                return ResourceManager.GetString("attivato", resourceCulture);
            }
        }
        public static string blindtime {
            get {
                return ResourceManager.GetString("blindtime", resourceCulture);
            }
        }
        public static string connesso {
            get {
                return ResourceManager.GetString("connesso", resourceCulture);
            }
        }
        public static string direzione {
            get {
                return ResourceManager.GetString("direzione", resourceCulture);
            }
        }
        public static string info {
            get {
                return ResourceManager.GetString("info", resourceCulture);
            }
        }
        public static string mancante {
            get {
                return ResourceManager.GetString("mancante", resourceCulture);
            }
        }
        public static string noactive {
            get {
                return ResourceManager.GetString("noactive", resourceCulture);
            }
        }
        public static string presente {
            get {
                return ResourceManager.GetString("presente", resourceCulture);
            }
        }
        public static string presente_non {
            get {
                return ResourceManager.GetString("presente_non", resourceCulture);
            }
        }
        public static string salva {
            get {
                return ResourceManager.GetString("salva", resourceCulture);
            }
        }
        public static string sconnesso {
            get {
                return ResourceManager.GetString("sconnesso", resourceCulture);
            }
        }
        public static string stato {
            get {
                return ResourceManager.GetString("stato", resourceCulture);
            }
        }
        public static string tempofinemut {
            get {
                return ResourceManager.GetString("tempofinemut", resourceCulture);
            }
        }
        public static string temposensori {
            get {
                return ResourceManager.GetString("temposensori", resourceCulture);
            }
        }
        public static string tipoenable {
            get {
                return ResourceManager.GetString("tipoenable", resourceCulture);
            }
        }
        public static string tipomuting {
            get {
                return ResourceManager.GetString("tipomuting", resourceCulture);
            }
        }
        public static string uscita {
            get {
                return ResourceManager.GetString("uscita", resourceCulture);
            }
        }
    }
}
