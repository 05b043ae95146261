/*
 * Holds the bindable configuration state of the view model as properties that raise change
 * notifications through OnPropertyChanged, most of them backed by one private field each. Numeric
 * selections pass the requested value to mvTUV.PutAndGetValueFromDisk and keep the returned Valore
 * only when the returned Stato is true, so a rejected value leaves the property as it was. Many
 * setters cascade: switching a feature on or off resets related selections and flips the enabled
 * or visibility flags the view binds to. Some getters AND their own flag with
 * AbilitaPropertyMuting, whose setter re-raises their notifications. RipristinoPropertyDefault
 * drives most of these setters in a fixed order to restore the defaults, and the file ends with
 * button commands and a routine that reads and writes text files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Linq;
using SafeGateConfigurator;
using SafeGateConfigurator.UsbCom.Common;
using SafeGateConfigurator.BaseEditors;
using System.Text;

namespace SafeGateConfigurator.ViewModel
{
    public partial class MainViewModel : ViewModelBase, System.ComponentModel.INotifyPropertyChanged
    {
        #region NUMERO EVENTI CHIUSURA MUTING
        /// <summary>
        /// Item source for the closing-muting selector; the private setter means only this class
        /// replaces the sequence.
        /// </summary>
        public IEnumerable<EditorChiusuraMuting> NumChiusuraMuting
        {
            get { return _NumChiusuraMuting; }
            private set
            {
                // object.Equals defers to the sequence's own Equals, so unless that type overrides
                // it, a newly built sequence with the same items still counts as a change and
                // raises the notification.
                if (!object.Equals(value, this.NumChiusuraMuting))
                {
                    this._NumChiusuraMuting = value;
                    this.OnPropertyChanged("NumChiusuraMuting");
                }
            }
        }
        #endregion NUMERO EVENTI CHIUSURA MUTING

        #region CHIUSURA MUTING 
        /// <summary>
        /// Selected closing-muting mode; besides storing the choice it decides whether the
        /// blind-time controls are shown.
        /// </summary>
        public int SelectedChiusuraMuting
        {
            get
            {
                return _SelectedChiusuraMuting;
            }

            set
            {
                // The guard compares against the stored value, so setting the current value again
                // neither calls mvTUV nor touches VisualizzaBlindTime.
                if (value != this.SelectedChiusuraMuting)
                {
                    // The value goes through mvTUV first; what gets stored is the returned Valore,
                    // which is not required to equal the requested value.
                    common_local.Validazione_TUV v = mvTUV.PutAndGetValueFromDisk(value);
                    // When Stato is false nothing is stored and no notification or blind-time
                    // change happens, so the bound control keeps showing the old value.
                    if (v.Stato == true)
                    {
                        // The backing field is written before the notification so a binding that
                        // reads SelectedChiusuraMuting on the event sees the accepted value.
                        this._SelectedChiusuraMuting = v.Valore;

                        this.OnPropertyChanged("SelectedChiusuraMuting");
                        // Visualizzazione del blind Time
                        if (value == 1) // Single Event
                        {
                            // The choice between hiding and showing the blind time is made from
                            // the requested value; for example, requesting 1 and having it
                            // accepted hides it, while any other accepted value shows it.
                            this.VisualizzaBlindTime = false;
                        }
                        else
                        {
                            this.VisualizzaBlindTime = true;
                        }
                    }
                }
            }
        }
        #endregion CHIUSURA MUTING

        #region NUMERO EVENTI PULSED MUTING
        /// <summary>
        /// Item source for the pulsed-muting selector, with the same replace-and-notify rule as
        /// NumChiusuraMuting.
        /// </summary>
        public IEnumerable<EditorPulsedMuting> NumPulsedMuting
        {

            get { return _NumPulsedMuting; }
            private set
            {
                if (!object.Equals(value, this.NumPulsedMuting))
                {
                    this._NumPulsedMuting = value;
                    this.OnPropertyChanged("NumPulsedMuting");
                }
            }
        }
        #endregion NUMERO EVENTI PULSED MUTING

        #region PULSED MUTING
        /// <summary>
        /// Selected pulsed-muting option; OverrideAbilitato and RipristinoPropertyDefault both
        /// force it to 0 through this setter, so those writes are also subject to the mvTUV check.
        /// </summary>
        public int SelectedPulsedMuting
        {
            get
            {
                return _SelectedPulsedMuting;
            }

            set
            {
                if (value != this.SelectedPulsedMuting)
                {
                    // Same accept-or-ignore path as SelectedChiusuraMuting: only a true Stato lets
                    // the returned Valore replace the field.
                    common_local.Validazione_TUV v = mvTUV.PutAndGetValueFromDisk(value);
                    if (v.Stato == true)
                    {
                        this._SelectedPulsedMuting = v.Valore;
                        this.OnPropertyChanged("SelectedPulsedMuting");
                    }
                }
            }
        }
        #endregion PULSED MUTING

        #region VISIBILITA' POSIZIONE SENSORE 2
        /// <summary>
        /// Visibility of the second-sensor position controls; Visibility is an enum, so the guard
        /// is a plain value comparison.
        /// </summary>
        public System.Windows.Visibility VisibilitaPosizioneSensore2
        {
            get
            {
                return _VisibilitaPosizioneSensore2;
            }
            set
            {
                if (value != this.VisibilitaPosizioneSensore2)
                {
                    _VisibilitaPosizioneSensore2 = value;
                    this.OnPropertyChanged("VisibilitaPosizioneSensore2");
                }
            }
        }
        #endregion VISIBILITA' POSIZIONE SENSORE 2

        #region POSIZIONE SENSORE2
        /// <summary>
        /// Item source for the second-sensor position selector; replaced only from inside the
        /// class.
        /// </summary>
        public IEnumerable<EditorPosizioneSensore2> PosizioneSensore2
        {
            get { return _PosizioneSensore2; }
            private set
            {
                if (!object.Equals(value, this.PosizioneSensore2))
                {
                    this._PosizioneSensore2 = value;
                    this.OnPropertyChanged("PosizioneSensore2");
                }
            }
        }


        // Elemento che rappresenta il braccio di muting
        public int SelectedPosizioneSensore2
        {
            get
            {
                return _SelectedPosizioneSensore2;
            }
            set
            {
                // No equality guard here, unlike the other selections: every assignment goes
                // through mvTUV and, if accepted, rebuilds the labels, colours and image, which is
                // what lets RipristinoPropertyDefault refresh them by assigning 0 again.
                common_local.Validazione_TUV v = mvTUV.PutAndGetValueFromDisk(value);
                if (v.Stato == true)
                {
                    _SelectedPosizioneSensore2 = v.Valore;

                    // Only 0 takes the first layout; any other accepted value, not just 1, takes
                    // the else branch.
                    if (_SelectedPosizioneSensore2 == 0)    // Braccio sotto BarrieraSX
                    {
                        // Each label write goes through its own property and raises its own
                        // notification, and every colour is a new brush instance, so the view
                        // updates label by label.
                        PosizioneS2Descr1Text = "S1";
                        PosizioneS2Descr1Color = new SolidColorBrush(Colors.Black);
                        PosizioneS2Descr2Text = "-";
                        PosizioneS2Descr2Color = new SolidColorBrush(Colors.Black);
                        PosizioneS2Descr3Text = "S2";
                        PosizioneS2Descr3Color = new SolidColorBrush(Colors.Black);
                        PosizioneS2Descr4Text = My.Resources.Labels.ColoreBlu;
                        PosizioneS2Descr4Color = new SolidColorBrush(Colors.Blue);
                    }
                    else // Braccio sopra BarrieraSX
                    {
                        // In this layout the blue label moves from the fourth slot to the second
                        // and the fourth slot turns red, while slots one and three keep the same
                        // text and black colour.
                        PosizioneS2Descr1Text = "S1";
                        PosizioneS2Descr1Color = new SolidColorBrush(Colors.Black);
                        PosizioneS2Descr2Text = My.Resources.Labels.ColoreBlu;
                        PosizioneS2Descr2Color = new SolidColorBrush(Colors.Blue);
                        PosizioneS2Descr3Text = "S2";
                        PosizioneS2Descr3Color = new SolidColorBrush(Colors.Black);
                        PosizioneS2Descr4Text = My.Resources.Labels.ColoreRosso;
                        PosizioneS2Descr4Color = new SolidColorBrush(Colors.Red);
                    }

                    // Se è selezionato il muting con lampada all'interno si visualizza la figura con i sensori S1 e S2
                    if (_SelectedTipoMuting == 1)
                    {
                        // The muting image is switched only when _SelectedTipoMuting is 1; for any
                        // other muting type ImageMuting keeps whatever it had.
                        if (_SelectedPosizioneSensore2 == 0)
                        {
                            ImageMuting = "/Company;component/Resources/Items/mutingL.png";
                        }
                        else
                        {
                            ImageMuting = "/Company;component/Resources/Items/mutingL - Sensori.png";
                        }
                    }
                    // Raised after the labels and image are updated, so listeners on this property
                    // see the derived values already in place.
                    OnPropertyChanged("SelectedPosizioneSensore2");
                }
            }
        }
        #endregion POSIZIONE SENSORE2

        #region PARTIAL MUTING RAYS NUM
        /// <summary>
        /// Number of rays for partial muting; IsPartialMutingEnabled writes 1 or 0 here, and those
        /// writes can be refused by the mvTUV check like any other.
        /// </summary>
        public int PartialMutingRaysNum
        {
            get
            {
                return this._PartialMutingRaysNum;
            }

            set
            {
                if (value != this.PartialMutingRaysNum)
                {
                    // Accepted only if Stato is true; otherwise the field and the bound control
                    // keep the previous count.
                    common_local.Validazione_TUV v = mvTUV.PutAndGetValueFromDisk(value);
                    if (v.Stato == true)
                    {
                        this._PartialMutingRaysNum = v.Valore;
                        this.OnPropertyChanged("PartialMutingRaysNum");
                    }
                }
            }

        }
        #endregion PARTIAL MUTING RAYS NUM

        #region ENABLE
        /// <summary>
        /// Enable-input switch; turning it on or off also picks the enable type and shows or hides
        /// its selector.
        /// </summary>
        public bool IsWithEnabled
        {
            get { return _isWithEnabled; }
            set
            {
                if (value != this.IsWithEnabled)
                {
                    _isWithEnabled = value;
                    // The type follows the switch: off writes 0 and on writes 1 into
                    // SelectedTipoEnable, before this property's own notification is raised.
                    if (!value)
                        SelectedTipoEnable = 0; // N.O.
                    else
                        SelectedTipoEnable = 1; // N.C.
                    // The type selector is visible exactly when the switch is on.
                    VisualizzaTipoEnable = value;
                    this.OnPropertyChanged("IsWithEnabled");
                }
            }
        }
        #endregion ENABLE

        #region ABILITA/DISABILITA GRUPPO OVERRIDE
        /// <summary>
        /// Enable flag for the override group of controls; notifies only when the value changes.
        /// </summary>
        public bool AbilitaGruppoOverride
        {
            get { return _AbilitaGruppoOverride; }
            set
            {
                if (value != this.AbilitaGruppoOverride)
                {
                    _AbilitaGruppoOverride = value;
                    this.OnPropertyChanged("AbilitaGruppoOverride");
                }
            }
        }
        #endregion ABILITA/DISABILITA GRUPPO OVERRIDE

        #region ABILITA/DISABILITA GRUPPO MUTING PARZIALE
        public bool AbilitaGruppoMutingParziale
        {
            get { return _AbilitaGruppoMutingParziale; }
            set
            {
                if (value != this.AbilitaGruppoMutingParziale)
                {
                    _AbilitaGruppoMutingParziale = value;
                    this.OnPropertyChanged("AbilitaGruppoMutingParziale");
                }
            }
        }
        #endregion ABILITA/DISABILITA GRUPPO MUTING PARZIALE

        #region ABILITA/DISABILITA GRUPPO GENERALE
        public bool AbilitaGruppoGenerale
        {
            get { return _AbilitaGruppoGenerale; }
            set
            {
                if (value != this.AbilitaGruppoGenerale)
                {
                    _AbilitaGruppoGenerale = value;
                    this.OnPropertyChanged("AbilitaGruppoGenerale");
                }
            }
        }
        #endregion ABILITA/DISABILITA GRUPPO GENERALE

        #region ENABLE K1/K2
        /// <summary>
        /// K1/K2 switch; unlike IsWithEnabled it notifies first and then writes the timeout.
        /// </summary>
        public bool IsK1K2Enabled
        {
            get { return _IsK1K2Enabled; }
            set
            {
                if (value != this.IsK1K2Enabled)
                {
                    _IsK1K2Enabled = value;
                    this.OnPropertyChanged("IsK1K2Enabled");

                    // Off resets SelectedK1K2TimeOut to 0 and on sets it to 5, overwriting any
                    // timeout chosen earlier.
                    if (!value)
                        SelectedK1K2TimeOut = 0;
                    else // K1-K2
                        SelectedK1K2TimeOut = 5;
                }
            }
        }

        #endregion ENABLE K1/K2

        #region ENABLE GAP SENSORI
        /// <summary>
        /// Enabled state of the gap-time combo, driven by IsGapSensEnabled.
        /// </summary>
        public bool AbilitaComboGapSensori
        {
            get { return _AbilitaComboGapSensori; }
            set
            {
                if (value != this.AbilitaComboGapSensori)
                {
                    _AbilitaComboGapSensori = value;
                    this.OnPropertyChanged("AbilitaComboGapSensori");
                }
            }
        }

        /// <summary>
        /// Gap-sensor switch; it keeps AbilitaComboGapSensori equal to itself.
        /// </summary>
        public bool IsGapSensEnabled
        {
            get { return _IsGapSensEnabled; }
            set
            {
                if (value != this.IsGapSensEnabled)
                {
                    _IsGapSensEnabled = value;
                    // Switching off also resets SelectedTempoGapSensori to 0, so a later switch-on
                    // starts from 0 rather than the old time.
                    if (!value)
                    {
                        AbilitaComboGapSensori = false;
                        SelectedTempoGapSensori = 0;    // Metto il reset a 0
                    }
                    else
                    {
                        AbilitaComboGapSensori = true;
                    }                    
                    this.OnPropertyChanged("IsGapSensEnabled");
                }
            }
        }
        #endregion ENABLE GAP SENSORI

        #region ENABLE PARTIAL MUTING
        /// <summary>
        /// Partial-muting switch; the dependent settings are written before the backing field
        /// changes.
        /// </summary>
        public bool IsPartialMutingEnabled
        {
            get { return _IsPartialMutingEnabled; }
            set
            {
                if (value != this.IsPartialMutingEnabled)
                {
                    // Switching on sets the ray count to 1; switching off sets it to 0 and puts
                    // the two partial-mode flags back to the disable side, the same pair
                    // RipristinoPropertyDefault uses.
                    if (value)
                    {
                        PartialMutingRaysNum = 1; // Sblocca controlli relativi al muting parziale
                    }
                    else
                    {
                        PartialMutingRaysNum = 0; // Non è previsto
                        IsParzialeConEnable = false; // Parziale a sensori liberi
                        IsParzialeConDisable = true; // Parziale a sensori occupati
                    }
                    // The field is written only after the ray count and mode flags, so this
                    // property's notification comes last.
                    _IsPartialMutingEnabled = value;
                    this.OnPropertyChanged("IsPartialMutingEnabled");
                }
            }
        }
        #endregion ENABLE PARTIAL MUTING

        #region ENABLE SENSORI OCCUPATI
        /// <summary>
        /// Whether override applies with sensors engaged; OverrideAbilitato chooses this from the
        /// muting type when override is switched on.
        /// </summary>
        public bool ConSensoriOccupati
        {
            get { return _ConSensoriOccupati; }
            set
            {
                if (value != this.ConSensoriOccupati)
                {
                    _ConSensoriOccupati = value;
                    this.OnPropertyChanged("ConSensoriOccupati");
                }
            }
        }
        #endregion ENABLE SENSORI OCCUPATI

        #region ABILITA/DISABILITA TEMPO MINIMO
        public bool AbilitaTempoMinimo
        {
            get { return _AbilitaTempoMinimo; }
            set
            {
                if (value != this.AbilitaTempoMinimo)
                {
                    this._AbilitaTempoMinimo = value;
                    this.OnPropertyChanged("AbilitaTempoMinimo");
                }
            }
        }
        #endregion ABILITA/DISABILITA TEMPO MINIMO

        #region VERIFICA DISTACCO LAMPADA
        public bool VerificaDistaccoLampadaEsterna
        {
            get { return _VerificaDistaccoLampadaEsterna; }
            set
            {
                if (value != this.VerificaDistaccoLampadaEsterna)
                {
                    this._VerificaDistaccoLampadaEsterna = value;
                    this.OnPropertyChanged("VerificaDistaccoLampadaEsterna");
                }
            }
        }
        #endregion VERIFICA DISTACCO LAMPADA

        #region AbilitaTempoMinimoPresente
        /// <summary>
        /// No equality guard, so every assignment raises the notification even when the value is
        /// unchanged.
        /// </summary>
        public bool AbilitaTempoMinimoPresente
        {
            get { return _AbilitaTempoMinimoPresente; }
            set
            {
                this._AbilitaTempoMinimoPresente = value;
                this.OnPropertyChanged("AbilitaTempoMinimoPresente");
            }
        }
        #endregion AbilitaTempoMinimoPresente

        #region OVERRIDE ABILITATO
        /// <summary>
        /// Override switch; switching it on also fixes the override time, turns pulsed muting off
        /// and picks ConSensoriOccupati.
        /// </summary>
        public bool OverrideAbilitato
        {
            get { return _OverrideAbilitato; }
            set
            {
                // Because of this guard the side effects below run only on a real change from
                // false to true; assigning true when it is already true does nothing.
                if (value != this.OverrideAbilitato)
                {
                    _OverrideAbilitato = value;
                    // Se Override abilitato da solo non è permesso Puls Mut
                    // e Bloccaggio con sensori occupati è sempre Enable
                    // Si mette il tempo override a 4''
                    if (value)
                    {
                        // Both writes go through their setters, so SelectedPulsedMuting = 0 is
                        // still subject to the mvTUV check and can be refused.
                        this.SelectedTempoOverride = 2;
                        this.SelectedPulsedMuting = 0;
                        // La sola area Off, è sempre con sensori occupati
                        // Aree On e Off : con enable e sensori occupati
                        // mentre tutto su ON : disable e sensori liberi
                        if (SelectedTipoMuting == 1)
                        {
                            ConSensoriOccupati = false;
                        }
                        else
                        {
                            ConSensoriOccupati = true;
                        }                        
                    }


                    // Switching off changes only the field; the override time, pulsed muting and
                    // sensor setting keep their current values.
                    this.OnPropertyChanged("OverrideAbilitato");
                }
            }
        }
        #endregion OVERRIDE ABILITATO

        #region VERSIONE SAFEGATE RILEVATA
        /// <summary>
        /// Firmware version string read from the connected device.
        /// </summary>
        public String VersioneFwSafeGateRilevata
        {
            get { return (_VersioneFwSafeGateRilevata); }
            set
            {
                _VersioneFwSafeGateRilevata = value;

                // Every assignment is also pushed into _Communication, so the communication object
                // always holds the last value set here.
                _Communication.VersioneFwSafeGate = value; // Quella scritta nel firmware a cui si connette il configuratore

                this.OnPropertyChanged("VersioneFwSafeGateRilevata");
            }
        }

        #endregion VERSIONE SAFEGATE RILEVATA

        #region NUMERO RAGGI
        /// <summary>
        /// Display strings with no equality guard: each assignment notifies, even with the same
        /// text.
        /// </summary>
        public String NumeroRaggi
        {
            get { return (_NumeroRaggi); }
            set
            {
                _NumeroRaggi = value;
                this.OnPropertyChanged("NumeroRaggi");
            }
        }
        #endregion NUMERO RAGGI

        #region RISOLUZIONE
        public String Risoluzione
        {
            get { return (_Risoluzione); }
            set
            {
                _Risoluzione = value;
                this.OnPropertyChanged("Risoluzione");
            }
        }
        #endregion RISOLUZIONE

        #region MODELLO BARRIERA
        public string ModelloBarriera
        {
            get { return (_ModelloBarriera); }
            set
            {
                _ModelloBarriera = value;
                OnPropertyChanged("ModelloBarriera");
            }

        }
        #endregion MODELLO BARRIERA

        #region POSIZIONE BARRIERA STANDARD UP
        /// <summary>
        /// Layout positions written only from inside the class; each write notifies without
        /// comparing to the old value.
        /// </summary>
        public int PosizioneTopBarrieriaUp
        {
            get { return (_PosizioneTopBarrieriaUp); }
            private set
            {
                _PosizioneTopBarrieriaUp = value;
                OnPropertyChanged("PosizioneTopBarrieriaUp");
            }
        }
        #endregion POSIZIONE BARRIERA STANDARD UP

        #region POSIZIONE BARRIERA STANDARD  DOWN
        public int PosizioneTopBarrieriaDown
        {
            get { return (_PosizioneTopBarrieriaDown); }
            private set
            {
                _PosizioneTopBarrieriaDown = value;
                OnPropertyChanged("PosizioneTopBarrieriaDown");
            }
        }
        #endregion POSIZIONE BARRIERA STANDARD  DOWN

        #region POSIZIONE BARRIERA STANDARD CENTER
        public int PosizioneTopBarrieriaCenter
        {
            get { return (_PosizioneTopBarrieriaCenter); }
            private set
            {
                _PosizioneTopBarrieriaCenter = value;
                OnPropertyChanged("PosizioneTopBarrieriaCenter");
            }
        }
        #endregion POSIZIONE BARRIERA STANDARD CENTER

        #region ALTEZZA AREA MUTING PARZIALE
        /// <summary>
        /// Height of the partial-muting area, publicly settable and notified on every assignment.
        /// </summary>
        public int AltezzaAreaMutingParziale
        {
            get { return (_AltezzaAreaMutingParziale); }
            set
            {
                _AltezzaAreaMutingParziale = value;
                OnPropertyChanged("AltezzaAreaMutingParziale");
            }
        }
        #endregion ALTEZZA AREA MUTING PARZIALE

        #region POSIZIONE AREA MUTING PARZIALE
        public int PosizioneAreaMutingParziale
        {
            get { return (_PosizioneAreaMutingParziale); }
            set
            {
                _PosizioneAreaMutingParziale = value;
                OnPropertyChanged("PosizioneAreaMutingParziale");
            }
        }
        #endregion POSIZIONE AREA MUTING PARZIALE

        #region ALTEZZA ZONA PROTETTA
        /// <summary>
        /// The setter raises no notification, so a view already bound to AltezzaZonaProtetta will
        /// not see later changes.
        /// </summary>
        public int AltezzaZonaProtetta
        {
            get { return (_AltezzaZonaProtetta); }
            private set
            {
                _AltezzaZonaProtetta = value;
            }
        }
        #endregion ALTEZZA ZONA PROTETTA

        #region TOP BARRIERA
        public int TopBarriera
        {
            get { return (_TopBarriera); }
            private set
            {
                _TopBarriera = value;
                OnPropertyChanged("TopBarriera");
            }
        }
        #endregion TOP BARRIERA

        #region POSIZIONE SINCRO STRING
        public int PosizioneTopSincroStringa
        {
            get { return (_PosizioneTopSincroStringa); }
            private set
            {
                _PosizioneTopSincroStringa = value;
                OnPropertyChanged("PosizioneTopSincroStringa");
            }
        }
        #endregion POSIZIONE SINCRO STRING

        #region POSIZIONE SINCRO STRING LEFT
        public int PosizioneLeftSincroStringa
        {
            get { return (_PosizioneLeftSincroStringa); }
            private set
            {
                _PosizioneLeftSincroStringa = value;
                OnPropertyChanged("PosizioneLeftSincroStringa");
            }
        }
        #endregion POSIZIONE SINCRO STRING LEFT

        #region HAS SBLOCCO PSW
        /// <summary>
        /// HasSbloccoPSW and HasRestore have private setters with no notification; bindings read
        /// them only when they evaluate.
        /// </summary>
        public bool HasSbloccoPSW
        {
            get { return _HasSbloccoPSW; }
            private set
            {
                _HasSbloccoPSW = value;
            }
        }
        #endregion HAS SBLOCCO PSW

        #region HAS RESTORE
        public bool HasRestore
        {
            get { return _HasRestore; }
            private set
            {
                _HasRestore = value;
            }
        }
        #endregion HAS SBLOCCO PSW


        #region SINCRONIZZAZIONE
        /// <summary>
        /// Sync setting as a string, notified on every assignment.
        /// </summary>
        public string Sincro
        {
            get { return (_Sincro); }

            set
            {
                _Sincro = value;
                OnPropertyChanged("Sincro");
            }
        }
        #endregion SINCRONIZZAZIONE


        #region ABILITAZIONE LIVELLO RAGGI
        /// <summary>
        /// Private enable flag for the ray-level display, notified on each write.
        /// </summary>
        public bool AbilitazioneLivelloRaggi
        {
            get { return _AbilitazioneLivelloRaggi; }
            private set
            {
                _AbilitazioneLivelloRaggi = value;
                OnPropertyChanged("AbilitazioneLivelloRaggi");
            }
        }
        #endregion ABILITAZIONE LIVELLO RAGGI

        #region BARRIERA TRX
        /// <summary>
        /// Selects the transmitter or transceiver figure of the barrier.
        /// </summary>
        public bool BarrieraTRX
        {
            get { return _BarrieraTRX; }
            private set
            {
                _BarrieraTRX = value;
                // The notification names FiguraBarrieraSX, not BarrieraTRX, because that getter
                // derives the image path from this flag; a binding to BarrieraTRX itself gets no
                // change event from this setter.
                OnPropertyChanged("FiguraBarrieraSX");
            }
        }
        #endregion  BARRIERA TRX

        // Interprete i livelli car come una stringa ASCII
        public String InterpolatoreLivelli
        {
            get { return _InterpolatoreLivelli; }
            set
            {
                _InterpolatoreLivelli = value;
                OnPropertyChanged("InterpolatoreLivelli");
            }
        }
        public int Xbase
        {
            get { return _Xbase; }
            set
            {
                _Xbase = value;
                OnPropertyChanged("Xbase");
            }
        }
        public int Y1base
        {
            get { return _Y1base; }
            set
            {
                _Y1base = value;
                OnPropertyChanged("Y1base");
            }
        }
        public int Y2base
        {
            get { return _Y2base; }
            set
            {
                _Y2base = value;
                OnPropertyChanged("Y2base");
            }
        }
        public int Xdebole
        {
            get { return _Xdebole; }
            set
            {
                _Xdebole = value;
                OnPropertyChanged("Xdebole");
            }
        }
        public int Xrilevamento
        {
            get { return _Xrilevamento; }
            set
            {
                _Xrilevamento = value;
                OnPropertyChanged("Xrilevamento");
            }
        }

        #region POSIZIONE SENSORE 2
        /// <summary>
        /// The four label texts and four brushes are written together by SelectedPosizioneSensore2;
        /// each raises its own notification.
        /// </summary>
        public string PosizioneS2Descr1Text
        {
            get { return _PosizioneS2Descr1Text; }
            set
            {
                _PosizioneS2Descr1Text = value;
                OnPropertyChanged("PosizioneS2Descr1Text");
            }
        }
        public string PosizioneS2Descr2Text
        {
            get { return _PosizioneS2Descr2Text; }
            set
            {
                _PosizioneS2Descr2Text = value;
                OnPropertyChanged("PosizioneS2Descr2Text");
            }
        }
        public string PosizioneS2Descr3Text
        {
            get { return _PosizioneS2Descr3Text; }
            set
            {
                _PosizioneS2Descr3Text = value;
                OnPropertyChanged("PosizioneS2Descr3Text");
            }
        }
        public string PosizioneS2Descr4Text
        {
            get { return _PosizioneS2Descr4Text; }
            set
            {
                _PosizioneS2Descr4Text = value;
                OnPropertyChanged("PosizioneS2Descr4Text");
            }
        }
        public SolidColorBrush PosizioneS2Descr1Color
        {
            get { return _PosizioneS2Descr1Color; }
            set
            {
                _PosizioneS2Descr1Color = value;
                OnPropertyChanged("PosizioneS2Descr1Color");
            }
        }
        public SolidColorBrush PosizioneS2Descr2Color
        {
            get { return _PosizioneS2Descr2Color; }
            set
            {
                _PosizioneS2Descr2Color = value;
                OnPropertyChanged("PosizioneS2Descr2Color");
            }
        }
        public SolidColorBrush PosizioneS2Descr3Color
        {
            get { return _PosizioneS2Descr3Color; }
            set
            {
                _PosizioneS2Descr3Color = value;
                OnPropertyChanged("PosizioneS2Descr3Color");
            }
        }
        public SolidColorBrush PosizioneS2Descr4Color
        {
            get { return _PosizioneS2Descr4Color; }
            set
            {
                _PosizioneS2Descr4Color = value;
                OnPropertyChanged("PosizioneS2Descr4Color");
            }
        }
        #endregion POSIZIONE SENSORE 2

        #region MUTING ABILITA PROPERTIES
        /// <summary>
        /// Enable flag and background colour string for the muting-enable controls, both notified
        /// on every write.
        /// </summary>
        public bool AbilitaPropertyMutingEnable
        {
            get { return _AbilitaPropertyMutingEnable; }
            set
            {
                _AbilitaPropertyMutingEnable = value;
                OnPropertyChanged("AbilitaPropertyMutingEnable");
            }
        }

        public String ColoreSfondoMutingEnable
        {
            get { return _ColoreSfondoMutingEnable; }
            set
            {
                _ColoreSfondoMutingEnable = value;
                OnPropertyChanged("ColoreSfondoMutingEnable");
            }
        }
        #endregion MUTING ABILITA PROPERTIES

        #region MUTING PARZIALE SPECIFICA
        /// <summary>
        /// The getter ANDs the stored flag with _AbilitaPropertyMuting: for example, with the check
        /// enabled (true) but muting properties disabled (false) it returns false, and the stored
        /// flag reappears once AbilitaPropertyMuting turns true again.
        /// </summary>
        public bool AbilitaCheckMutingParziale
        {
            get
            {
                if (_AbilitaCheckMutingParziale && _AbilitaPropertyMuting) return true;
                else return false;
            }
            set
            {
                _AbilitaCheckMutingParziale = value;
                OnPropertyChanged("AbilitaCheckMutingParziale");
            }
        }

        /// <summary>
        /// Partial-muting area flag; notifies only on a real change.
        /// </summary>
        public bool AreaMutingParziale
        {
            get { return _AreaMutingParziale; }
            set
            {
                if (value != this.AreaMutingParziale)
                {
                    _AreaMutingParziale = value;
                    OnPropertyChanged("AreaMutingParziale");
                }
            }
        }

        public String ColoreSfondoMutingParziale
        {
            get { return _ColoreSfondoMutingParziale; }
            set
            {
                _ColoreSfondoMutingParziale = value;
                OnPropertyChanged("ColoreSfondoMutingParziale");
            }
        }
        #endregion MUTING PARZIALE SPECIFICA

        #region MANUALE ATTESO
        /// <summary>
        /// No notification; the value is only read back by code, not pushed to bindings.
        /// </summary>
        public bool ManualeAtteso
        {
            get { return _ManualeAtteso; }
            set
            {
                _ManualeAtteso = value;
            }
        }
        #endregion MANUALE ATTESO

        #region MUTING ABILITA SLIDER TIMEOUT
        /// <summary>
        /// Same AND rule as AbilitaCheckMutingParziale: the slider is enabled only while both its
        /// own flag and _AbilitaPropertyMuting are true.
        /// </summary>
        public bool AbilitaSliderTimeoutMuting
        {
            get
            {
                if (_AbilitaSliderTimeoutMuting && _AbilitaPropertyMuting) return true;
                else return false;
            }
            set
            {
                _AbilitaSliderTimeoutMuting = value;
                OnPropertyChanged("AbilitaSliderTimeoutMuting");
            }

        }

        public String ColoreSliderMutingTimeout
        {
            get { return _ColoreSliderMutingTimeout; }
            set
            {
                _ColoreSliderMutingTimeout = value;
                OnPropertyChanged("ColoreSliderMutingTimeout");
            }
        }
        #endregion MUTING ABILITA SLIDER TIMEOUT

        #region MUTING ABILITA TIPO E MODALITA RIPRISTINO
        /// <summary>
        /// Stored without notification, like ManualeAtteso.
        /// </summary>
        public int ComboMutingAtteso
        {
            get { return _ComboMutingAtteso; }
            set
            {
                _ComboMutingAtteso = value;
            }
        }

        /// <summary>
        /// Background colour string of the muting-type combo; the string comparison suppresses
        /// repeated notifications for the same colour.
        /// </summary>
        public String ColoreBackGroundComboTipoMuting
        {
            get { return _ColoreBackGroundComboTipoMuting; }
            set
            {
                if (value != this.ColoreBackGroundComboTipoMuting)
                {
                    _ColoreBackGroundComboTipoMuting = value;
                    OnPropertyChanged("ColoreBackGroundComboTipoMuting");
                }
            }
        }

        /// <summary>
        /// Enabled state of the muting-type combo, notified on every write.
        /// </summary>
        public bool AbilitaComboTipoMuting
        {
            get { return _AbilitaComboTipoMuting; }
            set
            {
                _AbilitaComboTipoMuting = value;
                OnPropertyChanged("AbilitaComboTipoMuting");
            }
        }
        #endregion MUTING ABILITA TIPO E MODALITA RIPRISTINO

        #region MUTING ABILITA DIREZIONE
        /// <summary>
        /// Enabled state of the direction combo; notifies only on a change.
        /// </summary>
        public bool AbilitaComboDirezione
        {
            get { return _AbilitaComboDirezione; }
            set
            {
                if (value != this.AbilitaComboDirezione)
                {
                    _AbilitaComboDirezione = value;
                    OnPropertyChanged("AbilitaComboDirezione");
                }
            }
        }
        #endregion MUTING ABILITA DIREZIONE

        #region MUTING ABILITA SENSORE 2
        /// <summary>
        /// Third property gated by _AbilitaPropertyMuting; its stored flag alone is not enough to
        /// enable the second-sensor choice.
        /// </summary>
        public bool AbilitaSceltaSensore2
        {
            get
            {
                if (_AbilitaPropertyMuting && _AbilitaSceltaSensore2) return true;
                else return false;
            }
            set
            {
                _AbilitaSceltaSensore2 = value;
                OnPropertyChanged("AbilitaSceltaSensore2");
            }
        }
        #endregion MUTING ABILITA SENSORE 2

        #region ABILITA PROPERTY MUTING
        /// <summary>
        /// Master flag for the muting controls; the getters of AbilitaSliderTimeoutMuting,
        /// AbilitaSceltaSensore2 and AbilitaCheckMutingParziale read it, so their values change
        /// with it even though their own fields do not.
        /// </summary>
        public bool AbilitaPropertyMuting
        {
            get { return _AbilitaPropertyMuting; }
            set
            {
                _AbilitaPropertyMuting = value;
                OnPropertyChanged("AbilitaPropertyMuting");
                // Al cambiamento di stato bisogna comandare tutte le properties del Muting
                // che sono dipendenti
                OnPropertyChanged("AbilitaSliderTimeoutMuting");
                // Re-raising the dependent names makes the view re-read those gated getters;
                // without these calls the controls would keep the enabled state computed before
                // the change.
                OnPropertyChanged("AbilitaPropertyManAuto");
                OnPropertyChanged("AbilitaPropertyK1_K2");
                OnPropertyChanged("AbilitaSceltaSensore2");
                OnPropertyChanged("AbilitaCheckMutingParziale");
            }
        }
        #endregion ABILITA PROPERTY MUTING

        #region ACCENSIONE FIGURE MUTING
        /// <summary>
        /// Visibility of the minimum-time option.
        /// </summary>
        public bool VisualizzaAbilitaTempoMinimo
        {
            get { return _VisualizzaAbilitaTempoMinimo; }
            set
            {
                _VisualizzaAbilitaTempoMinimo = value;
                // Hiding the option also clears AbilitaTempoMinimo, so a check made while visible
                // does not stay active once hidden; showing it again leaves the check off.
                if (!value) AbilitaTempoMinimo = false;
                OnPropertyChanged("VisualizzaAbilitaTempoMinimo");
            }
        }
        #endregion ACCENSIONE FIGURE MUTING

        #region ACCENSIONE FIGURE TEMPO SENSORI
        /// <summary>
        /// The Visualizza* flags from here on only store the value and notify on every assignment,
        /// with no side effects.
        /// </summary>
        public bool VisualizzaTempoSensori
        {
            get { return _VisualizzaTempoSensori; }
            set
            {
                _VisualizzaTempoSensori = value;
                OnPropertyChanged("VisualizzaTempoSensori");
            }
        }
        #endregion ACCENSIONE TEMPO SENSORI

        #region ACCENSIONE FIGURE TEMPO DI RIPRISTINO/FINE MUTING
        public bool VisualizzaTempoFineMuting
        {
            get
            {
                return _VisualizzaTempoFineMuting;
            }
            set
            {
                _VisualizzaTempoFineMuting = value;
                OnPropertyChanged("VisualizzaTempoFineMuting");
            }
        }
        #endregion ACCENSIONE FIGURE TEMPO DI FINE MUTING

        #region ACCENSIONE FIGURE BLIND TIME
        /// <summary>
        /// Written by SelectedChiusuraMuting when a new closing mode is accepted.
        /// </summary>
        public bool VisualizzaBlindTime
        {
            get
            {
                return _VisualizzaBlindTime;
            }
            set
            {
                _VisualizzaBlindTime = value;
                OnPropertyChanged("VisualizzaBlindTime");
            }
        }
        #endregion ACCENSIONE FIGURE BLIND TIME

        #region ACCENSIONE FIGURE DIREZIONE
        public bool VisualizzaDirezione
        {
            get
            {
                return _VisualizzaDirezione;
            }
            set
            {
                _VisualizzaDirezione = value;
                OnPropertyChanged("VisualizzaDirezione");
            }
        }
        #endregion ACCENSIONE FIGURE DIREZIONE

        #region ACCENSIONE FIGURE CHIUSURA/APERTURA MUTING
        public bool VisualizzaChiusuraMuting
        {
            get
            {
                return _VisualizzaChiusuraMuting;
            }
            set
            {
                _VisualizzaChiusuraMuting = value;
                OnPropertyChanged("VisualizzaChiusuraMuting");
            }
        }
        #endregion ACCENSIONE CHIUSURA/APERTURA MUTING

        #region ACCENSIONE TESTO POSIZIONE SENSORE2
        public bool VisualizzaPosizioneS2DescrText
        {
            get
            {
                return _VisualizzaPosizioneS2DescrText;
            }
            set
            {
                _VisualizzaPosizioneS2DescrText = value;
                OnPropertyChanged("VisualizzaPosizioneS2DescrText");
            }
        }
        #endregion ACCENSIONE TESTO POSIZIONE SENSORE2

        #region ACCENSIONE FIGURE PNP/NPN
        /// <summary>
        /// Written by IsWithEnabled so the enable-type selector follows the enable switch.
        /// </summary>
        public bool VisualizzaTipoEnable
        {
            get
            {
                return _VisualizzaTipoEnable;
            }
            set
            {
                _VisualizzaTipoEnable = value;
                OnPropertyChanged("VisualizzaTipoEnable");
            }
        }
        #endregion ACCENSIONE FIGURE PNP/NPN

        #region  VisualizzaLampadaMuting
        public bool VisualizzaLampadaMuting
        {
            get { return _VisualizzaLampadaMuting; }
            set
            {
                _VisualizzaLampadaMuting = value;
                OnPropertyChanged("VisualizzaLampadaMuting");
            }

        }
        #endregion

        #region  VISIBILITA' PASSWORD SEGRETA
        /// <summary>
        /// Visibility and the two password strings are written only from inside the class and
        /// notify on each write.
        /// </summary>
        public System.Windows.Visibility VisibilitaPasswordSegreta
        {
            get
            {
                return _VisibilitaPasswordSegreta;
            }
            private set
            {
                _VisibilitaPasswordSegreta = value;
                OnPropertyChanged("VisibilitaPasswordSegreta");
            }
        }

        public string Password1Segreta
        {
            get { return _Password1Segreta; }
            private set
            {
                _Password1Segreta = value;
                OnPropertyChanged("Password1Segreta");
            }
        }

        public string Password2Segreta
        {
            get { return _Password2Segreta; }
            private set
            {
                _Password2Segreta = value;
                OnPropertyChanged("Password2Segreta");
            }
        }
        #endregion  VISIBILITA' PASSWORD SEGRETA

        #region CONNESSIONE REMOTA
        // Nella status bar indica se si è in modalità connessione remota(TRUE) oppure no (FALSE)
        public String IsConnessioneRemota
        {
            // Text shown in the status bar; the string comparison keeps identical text from
            // raising the event again.
            get { return _IsConnessioneRemota; }
            private set
            {
                if (value != _IsConnessioneRemota)
                {
                    _IsConnessioneRemota = value;
                    OnPropertyChanged("IsConnessioneRemota");
                }
            }
        }

        /// <summary>
        /// Hardware status text, notified only when the text differs.
        /// </summary>
        public String HardwareStatus
        {
            get { return _hardwareStatus; }
            private set
            {
                if (value != this._hardwareStatus)
                {
                    _hardwareStatus = value;
                    OnPropertyChanged("HardwareStatus");
                }
            }
        }
        #endregion CONNESSIONE REMOTA

        #region MONITOR ENABLED/DISABLED
        // MonitorDisabled == true : monitor disabilitato (modalità c++ background!!)
        public bool MonitorDisabled
        {
            // Notified on every assignment, without comparing to the old value.
            get
            {
                return _MonitorDisabled;
            }
            set
            {
                _MonitorDisabled = value;
                OnPropertyChanged("MonitorDisabled");
            }
        }

        // "Black" : monitor disabilitato - "Red" : monitor abilitato
        public string OpacityMonitor
        {
            get { return _OpacityMonitor; }
            // The monitor background is derived from this value: exactly "Black" gives
            // "Transparent", and any other string, including null, gives "Red".
            private set
            {
                _OpacityMonitor = value;

                // Se il monitor è disabilitato avvento nero per background click monitor
                if (value == "Black")
                    BackgroundMonitor = "Transparent";
                else
                    BackgroundMonitor = "Red"; // Qualsiasi colore che non sia BLACK

                // BackgroundMonitor notifies before OpacityMonitor, so both are already updated
                // when this event fires.
                OnPropertyChanged("OpacityMonitor");
            }
        }

        // "Transparent" : monitor disabilitato - qualsiasi colore diverso da black : monitor abilitato
        public string BackgroundMonitor
        {
            get { return _BackgroundMonitor; }
            private set
            {
                _BackgroundMonitor = value;
                OnPropertyChanged("BackgroundMonitor");
            }
        }
        #endregion MONITOR ENABLED/DISABLED

        #region BARRIERA SX/DX
        /// <summary>
        /// Read-only, computed from BarrieraTRX on each read; it gets refreshed through the
        /// notification the BarrieraTRX setter raises under this name.
        /// </summary>
        public string FiguraBarrieraSX
        {
            get
            {
                if (this.BarrieraTRX == true) return ("/Company;component/Resources/Barriera/safe_gate_SX_TRX_Down.png");
                else return ("/Company;component/Resources/Barriera/safe_gate_SX_TX_Down.png");
            }
        }
        #endregion BARRIERA SX/DX

        #region CRC PRESO SU FILE
        // PER AGGIORNAMENTO del CRC fatto su PEZZO SINGOLO
        public int CRCPerFile
        {
            // CRCPerFile and StoreCRCPerFile are plain stored ints with no notification.
            get { return _CRCPerFile; }
            set
            {
                _CRCPerFile = value;
            }
        }
        #endregion PRC PRESO SU FILE

        #region CRC PRESO SALVANDO SU FILE
        public int StoreCRCPerFile
        {
            get { return _StoreCRCPerFile; }
            set
            {
                _StoreCRCPerFile = value;
            }

        }
        #endregion CRC PRESO SALVANDO SU FILE

        #region COMANDI SU BOTTONI 

        // Nuova Configurazione
        public ICommand NuovaConf
        {
            // The command setters are private and raise no notification, so a binding that has
            // already read a command will not see it replaced later.
            get { return _NuovaConf; }
            private set
            {
                _NuovaConf = value;
            }
        }

        // Save
        public ICommand Save
        {
            get { return _Save; }
            private set
            {
                _Save = value;
            }
        }

        // Load
        public ICommand Load
        {
            get { return _Load; }
            private set
            {
                _Load = value;
            }
        }

        // Report
        public ICommand Report
        {
            get { return _Report; }
            private set
            {
                _Report = value;
            }
        }

        // Validate
        public ICommand Validate
        {
            get { return _Validate; }
            private set
            {
                _Validate = value;
            }
        }

        // Connection
        public ICommand Connection
        {
            get { return _Connection; }
            private set
            {
                _Connection = value;
            }
        }

		// EndConnection
        public ICommand EndConnection
        {
            get { return _EndConnection; }
            private set
            {
                _EndConnection = value;
            }
        }

        // Invio Configurazione
        public ICommand InvioConfigurazione
        {
            get { return _InvioConfigurazione; }
            private set
            {
                _InvioConfigurazione = value;
            }
        }

        // Monitor
        public ICommand Monitor
        {
            get { return _Monitor; }
            private set
            {
                _Monitor = value;
            }
        }

        // LetturaConfigurazionen
        public ICommand LetturaConfigurazione
        {
            get { return _LetturaConfigurazione; }
            private set
            {
                _LetturaConfigurazione = value;
            }
        }

        // Storico eventi
        public ICommand Story
        {
            get { return _Story; }
            private set
            {
                _Story = value;
            }
        }

        /// <summary>
        /// Command properties for showing and clearing the error history, with the same private,
        /// non-notifying setters.
        /// </summary>
        public ICommand VisualizzaStoriaErrori
        {
            get { return _VisualizzaStoriaErrori; }
            private set
            {
                _VisualizzaStoriaErrori = value;
            }
        }


        public ICommand CancellaStoriaErrori
        {
            get { return _CancellaStoriaErrori; }
            private set
            {
                _CancellaStoriaErrori = value;
            }
        }

        // Cambio Password
        public ICommand ChangePSW
        {
            get { return _ChangePSW; }
            private set
            {
                _ChangePSW = value;
            }
        }

        // Sblocco Password
        public ICommand SbloccoPSW
        {
            get { return _SbloccoPSW; }
            private set
            {
                _SbloccoPSW = value;
            }
        }

        // EEROM Restore
        public ICommand EEromRestore
        {
            get { return _EEromRestore; }
            private set
            {
                _EEromRestore = value;
            }
        }

        // Configurazione utente Restore
        public ICommand ConfUtenteRestore
        {
            get { return _ConfUtenteRestore; }
            private set
            {
                _ConfUtenteRestore = value;
            }
        }

        // Configurazione Utente
        public ICommand ConfigurationUser
        {
            get { return _ConfigurationUser; }
            private set
            {
                _ConfigurationUser = value;
            }
        }
        #endregion COMANDI SU BOTTONI

        /*******************************************************************************************************
         * Method:		    	RipristinoPropertyDefault
         * Description:			Metodo che mette di default tutte le properties della scheda di configurazione 
         * Arguments:		    nessuno
         * Return Value:		void
        ********************************************************************************************************/
        private void RipristinoPropertyDefault()
        {
            // Defaults are assigned through the public setters, so each one runs its own
            // validation and side effects in this order.
            TimeOut = 3;
            SelectedTipoEnable = 0; // N.O.
            SelectedTempoSensori = 2;
            SelectedTempoFineMuting = 3;
            SelectedBlindTime = 1;
            SelectedDirezione = 2;
            // This only changes anything if the current value is not 1; if accepted it also hides
            // the blind-time controls, but when it is already 1 VisualizzaBlindTime is left as it
            // was.
            SelectedChiusuraMuting = 1; // "Apertura con schiarimento";
            // If the switch was on, its setter also writes SelectedTipoEnable = 0 and hides the
            // type selector; if it was already off nothing happens, which is why the type was set
            // explicitly on the line above.
            IsWithEnabled = false; // Disabilita il controllo sensori Enable
            AbilitaTempoMinimo = false; // Disabilita la verifica del tempo minimo di occupazione 
            // The override side effects run only if it was off, so the following explicit writes
            // set the time, pulsed muting and ConSensoriOccupati either way; ConSensoriOccupati
            // ends true even when the override setter chose false for muting type 1.
            OverrideAbilitato = true;
            SelectedTempoOverride = 2; // 4 secondi su Override
            SelectedPulsedMuting = 0; // Muting Pulsato non abilitato
            ConSensoriOccupati = true; // valido quado OVERRIDE == TRUE
            IsMutingAuto = false;
            // Same pattern: the switch setter writes the timeout only on a change, and the next
            // line sets it to 0 in every case.
            IsK1K2Enabled = false;
            SelectedK1K2TimeOut = 0;
            IsGapSensEnabled = false;
            SelectedTempoGapSensori = 0;
            // Because this setter has no equality guard, assigning 0 always rebuilds the
            // second-sensor labels, colours and, for muting type 1, the image.
            SelectedPosizioneSensore2 = 0;
            VisibilitaPosizioneSensore2 = System.Windows.Visibility.Visible;
            // If partial muting was on, this also zeroes the ray count and resets the two mode
            // flags; the next three lines make the same values hold when it was already off.
            IsPartialMutingEnabled = false;
            PartialMutingRaysNum = 0;
            IsParzialeConEnable = false;  // false: Parziale a sensori liberi; true : sensori occupati
            IsParzialeConDisable = true;
            // Sets only the stored flag; the getter still returns false while
            // AbilitaPropertyMuting is false.
            AbilitaCheckMutingParziale = true;
            VerificaDistaccoLampadaEsterna = false;
            VisualizzaLampadaMuting = true;
            MisureRealTimeVisibili = System.Windows.Visibility.Hidden;
        }

        #region MIO
        /// <summary>
        /// The getter computes 20 / 10 = 2 and returns "2" followed by a fixed suffix; the setter
        /// ignores the assigned value.
        /// </summary>
        public string Mio
        {
            get
            {
                int first    = 10;
                int resultat = 20 / first;

                return resultat.ToString() + "pippo";
            }
            set
            { }
        }

        /// <summary>
        /// Writes sample text files at fixed paths, then reads another file and rewrites its lines
        /// as quoted comma-separated records with a header row.
        /// </summary>
        private void Scrivi_Comma()
        {
            // WriteAllLines and WriteAllText create or overwrite their target files with the three
            // lines and the text respectively.
            string[] lines = { "First line", "Second line", "Third line" };
            System.IO.File.WriteAllLines(@"C:\Janus\WriteLines.txt", lines);
            string text = "A class is the most powerful data type in C#. Like a structure, " +
               "a class defines the data and behavior of the data type. ";
            System.IO.File.WriteAllText(@"C:\Janus\WriteText.txt", text);

            // Scrive solo le righe che non contengono "Second"
            using (System.IO.StreamWriter outputFile2 = new System.IO.StreamWriter(@"C:\Janus\WriteLines2.txt"))
            {
                // Only lines without "Second" are written, so this file receives the first and
                // third lines.
                foreach (string line in lines)
                {
                    if (!line.Contains("Second"))
                    {
                        outputFile2.WriteLine(line);
                    }
                }
            }

           // Read the file into an array of lines not equal to string.Empty 
           // or that do not start with a space. 
            IEnumerable<string> query =
                from line in System.IO.File.ReadLines(@"C:\Janus\WriteLines3.txt")
                where line != string.Empty && !line.StartsWith(" ")
                select line;

            // Build the string that is used to populate the StringBuilder. 
            System.Text.StringBuilder line2 = new System.Text.StringBuilder();

            //The value to use for the first field of each line.  This value is retrieved  
            //from the first line in the file that occurs after a line that starts with a "*". 
            string today = DateTime.Today.ToString();

            // quote1 is a one-character string built from code point 34 and is written before and
            // after every field of each record.
            string quote1 = char.ConvertFromUtf32(34);

            // The output file is created or overwritten, and the using block closes it even if a
            // line fails to parse.
            using (System.IO.StreamWriter outputFile4 = new System.IO.StreamWriter(@"C:\Janus\test.txt"))
            {
                // Starting with the logic of the example, add a  
                // line of headings to the file. 
                outputFile4.WriteLine("Date,Time,Day,Asset code,Location,Details");

                // Each line either updates today (lines starting with "*") or becomes one output
                // record using the current today value; records before the first "*" line use
                // today's date from DateTime.Today.
                foreach (string strLine in query)
                {
                    
                    // Split() with no arguments splits on whitespace and keeps empty entries, so
                    // the seventh token, index 6, is taken as the date; such a line must have at
                    // least seven tokens.
                    if (strLine.StartsWith(@"*"))
                    {
                        // Pull out the date. 
                        today = strLine.Split().ElementAt(6);
                    }
                    else
                    {
                        // The split stops at five parts, so the fifth part holds the rest of the
                        // line including its spaces; for example "A B C D rest of text" gives A,
                        // B, C, D and "rest of text", written as today, B, A, C, D, "rest of
                        // text", so the first two fields swap places and each data line needs at
                        // least five tokens.
                        string[] tempArray = strLine.Split(new char[] { ' ', '\t' }, 5, StringSplitOptions.RemoveEmptyEntries);
                        // Concatenate those elements into a line and write them to the file. 
                        line2.Clear().Append(quote1).Append(today).Append(quote1).Append(',').Append(quote1).Append(tempArray[1]).Append(quote1).Append(',').Append(quote1).Append(tempArray[0]).Append(quote1).Append(',').Append(quote1).Append(tempArray[2]).Append(quote1).Append(',').Append(quote1).Append(tempArray[3]).Append(quote1).Append(',').Append(quote1).Append(tempArray[4]).Append(quote1);

                        // line2 is cleared before every record, so each WriteLine holds exactly
                        // one record matching the six-column header.
                        outputFile4.WriteLine(line2.ToString());
                    }
                }
            }//fine funzione che scrive il primo file
        }    
        #endregion MIO
    }
}
