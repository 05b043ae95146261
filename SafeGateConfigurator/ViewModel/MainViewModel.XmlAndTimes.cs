/*
 * Saves the muting and timing settings of the view model to XML and loads them back. It also
 * exposes the bound properties for those settings and for the live monitor readings. GetXml
 * appends every setting plus a ControlRecord integrity code to the base root element. LeggiXML
 * removes that code, recomputes it over the remaining text and rejects the document on mismatch or
 * when the running assembly is older than the file's VersioneMinima. Most Selected* and time
 * setters commit a value only after mvTUV.PutAndGetValueFromDisk reports success. The
 * SelectedTipoMuting setter rewrites several dependent settings and visibility flags.
 * CaricamentoDaFile is shared between LeggiXML and the TimeOut setter to silence interactive side
 * effects while a file is being applied.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.Xml.Linq;
using System.Text;
using SafeGateConfigurator.BaseEditors;
using Microsoft.Win32;
using SafeGateConfigurator.UsbCom;
using SafeGateConfigurator.UsbCom.Common;
using System.Windows.Forms;

namespace SafeGateConfigurator.ViewModel
{
    /// <summary>
    /// gestore di eventi e dati 
    /// </summary>
    public partial class MainViewModel : ViewModelBase, INotifyPropertyChanged
    {

        #region PROPRIETA'

        #region SALVATAGGIO XML
        /// <summary>
        /// Builds the saved document on top of the root element returned by the base class.
        /// LeggiXML later looks for a root named Configurator and reads back every element added
        /// here by name. A setting added to this method therefore also needs a matching read there.
        /// </summary>
        public override XElement GetXml()
        {
            // The version attributes and setting elements below are appended to this root, so
            // their order decides the exact text that the ControlRecord hash covers.
            XElement lEleRoot = base.GetXml();

            //informazioni di versioning della copia di configuratore (da confrontare con le direttive VersioneConfiguratoreMinimaPerFileXML)
            Version versioneConfiguratore = Assembly.GetExecutingAssembly().GetName().Version;
            // Only VersioneMinima is checked when a file is loaded; the running assembly version
            // is written here as information alongside it.
            XAttribute attrVersioneInterna = new XAttribute("VersioneInterna", versioneConfiguratore);
            lEleRoot.Add(attrVersioneInterna);

            // LeggiXML parses this attribute with int.Parse and compares it with
            // Major*100+Minor*10+Build of the loading assembly. For the check to work,
            // VersioneConfiguratoreMinima must render as a plain integer in that form, for example
            // 123 for 1.2.3.
            XAttribute attrVersioneMinima = new XAttribute("VersioneMinima", VersioneConfiguratoreMinima);
            lEleRoot.Add(attrVersioneMinima);


            // Each setting is written as the text of its own element named after the property.
            // LeggiXML parses these with int.Parse or bool.Parse, so the element names here and
            // there must stay identical.
            XElement eSelectedTipoMuting = new XElement("SelectedTipoMuting", SelectedTipoMuting);
            lEleRoot.Add(eSelectedTipoMuting);

            // Written after SelectedTipoMuting, but LeggiXML applies TimeOut first; element order
            // in the file does not decide the load order.
            XElement selectedTimeOut = new XElement("TimeOut", TimeOut);
            lEleRoot.Add(selectedTimeOut);

            XElement eSelectedTipoEnable = new XElement("SelectedTipoEnable", SelectedTipoEnable);
            lEleRoot.Add(eSelectedTipoEnable);

            XElement eSelectedTempoSensori = new XElement("SelectedTempoSensori", SelectedTempoSensori);
            lEleRoot.Add(eSelectedTempoSensori);

            XElement eSelectedTempoFineMuting = new XElement("SelectedTempoFineMuting", SelectedTempoFineMuting);
            lEleRoot.Add(eSelectedTempoFineMuting);

            XElement eSelectedBlindTime = new XElement("SelectedBlindTime", SelectedBlindTime);
            lEleRoot.Add(eSelectedBlindTime);

            XElement eSelectedDirezione = new XElement("SelectedDirezione", SelectedDirezione);
            lEleRoot.Add(eSelectedDirezione);

            XElement eSelectedChiusuraMuting = new XElement("SelectedChiusuraMuting", SelectedChiusuraMuting);
            lEleRoot.Add(eSelectedChiusuraMuting);

            XElement eIsWithEnabled = new XElement("IsWithEnabled", IsWithEnabled);
            lEleRoot.Add(eIsWithEnabled);

            XElement eAbilitaTempoMinimo = new XElement("AbilitaTempoMinimo", AbilitaTempoMinimo);
            lEleRoot.Add(eAbilitaTempoMinimo);

            XElement eOverrideAbilitato = new XElement("OverrideAbilitato", OverrideAbilitato);
            lEleRoot.Add(eOverrideAbilitato);

            XElement eSelectedTempoOverride = new XElement("SelectedTempoOverride", SelectedTempoOverride);
            lEleRoot.Add(eSelectedTempoOverride);

            XElement eSelectedPulsedMuting = new XElement("SelectedPulsedMuting", SelectedPulsedMuting);
            lEleRoot.Add(eSelectedPulsedMuting);

            XElement eConSensoriOccupati = new XElement("ConSensoriOccupati", ConSensoriOccupati);
            lEleRoot.Add(eConSensoriOccupati);

            XElement eIsMutingAuto = new XElement("IsMutingAuto", IsMutingAuto);
            lEleRoot.Add(eIsMutingAuto);

            XElement eIsMutingMan = new XElement("IsMutingMan", IsMutingMan);
            lEleRoot.Add(eIsMutingMan);

            XElement eIsParzialeConDisable = new XElement("IsParzialeConDisable", IsParzialeConDisable);
            lEleRoot.Add(eIsParzialeConDisable);

            XElement eIsParzialeConEnable = new XElement("IsParzialeConEnable", IsParzialeConEnable);
            lEleRoot.Add(eIsParzialeConEnable);

            XElement eIsK1K2Enabled = new XElement("IsK1K2Enabled", IsK1K2Enabled);
            lEleRoot.Add(eIsK1K2Enabled);

            XElement eSelectedK1K2TimeOut = new XElement("SelectedK1K2TimeOut", SelectedK1K2TimeOut);
            lEleRoot.Add(eSelectedK1K2TimeOut);

            XElement eIsGapSensEnabled = new XElement("IsGapSensEnabled", IsGapSensEnabled);
            lEleRoot.Add(eIsGapSensEnabled);

            XElement eSelectedTempoGapSensori = new XElement("SelectedTempoGapSensori", SelectedTempoGapSensori);
            lEleRoot.Add(eSelectedTempoGapSensori);

            XElement eSelectedPosizioneSensore2 = new XElement("SelectedPosizioneSensore2", SelectedPosizioneSensore2);
            lEleRoot.Add(eSelectedPosizioneSensore2);

            XElement eIsPartialMutingEnabled = new XElement("IsPartialMutingEnabled", IsPartialMutingEnabled);
            lEleRoot.Add(eIsPartialMutingEnabled);

            XElement ePartialMutingRaysNum = new XElement("PartialMutingRaysNum", PartialMutingRaysNum);
            lEleRoot.Add(ePartialMutingRaysNum);

            XElement eVerificaDistaccoLampadaEsterna = new XElement("VerificaDistaccoLampadaEsterna", VerificaDistaccoLampadaEsterna);
            lEleRoot.Add(eVerificaDistaccoLampadaEsterna);

            // Company, user and project names are the only elements LeggiXML treats as optional,
            // falling back to resource labels when they are absent.
            XElement eAzienda = new XElement("Azienda", InfoAzienda.Azienda);
            lEleRoot.Add(eAzienda);

            XElement eUser = new XElement("User", InfoAzienda.User);
            lEleRoot.Add(eUser);

            XElement eNomeProgetto = new XElement("NomeProgetto", InfoAzienda.NomeProgetto);
            lEleRoot.Add(eNomeProgetto);

            // Serializes the root with every setting but without the control element. This string
            // is the exact text the integrity code is computed over.
            string eStr = lEleRoot.ToString();
            // Stored as the int from CodiceControllo, so LeggiXML must read it back with
            // int.Parse.
            XElement eControl = new XElement("ControlRecord", CodiceControllo(eStr));
            // ControlRecord must be the last element added. LeggiXML removes it and rehashes the
            // rest, so anything appended after it would make every saved file fail the check.
            lEleRoot.Add(eControl);
            return lEleRoot;
        }

        /// <summary>
        /// The ControlRecord of a text: the string hash of a 32-bit .NET Framework process, where
        /// the files have always been written, computed here so that it is the same in every
        /// process, machine and runtime. Two UTF-16 characters make one 32-bit word, the first in
        /// the low half; past the end of the text a character counts as 0.
        /// </summary>
        private static int CodiceControllo(string testo)
        {
            // Packs the characters at k and k+1 into one int, first in the low 16 bits. When k+1
            // is past the end the high half is 0. For "ab", Parola(0) = 'a' | ('b' << 16).
            int Parola(int k) => testo[k] | (k + 1 < testo.Length ? testo[k + 1] << 16 : 0);

            // Both accumulators start from the same seed. The seed and the final multiplier must
            // not change, or every previously saved ControlRecord stops matching.
            int hash1 = (5381 << 16) + 5381;
            int hash2 = hash1;
            int i = 0;
            // Consumes four characters per pass: hash1 takes the word at i and hash2 the word at
            // i+2. The loop runs while at least three characters remain, so i+2 is always inside
            // the text. For "abcde" the first pass mixes "ab" into hash1 and "cd" into hash2, then
            // exits at i=4.
            for (; testo.Length - i > 2; i += 4)
            {
                // Shift, add and xor run in unchecked int arithmetic and wrap on overflow. The >>
                // 27 is an arithmetic shift, so negative values bring in sign bits; this exact
                // behavior is part of the stored code.
                hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Parola(i);
                hash2 = ((hash2 << 5) + hash2 + (hash2 >> 27)) ^ Parola(i + 2);
            }
            // One or two leftover characters are folded into hash1 only. In the "abcde" example
            // i=4 < 5, so Parola(4) = 'e' with a zero high half. An empty string skips both the
            // loop and this step and returns a value built from the seeds alone.
            if (i < testo.Length)
                hash1 = ((hash1 << 5) + hash1 + (hash1 >> 27)) ^ Parola(i);
            // Combines the two lanes with wrapping multiplication, giving one signed int that
            // GetXml writes and LeggiXML compares.
            return hash1 + (hash2 * 1566083941);
        }

        /// <summary>
        /// lettura XML
        /// </summary>
        /// <param name="xData"></param>
        /// <returns></returns>
        public Boolean LeggiXML(XDocument xData)
        {
            // Applies a saved document to the view model. It returns false when the integrity code
            // does not match or the file needs a newer configurator, and true after all settings
            // are applied. A missing root, a missing ControlRecord, a missing required setting
            // element or an unparsable value throws out of this method instead of returning false.
            // The ControlRecord element is removed from the caller's document as a side effect.
            Boolean resultXML;
            int lControlRecord;

            // The document's root element must be named Configurator; every setting below is
            // looked up under it.
            XElement vEleRoot = xData.Element("Configurator");

            // The code is read before the element is removed, because the hash must be recomputed
            // over exactly the text GetXml hashed, which did not yet contain ControlRecord.
            lControlRecord = int.Parse(vEleRoot.Element("ControlRecord").Value);
            // elimino il controllo
            xData.Element("Configurator").Element("ControlRecord").Remove();

            // Hashes the whole document after the removal. This matches only when the reloaded
            // root prints to the same text GetXml produced before it appended ControlRecord; any
            // edit to a value, an element or its order makes the codes differ.
            if (CodiceControllo(xData.ToString()) != lControlRecord)
            {
                // On mismatch nothing is applied and CaricamentoDaFile was never set, so the view
                // model is left as it was.
                System.Windows.MessageBox.Show(My.Resources.Labels.FileCorrotto, My.Resources.Labels.Errore, MessageBoxButton.OK, MessageBoxImage.Error);
                resultXML = false;
            }
            else
            {
                // Raised before any property is assigned so that setters such as TimeOut skip
                // their interactive prompts. It is lowered again on both return paths below.
                CaricamentoDaFile = true;

                //controllo la compatibilità del file caricato con versione e tipo di configuratore
                Version versioneConfiguratore = Assembly.GetExecutingAssembly().GetName().Version;
                // Folds the running assembly version into one number, for example 1.2.3 becomes
                // 100 + 20 + 3 = 123.
                int controlVersione = (versioneConfiguratore.Major * 100) + (versioneConfiguratore.Minor * 10) + (versioneConfiguratore.Build);
                // A file without a readable VersioneMinima is treated as requiring 100, which is
                // version 1.0.0.
                int versioneTrovata = 100;
                try
                {
                    // A missing attribute makes ElementAt(0) throw, and a non-numeric value makes
                    // int.Parse throw; both land in the catch and keep 100.
                    versioneTrovata = int.Parse(((xData.Elements("Configurator").Attributes("VersioneMinima")).ElementAt(0)).Value);
                }
                catch (Exception)
                {
                    versioneTrovata = 100;
                }
                // Refuses the file when the running configurator is older than the minimum it
                // declares, for example 123 against a required 130.
                if (controlVersione < versioneTrovata)//se la versione del configuratore e' minore di quella minima necessaria a quel file xml
                {
                    // Turns the required number back into dotted form for the message: 130 becomes
                    // "130", then "1.30" after the first insert, then "1.3.0".
                    StringBuilder riformatta = new StringBuilder();
                    riformatta.Append(versioneTrovata);
                    riformatta.Insert(1, ".");
                    riformatta.Insert(3, ".");
                    //Visualizza messaggio dicendo che il file impostato è piu' aggiornato del configuratore
                    System.Windows.MessageBox.Show(string.Format(My.Resources.Labels.AggiornareConfiguratore, riformatta, My.Resources.CompanyLabels.InfoProductName),
                        My.Resources.Labels.Errore, MessageBoxButton.OK, MessageBoxImage.Error);
                    // Cleared before the early return so later edits made by the user behave
                    // interactively again.
                    CaricamentoDaFile = false;
                    return false; 
                }

                // TimeOut is applied first. Its automatic switch to IsWithEnabled is suppressed
                // here because CaricamentoDaFile is true, so the file's own IsWithEnabled value
                // applied later stands.
                XElement selectedTimeOut = vEleRoot.Element("TimeOut");
                TimeOut = int.Parse(selectedTimeOut.Value);

                // Must be applied before SelectedDirezione, SelectedChiusuraMuting,
                // ConSensoriOccupati and SelectedPosizioneSensore2. Its setter overwrites those,
                // and reading them afterwards restores the values stored in the file. If the file
                // holds the same muting type already selected, the setter does nothing, because it
                // runs only on a change.
                XElement selectedTipoMuting = vEleRoot.Element("SelectedTipoMuting");
                SelectedTipoMuting = int.Parse(selectedTipoMuting.Value);

                XElement selectedTipoEnable = vEleRoot.Element("SelectedTipoEnable");
                SelectedTipoEnable = int.Parse(selectedTipoEnable.Value);

                XElement selectedTempoSensori = vEleRoot.Element("SelectedTempoSensori");
                SelectedTempoSensori = int.Parse(selectedTempoSensori.Value);

                XElement selectedTempoFineMuting = vEleRoot.Element("SelectedTempoFineMuting");
                SelectedTempoFineMuting = int.Parse(selectedTempoFineMuting.Value);

                XElement selectedBlindTime = vEleRoot.Element("SelectedBlindTime");
                SelectedBlindTime = int.Parse(selectedBlindTime.Value);

                XElement selectedDirezione = vEleRoot.Element("SelectedDirezione");
                SelectedDirezione = int.Parse(selectedDirezione.Value);

                XElement selectedChiusuraMuting = vEleRoot.Element("SelectedChiusuraMuting");
                SelectedChiusuraMuting = int.Parse(selectedChiusuraMuting.Value);

                // Boolean settings go straight through their setters; bool.Parse accepts "true" or
                // "false" in any letter case and throws on anything else.
                XElement isWithEnabled = vEleRoot.Element("IsWithEnabled");
                IsWithEnabled = bool.Parse(isWithEnabled.Value);

                XElement abilitaTempoMinimo = vEleRoot.Element("AbilitaTempoMinimo");
                AbilitaTempoMinimo = bool.Parse(abilitaTempoMinimo.Value);

                XElement overrideAbilitato = vEleRoot.Element("OverrideAbilitato");
                OverrideAbilitato = bool.Parse(overrideAbilitato.Value);

                XElement selectedTempoOverride = vEleRoot.Element("SelectedTempoOverride");
                SelectedTempoOverride = int.Parse(selectedTempoOverride.Value);

                XElement selectedPulsedMuting = vEleRoot.Element("SelectedPulsedMuting");
                SelectedPulsedMuting = int.Parse(selectedPulsedMuting.Value);

                // Read after SelectedTipoMuting, so the value forced by the muting-type switch
                // when override is enabled is replaced by the stored one.
                XElement conSensoriOccupati = vEleRoot.Element("ConSensoriOccupati");
                ConSensoriOccupati = bool.Parse(conSensoriOccupati.Value);

                XElement isMutingAuto = vEleRoot.Element("IsMutingAuto");
                IsMutingAuto = bool.Parse(isMutingAuto.Value);

                XElement isMutingMan = vEleRoot.Element("IsMutingMan");
                IsMutingMan = bool.Parse(isMutingMan.Value);

                XElement isParzialeConDisable = vEleRoot.Element("IsParzialeConDisable");
                IsParzialeConDisable = bool.Parse(isParzialeConDisable.Value);

                XElement isParzialeConEnable = vEleRoot.Element("IsParzialeConEnable");
                IsParzialeConEnable = bool.Parse(isParzialeConEnable.Value);

                XElement isK1K2Enabled = vEleRoot.Element("IsK1K2Enabled");
                IsK1K2Enabled = bool.Parse(isK1K2Enabled.Value);

                XElement selectedK1K2TimeOut = vEleRoot.Element("SelectedK1K2TimeOut");
                SelectedK1K2TimeOut = int.Parse(selectedK1K2TimeOut.Value);

                XElement isGapSensEnabled = vEleRoot.Element("IsGapSensEnabled");
                IsGapSensEnabled = bool.Parse(isGapSensEnabled.Value);

                XElement selectedTempoGapSensori = vEleRoot.Element("SelectedTempoGapSensori");
                SelectedTempoGapSensori = int.Parse(selectedTempoGapSensori.Value);

                // Read last among the values the muting-type switch forces, so the saved sensor-2
                // position wins over the 0 or 1 chosen by that switch.
                XElement selectedPosizioneSensore2 = vEleRoot.Element("SelectedPosizioneSensore2");
                SelectedPosizioneSensore2 = int.Parse(selectedPosizioneSensore2.Value);

                XElement isPartialMutingEnabled = vEleRoot.Element("IsPartialMutingEnabled");
                IsPartialMutingEnabled = bool.Parse(isPartialMutingEnabled.Value);

                XElement partialMutingRaysNum = vEleRoot.Element("PartialMutingRaysNum");
                PartialMutingRaysNum = int.Parse(partialMutingRaysNum.Value);

                XElement verificaDistaccoLampadaEsterna = vEleRoot.Element("VerificaDistaccoLampadaEsterna");
                VerificaDistaccoLampadaEsterna = bool.Parse(verificaDistaccoLampadaEsterna.Value);

                // Files without company, user or project elements still load; the missing fields
                // get default text from the localized labels instead of an empty value.
                XElement azienda = vEleRoot.Element("Azienda");
                if (azienda != null)
                    InfoAzienda.Azienda = azienda.Value;
                else
                    InfoAzienda.Azienda = My.Resources.Labels.InfoAzienda;

                XElement user = vEleRoot.Element("User");
                if (user != null)
                    InfoAzienda.User = user.Value;
                else
                    InfoAzienda.User = My.Resources.Labels.InfoUser;

                XElement nomeProgetto = vEleRoot.Element("NomeProgetto");
                if (nomeProgetto != null)
                    InfoAzienda.NomeProgetto = nomeProgetto.Value;
                else
                    InfoAzienda.NomeProgetto = My.Resources.Labels.InfoProgetto;

                // Lowered only after every setting is applied, so all setters above ran in load
                // mode.
                CaricamentoDaFile = false;
                resultXML = true;
            }
            return resultXML;
        }
        #endregion SALVATAGGIO XML

        #region TIPO MUTING
        /// <summary>
        /// Tipo Muting.
        /// </summary>
        public IEnumerable<EditorTipoMuting> TipoMuting
        {
            // Backing list for the muting-type choices offered to the view.
            get { return _TipoMuting; }
            // Private, so only this class can replace the list. Notification fires only when a
            // different list object is assigned; object.Equals compares references unless the
            // collection type overrides Equals.
            private set
            {
                if (!object.Equals(value, TipoMuting))
                {
                    _TipoMuting = value;
                    OnPropertyChanged("TipoMuting");
                }
            }
        }


        /// <summary>
        /// Tipo Muting.
        /// </summary>
        public int SelectedTipoMuting
        {
            get
            {
                return _SelectedTipoMuting;
            }

            // Changing the muting type validates and stores the value, updates the picture, and
            // then reconfigures dependent settings and which controls are visible or enabled.
            set
            {
                if (value != SelectedTipoMuting)
                {
                    // The candidate value goes through mvTUV first. The field is updated only when
                    // the returned Stato is true, and it takes the returned Valore. When Stato is
                    // false the field keeps its old value, nothing is raised and the switch below
                    // does not run.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedTipoMuting = lTUV.Valore;
                        OnPropertyChanged("SelectedTipoMuting");

                        // Picks the picture for the committed muting type before the dependent
                        // settings are rewritten.
                        ImmagineMuting(lTUV.Valore);//viene chiamato il metodo per associare l'immagine per ogni Tipo di Muting.     

                        // Types 0 to 4 each set a fixed combination. Any other value is stored
                        // without touching the dependent properties. Assignments to properties
                        // such as SelectedDirezione run through their own setters and mvTUV
                        // checks, and notify only when the value actually changes.
                        switch (value)
                        {
                            // No muting: every muting-related control is hidden or disabled.
                            case 0: // ""(Nessuno).  OK

                                VisualizzaTempoSensori = false;
                                VisualizzaTempoFineMuting = false;
                                VisualizzaBlindTime = false;
                                VisualizzaChiusuraMuting = false;
                                VisualizzaDirezione = false;
                                VisualizzaAbilitaTempoMinimo = false;
                                AbilitaPropertyMuting = false;
                                AbilitaGruppoOverride = false;
                                AbilitaSceltaSensore2 = false;
                                VisualizzaPosizioneS2DescrText = false;

                                // Runs after the flags are cleared, so the defaults it restores
                                // apply to a configuration where muting is off.
                                RipristinoPropertyDefault();

                                break;

                            // L mode: the direction is fixed and its combo disabled. Sensor times,
                            // end-of-muting time, blind time and the minimum-time option are
                            // shown, and the sensor-2 position can be chosen.
                            case 1:  // Modalità "L".  OK

                                SelectedPosizioneSensore2 = 0;
                                AbilitaPropertyMuting = true;
                                AbilitaSceltaSensore2 = true;
                                // Forces direction 2. LeggiXML reads SelectedDirezione later, so a
                                // loaded file still keeps its stored direction.
                                SelectedDirezione = 2;
                                AbilitaComboDirezione = false;
                                VisualizzaTempoSensori = true;
                                VisualizzaTempoFineMuting = true;
                                VisualizzaBlindTime = true;
                                VisualizzaChiusuraMuting = false;
                                VisualizzaDirezione = false;
                                VisualizzaAbilitaTempoMinimo = true;
                                AbilitaCheckMutingParziale = true;
                                AbilitaGruppoOverride = true;
                                VisualizzaPosizioneS2DescrText = true;

                                // With override active, L mode turns ConSensoriOccupati off,
                                // whereas types 2, 3 and 4 turn it on; with override inactive the
                                // value is left alone.
                                if (OverrideAbilitato == true)
                                {
                                    ConSensoriOccupati = false;
                                }
                                break;

                            // T mode: like L, but sensor-2 position 1 is preselected and only the
                            // sensor time stays visible among the timers.
                            case 2  /* "T" */:     // Modalità "T"(indifferente).

                                SelectedPosizioneSensore2 = 1;
                                AbilitaPropertyMuting = true;
                                AbilitaSceltaSensore2 = true;
                                SelectedDirezione = 2;
                                AbilitaComboDirezione = false;
                                VisualizzaTempoSensori = true;
                                VisualizzaTempoFineMuting = false;
                                VisualizzaBlindTime = false;
                                VisualizzaChiusuraMuting = false;
                                VisualizzaDirezione = false;
                                VisualizzaAbilitaTempoMinimo = true;
                                AbilitaCheckMutingParziale = true;
                                AbilitaGruppoOverride = true;
                                VisualizzaPosizioneS2DescrText = true;

                                if (OverrideAbilitato == true)
                                {
                                    ConSensoriOccupati = true;
                                }
                                break;


                            // Sequential: the closing mode and a selectable direction are shown,
                            // sensor-2 choice is disabled, and all timer controls including
                            // minimum time are hidden.
                            case 3 /* "Sequenziale" */:

                                SelectedPosizioneSensore2 = 0;
                                // Sequential and simultaneous modes both preset
                                // SelectedChiusuraMuting to 1.
                                SelectedChiusuraMuting = 1;
                                AbilitaPropertyMuting = true;
                                AbilitaSceltaSensore2 = false;
                                AbilitaComboDirezione = true;
                                VisualizzaTempoSensori = false;
                                VisualizzaTempoFineMuting = false;
                                VisualizzaBlindTime = false;
                                VisualizzaChiusuraMuting = true;
                                VisualizzaDirezione = true;
                                VisualizzaAbilitaTempoMinimo = false;
                                AbilitaCheckMutingParziale = true;
                                AbilitaGruppoOverride = true;
                                VisualizzaPosizioneS2DescrText = false;

                                if (OverrideAbilitato == true)
                                {
                                    ConSensoriOccupati = true;
                                }
                                break;

                            // Simultaneous: same as sequential except that the sensor time and the
                            // minimum-time option are shown again.
                            case 4  /* "Simultaneo" */:

                                SelectedPosizioneSensore2 = 0;
                                SelectedChiusuraMuting = 1;
                                AbilitaPropertyMuting = true;
                                AbilitaSceltaSensore2 = false;
                                AbilitaComboDirezione = true;
                                VisualizzaTempoSensori = true;
                                VisualizzaTempoFineMuting = false;
                                VisualizzaBlindTime = false;
                                VisualizzaChiusuraMuting = true;
                                VisualizzaDirezione = true;
                                VisualizzaAbilitaTempoMinimo = true;
                                AbilitaCheckMutingParziale = true;
                                AbilitaGruppoOverride = true;
                                VisualizzaPosizioneS2DescrText = false;

                                if (OverrideAbilitato == true)
                                {
                                    ConSensoriOccupati = true;
                                }

                                break;
                        }
                    }
                }// *** fine check controllo validazione
            }
        }


        /// <summary>
        /// Metodo per l'assegnazione dell'immagine corrispondente al TipoMuting.
        /// </summary>
        /// <param name="TipoMuting"></param>
        void ImmagineMuting(int TipoMuting)
        {
            // Sets the pack URI of the embedded picture for each muting type. Type 0 clears the
            // picture with an empty string, and any other value outside 1 to 4 leaves the previous
            // picture in place.
            switch (TipoMuting)
            {         
                case 0: // ""(Nessuno).
                    ImageMuting = "";
                    break;

                case 1:  // Modalità "L".

                    ImageMuting = "/Company;component/Resources/Items/mutingL.png";
                    break;
                
                case 2  /* "T" */:     // Modalità "T"(indifferente)

                    ImageMuting = "/Company;component/Resources/Items/mutingT.png";
                    break;

                case 3 /* "Sequenziale" */:

                    ImageMuting = "/Company;component/Resources/Items/mutingSeq.png";
                    break;
        
                case 4  /* "Simultaneo" */:

                    ImageMuting = "/Company;component/Resources/Items/mutingSim.png";
                    break;     
            }
        }

        /// <summary>
        /// Unlike the Selected* settings, this and the other Boolean muting flags below store the
        /// value directly without an mvTUV check, notifying only on an actual change.
        /// </summary>
        public Boolean IsParzialeConEnable
        {
            get
            {
                return _IsParzialeConEnable;
            }

            set
            {
                if (value != IsParzialeConEnable)
                {
                    _IsParzialeConEnable = value;
                    OnPropertyChanged("IsParzialeConEnable");
                }
            }
        }

        public Boolean IsParzialeConDisable
        {
            get
            {
                return _IsParzialeConDisable;
            }

            set
            {
                if (value != IsParzialeConDisable)
                {
                    _IsParzialeConDisable = value;
                    OnPropertyChanged("IsParzialeConDisable");
                }
            }
        }
        
        /// <summary>
        /// Saved and loaded by GetXml and LeggiXML but not changed by the muting-type switch.
        /// </summary>
        public Boolean IsMutingAuto
        {
            get
            {
                return _IsMutingAuto;
            }

            set
            {
                if (value != IsMutingAuto)
                {
                    _IsMutingAuto = value;
                    OnPropertyChanged("IsMutingAuto");
                }
            }
        }

        public Boolean IsMutingMan
        {
            get
            {
                return _IsMutingMan;
            }

            set
            {
                if (value != IsMutingMan)
                {
                    _IsMutingMan = value;
                    OnPropertyChanged("IsMutingMan");
                }
            }
        }

        #endregion TIPO MUTING
        #region TEMPI
        /// <summary>
        /// Tempo Uscita(21-22).
        /// </summary>
        public int TimeOut
        {
            get
            {
                return _TimeOut;
            }

            set
            {
                if (value != TimeOut)
                {
                    // Same validate-then-commit pattern: only a successful Stato stores the
                    // returned Valore and notifies.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _TimeOut = lTUV.Valore;
                        OnPropertyChanged("TimeOut");
                        // Outside file loading, choosing 255 while IsWithEnabled is off and the
                        // muting type is below 3 (none, L or T) switches IsWithEnabled on. A
                        // warning then tells the user it was turned on.
                        if (!CaricamentoDaFile && lTUV.Valore == 255 && !IsWithEnabled && SelectedTipoMuting < 3)
                        {
                            // Set before the message box appears, so the option is already on
                            // while the warning is displayed.
                            IsWithEnabled = true;
                            System.Windows.Forms.MessageBox.Show(My.Resources.Labels.attivato, My.Resources.Labels.attenzione, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Tempo Override.
        /// </summary>
        public IEnumerable<EditorTempoOverride> TempoOverride
        {
            get { return _TempoOverride; }
            private set
            {
                if (!object.Equals(value, TempoOverride))
                {
                    _TempoOverride = value;
                    OnPropertyChanged("TempoOverride");
                }
            }
        }


        /// <summary>
        /// Tempo Override.
        /// </summary>
        public int SelectedTempoOverride
        {
            get
            {
                return _SelectedTempoOverride;
            }

            set
            {
                if (value != SelectedTempoOverride)
                {
                    // Stored only after mvTUV accepts it; a rejected value leaves the previous
                    // override time and raises nothing.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedTempoOverride = lTUV.Valore;
                        OnPropertyChanged("SelectedTempoOverride");
                    }
                }
            }
        }


        /// <summary>
        /// Tempo K1K2.
        /// </summary>
        public IEnumerable<EditorK1K2TimeOut> K1K2TimeOut
        {
            get { return _K1K2TimeOut; }
            private set
            {
                if (!object.Equals(value, K1K2TimeOut))
                {
                    _K1K2TimeOut = value;
                    OnPropertyChanged("K1K2TimeOut");
                }
            }
        }


        /// <summary>
        /// Tempo K1K2.
        /// </summary>
        public int SelectedK1K2TimeOut
        {
            get
            {
                return _SelectedK1K2TimeOut;
            }

            set
            {
                if (value != SelectedK1K2TimeOut)
                {
                    // K1K2 timeout follows the same accept-then-store rule; IsK1K2Enabled is a
                    // separate Boolean saved alongside it.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedK1K2TimeOut = lTUV.Valore;
                        OnPropertyChanged("SelectedK1K2TimeOut");
                    }
                }
            }
        }



        /// <summary>
        /// Tempo gap indifferente.
        /// </summary>
        public IEnumerable<EditorTempoGapSensori> GapSensori
        {
            get { return _GapSensori; }
            private set
            {
                if (!object.Equals(value, GapSensori))
                {
                    _GapSensori = value;
                    OnPropertyChanged("GapSensori");
                }
            }
        }


        /// <summary>
        /// Tempo gap indifferente.
        /// </summary>
        public int SelectedTempoGapSensori
        {
            get
            {
                return _SelectedTempoGapSensori;
            }

            set
            {
                if (value != SelectedTempoGapSensori)
                {
                    // The gap time between sensors is committed only when mvTUV returns Stato
                    // true.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedTempoGapSensori = lTUV.Valore;
                        OnPropertyChanged("SelectedTempoGapSensori");
                    }
                }
            }
        }


        /// <summary>
        /// Tipo Enable.
        /// </summary>
        public IEnumerable<EditorTipoEnable> TipoEnable
        {
            get { return _TipoEnable; }
            private set
            {
                if (!object.Equals(value, TipoEnable))
                {
                    _TipoEnable = value;
                    OnPropertyChanged("TipoEnable");
                }
            }
        }


        /// <summary>
        /// Tipo Enable.
        /// </summary>
        public int SelectedTipoEnable
        {
            get
            {
                return _SelectedTipoEnable;
            }

            set
            {
                if (value != SelectedTipoEnable)
                {
                    // Enable type is saved and loaded like the other Selected* values and goes
                    // through the same mvTUV check.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedTipoEnable = lTUV.Valore;
                        OnPropertyChanged("SelectedTipoEnable");
                    }
                }
            }
        }

        /// <summary>
        /// Tempo Sensori.
        /// </summary>
        public IEnumerable<EditorTempoSensori> SecTempoSensori
        {
            get { return _SecTempoSensori; }
            private set
            {
                if (!object.Equals(value, SecTempoSensori))
                {
                    _SecTempoSensori = value;
                    OnPropertyChanged("SecTempoSensori");
                }
            }
        }

        /// <summary>
        /// Tempo Sensori.
        /// </summary>
        public int SelectedTempoSensori
        {
            get
            {
                return _SelectedTempoSensori;
            }

            set
            {
                if (value != SelectedTempoSensori)
                {
                    // Validated through mvTUV before use. The muting-type switch only changes
                    // whether its control is visible, not the value itself.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedTempoSensori = lTUV.Valore;
                        OnPropertyChanged("SelectedTempoSensori");
                    }
                }
            }
        }


        /// <summary>
        /// Tempo Fine Muting.
        /// </summary>
        public IEnumerable<EditorTempoFineMuting> SecTempoFineMuting
        {
            get { return _SecTempoFineMuting; }
            private set
            {
                if (!object.Equals(value, SecTempoFineMuting))
                {
                    _SecTempoFineMuting = value;
                    OnPropertyChanged("SecTempoFineMuting");
                }
            }
        }


        /// <summary>
        /// Tempo Fine Muting.
        /// </summary>
        public int SelectedTempoFineMuting
        {
            get
            {
                return _SelectedTempoFineMuting;
            }

            set
            {
                if (value != SelectedTempoFineMuting)
                {
                    // Committed only on a successful mvTUV result. Its control is shown only in L
                    // mode.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedTempoFineMuting = lTUV.Valore;
                        OnPropertyChanged("SelectedTempoFineMuting");
                    }
                }
            }
        }
        #endregion TEMPI

        #region MISURE REAL TIME
        /// <summary>
        /// Live-reading properties from here on have no equality check on some setters, so every
        /// assignment raises PropertyChanged even when the value is the same.
        /// </summary>
        public Visibility MisureRealTimeVisibili
        {
            get
            {
                return _MisureRealTimeVisibili;
            }
            set
            {
                _MisureRealTimeVisibili = value;
                OnPropertyChanged("MisureRealTimeVisibili");
            }
        }

        /// <summary>
        /// LBO, FBO, CBO, NBO, NCBO and MutingLamp text values notify on every set and are not part
        /// of the saved XML.
        /// </summary>
        public string LBO_Monitor
        {
            get
            {
                return _LBO_Monitor;
            }
            set
            {
                _LBO_Monitor = value;
                OnPropertyChanged("LBO_Monitor");
            }
        }

        public string FBO_Monitor
        {
            get
            {
                return _FBO_Monitor;
            }
            set
            {
                _FBO_Monitor = value;
                OnPropertyChanged("FBO_Monitor");
            }
        }

        public string CBO_Monitor
        {
            get
            {
                return _CBO_Monitor;
            }
            set
            {
                _CBO_Monitor = value;
                OnPropertyChanged("CBO_Monitor");
            }
        }

        public string NBO_Monitor
        {
            get
            {
                return _NBO_Monitor;
            }
            set
            {
                _NBO_Monitor = value;
                OnPropertyChanged("NBO_Monitor");
            }
        }

        public string NCBO_Monitor
        {
            get
            {
                return _NCBO_Monitor;
            }
            set
            {
                _NCBO_Monitor = value;
                OnPropertyChanged("NCBO_Monitor");
            }
        }

        public string MutingLamp
        {
            get
            {
                return _MutingLamp;
            }
            set
            {
                _MutingLamp = value;
                OnPropertyChanged("MutingLamp");
            }
        }




        /// <summary>
        /// Tempo utilizzo programmazione sensori.
        /// </summary>
        public string FillProg
        {
            get
            {
                return _FillProg;
            }

            set
            {
                // Unlike the monitor strings above, the Fill* values notify only when the new
                // string differs from the current one.
                if (!object.Equals(value, FillProg))
                {
                    _FillProg = value;
                    OnPropertyChanged("FillProg");
                }
            }
        }

        /// <summary>
        /// Usura Break-guard.
        /// </summary>
        public string FillBreakGuard
        {
            get
            {
                return _FillBreakGuard;
            }

            set
            {
                if (!object.Equals(value, FillBreakGuard))
                {
                    _FillBreakGuard = value;
                    OnPropertyChanged("FillBreakGuard");
                }
            }
        }
        /// <summary>
        /// Usura Clear.
        /// </summary>
        public string FillClear
        {
            get
            {
                return _FillClear;
            }

            set
            {
                if (!object.Equals(value, FillClear))
                {
                    _FillClear = value;
                    OnPropertyChanged("FillClear");
                }
            }
        }

        /// <summary>
        /// Tempo Muting
        /// </summary>
        public string FillMuting
        {
            get
            {
                return _FillMuting;
            }

            set
            {
                if (!object.Equals(value, FillMuting))
                {
                    _FillMuting = value;
                    OnPropertyChanged("FillMuting");
                }
            }
        }
        /// <summary>
        /// Tempo Override.
        /// </summary>
        public string FillOverride
        {
            get
            {
                return _FillOverride;
            }

            set
            {
                if (!object.Equals(value, FillOverride))
                {
                    _FillOverride = value;
                    OnPropertyChanged("FillOverride");
                }
            }
        }

        /// <summary>
        /// Tempo Comunicazione
        /// </summary>
        public string FillComm
        {
            get
            {
                return _FillComm;
            }

            set
            {
                // FillComm is the only Fill* property without an equality check, so it notifies on
                // every assignment.
                _FillComm = value;
                OnPropertyChanged("FillComm");
            }
        }

        /// <summary>
        /// Tempo Lunghezza Sensore 1
        /// </summary>
        public string FillSensor1
        {
            get
            {
                return _FillSensor1;
            }

            set
            {
                if (!object.Equals(value, FillSensor1))
                {
                    _FillSensor1 = value;
                    OnPropertyChanged("FillSensor1");
                }
            }
        }

        /// <summary>
        /// Tempo Lunghezza Sensore 2
        /// </summary>
        public string FillSensor2
        {
            get
            {
                return _FillSensor2;
            }

            set
            {
                if (!object.Equals(value, FillSensor2))
                {
                    _FillSensor2 = value;
                    OnPropertyChanged("FillSensor2");
                }
            }
        }

         /// <summary>
         /// Tempo Lunghezza Sensore 3
        /// </summary>
        public string FillSensor3
        {
            get
            {
                return _FillSensor3;
            }

            set
            {
                if (!object.Equals(value, FillSensor3))
                {
                    _FillSensor3 = value;
                    OnPropertyChanged("FillSensor3");
                }
            }
        }


        /// <summary>
        /// Tempo Lunghezza Sensore 4
        /// </summary>
        public string FillSensor4
        {
            get
            {
                return _FillSensor4;
            }

            set
            {
                if (!object.Equals(value, FillSensor4))
                {
                    _FillSensor4 = value;
                    OnPropertyChanged("FillSensor4");
                }
            }
        }

        #endregion MISURE REAL TIME


        /// <summary>
        /// Blind Time.
        /// </summary>
        public IEnumerable<EditorBlindTime> SecBlindTime
        {
            get { return _SecBlindTime; }
            private set
            {
                if (!object.Equals(value, SecBlindTime))
                {
                    _SecBlindTime = value;
                    OnPropertyChanged("SecBlindTime");
                }
            }
        }

        /// <summary>
        /// Blind Time.
        /// </summary>
        public int SelectedBlindTime
        {
            get
            {
                return _SelectedBlindTime;
            }

            set
            {
                if (value != SelectedBlindTime)
                {
                    // Blind time is committed only when mvTUV accepts it; it is shown only in L
                    // mode.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedBlindTime = lTUV.Valore;
                        OnPropertyChanged("SelectedBlindTime");
                    }
                }
            }
        }

        /// <summary>
        /// Direzione.
        /// </summary>
        public IEnumerable<EditorDirezione> NumDirezione
        {
            get { return _NumDirezione; }
            private set
            {
                if (!object.Equals(value, NumDirezione))
                {
                    _NumDirezione = value;
                    OnPropertyChanged("NumDirezione");
                }
            }
        }

        /// <summary>
        /// Direzione.
        /// </summary>
        public int SelectedDirezione
        {
            get
            {
                return _SelectedDirezione;
            }

            set
            {
                // Besides direct edits and file loading, the muting-type switch assigns 2 here for
                // L and T modes and disables the combo for them.
                if (value != SelectedDirezione)
                {
                    // A forced direction from the muting-type switch also passes this check; if it
                    // is rejected, the previous direction stays even though the combo is disabled.
                    var lTUV = mvTUV.PutAndGetValueFromDisk(value);
                    if (lTUV.Stato)
                    {
                        _SelectedDirezione = lTUV.Valore;
                        OnPropertyChanged("SelectedDirezione");
                    }
                }
            }
        }




#endregion PROPRIETA'

    }//class
}//namespace
