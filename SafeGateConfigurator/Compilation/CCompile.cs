/*
 * Turns the settings held by a MainViewModel into the device configuration record and then into
 * the byte array that carries it. compile reads each selection in turn and maps selector indexes
 * to enum values and switches to 0/1 bytes in the shared safegate_data record. It collects a
 * message for every value it cannot map. It then stamps the record with the current date, fills
 * both password fields and reads the written bytes back, calling ValidationTUV.RaiseMemoryError on
 * any difference, before CArrayOrderer turns the record into bytes. The two StrToByteArray helpers
 * supply the ASCII bytes for the date and the fixed-length passwords.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SafeGateConfigurator.ViewModel;
using static UsbCom.Common.common;
using static SafeGateConfigurator.UsbCom.Common.constant_pc;
using SafeGateConfigurator.Validation;
using System.Text;
using SafeGateConfigurator.BaseEditors;

namespace SafeGateConfigurator.Compilation
{
    /// <summary>
    /// Each compile call writes into the same safegate_data, so any field it does not write keeps
    /// its value from earlier calls.
    /// </summary>
    public class CCompile
    {
        /// <summary>
        /// Source of every setting read by compile; set only by the constructor.
        /// </summary>
        private MainViewModel m_CC;
        /// <summary>
        /// Public so callers can inspect the record after compile has filled it.
        /// </summary>
        public Utente safegate_data = new Utente();
        /// <summary>
        /// Receives RaiseMemoryError whenever a byte read back after writing differs from the value
        /// meant to be there.
        /// </summary>
        protected ValidationTUV mvTUV = new ValidationTUV();

        public CCompile(MainViewModel iCC)
        {
            m_CC = iCC;
        }

        /// <summary>
        /// Returns false if any selection could not be mapped or the partial muting ray count
        /// breaks its rule, and iErrors then holds one message per problem. It never stops at the
        /// first problem, so every check runs and all messages are gathered in one pass. The muting
        /// type checks add messages without clearing result, so true can come back with a non-empty
        /// list. vettore is reassigned at the end whatever result is.
        /// </summary>
        public bool compile(ref byte[] vettore, ref List<string> iErrors)
        {
            bool result = true;

            // COMPILAZIONE CONFIGURAZIONE MUTING
            safegate_data.conf_utente.programmazione_muting.configurazione_muting.timeout = Convert.ToByte(m_CC.TimeOut);

            // Each index switch maps a list index to an enum value in order, e.g. index 2 gives
            // BT_750MSEC; any other index, such as -1, fails the compile with a "missing" message.
            switch (m_CC.SelectedBlindTime)
            {
                case 0:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.blind_time = BLIND_TIME.BT_250MSEC;
                    break;
                case 1:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.blind_time = BLIND_TIME.BT_500MSEC;
                    break;
                case 2:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.blind_time = BLIND_TIME.BT_750MSEC;
                    break;
                case 3:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.blind_time = BLIND_TIME.BT_1SEC;
                    break;
                default:
                    result = false;
                    iErrors.Add(My.Resources.Labels.blindtime + ": " + My.Resources.Labels.mancante);
                    break;
            }

            // Indexes 0 to 3 give TS_2SEC to TS_5SEC in one-second steps.
            switch (m_CC.SelectedTempoSensori)
            {
                case 0:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_sensori = TEMPO_SENSORI.TS_2SEC;
                    break;
                case 1:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_sensori = TEMPO_SENSORI.TS_3SEC;
                    break;
                case 2:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_sensori = TEMPO_SENSORI.TS_4SEC;
                    break;
                case 3:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_sensori = TEMPO_SENSORI.TS_5SEC;
                    break;
                default:
                    result = false;
                    iErrors.Add(My.Resources.Labels.temposensori + ": " + My.Resources.Labels.mancante);
                    break;
            }

            // Booleans from the view model are stored as single 0/1 bytes, a pattern repeated for
            // the other switches below.
            if (m_CC.AbilitaTempoMinimo == false)
            {
                safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_minimo_sensori = 0; //disable;
            }
            else
            {
                safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_minimo_sensori = 1; //enable;
            }

            // Only index 0 gives 2; any other index, even an out-of-range one, gives 3, so this
            // setting can never fail the compile.
            if (m_CC.SelectedPosizioneSensore2 == 0) //Primo raggio
            {
                safegate_data.conf_utente.programmazione_muting.configurazione_muting.posizione_sensore2 = 2; //gpos_central_sensor_start_on_first_ray_of_barrier;
            }
            else //Ultimo Raggio
            {
                safegate_data.conf_utente.programmazione_muting.configurazione_muting.posizione_sensore2 = 3; //gpos_central_sensor_start_on_ending_ray_of_barrier;
            }

            // Eight half-second steps: index 0 gives TFM_2_5SEC and index 7 gives TFM_6_0SEC.
            switch (m_CC.SelectedTempoFineMuting)
            {
                case 0:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_2_5SEC;
                    break;
                case 1:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_3_0SEC;
                    break;
                case 2:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_3_5SEC;
                    break;
                case 3:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_4_0SEC;
                    break;
                case 4:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_4_5SEC;
                    break;
                case 5:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_5_0SEC;
                    break;
                case 6:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_5_5SEC;
                    break;
                case 7:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.tempo_fine_muting = TEMPO_FINE_MUTING.TFM_6_0SEC;
                    break;
                default:
                    result = false;
                    iErrors.Add(My.Resources.Labels.tempofinemut + ": " + My.Resources.Labels.mancante);
                    break;
            }

            // Index 0 selects closing on the barrier and any other value closing on the sensor,
            // with no error case.
            if (m_CC.SelectedChiusuraMuting == 0)
            {
                safegate_data.conf_utente.programmazione_muting.configurazione_muting.chiusura_muting = CHIUSURA_MUTING.CHIUSURA_BARRIERA;
            }
            else
            {
                safegate_data.conf_utente.programmazione_muting.configurazione_muting.chiusura_muting = CHIUSURA_MUTING.CHIUSURA_SENSORE;
            }

            // Only three directions exist, so index 3 or above fails the compile.
            switch (m_CC.SelectedDirezione)
            {
                case 0:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.direzione = DIREZIONE.UP;
                    break;
                case 1:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.direzione = DIREZIONE.DOWN;
                    break;
                case 2:
                    safegate_data.conf_utente.programmazione_muting.configurazione_muting.direzione = DIREZIONE.BIDIR;
                    break;
                default:
                    result = false;
                    iErrors.Add(My.Resources.Labels.direzione + ": " + My.Resources.Labels.mancante);
                    break;
            }

            // Index 0 is not a valid muting type and falls to the error branch. Indexes 1 and 2
            // use two sensors, 3 and 4 use four; indexes 1 and 4 set modoLT_modoContSeq to 1, and
            // 2 and 3 set it to 0.
            switch (m_CC.SelectedTipoMuting)
            {
                case 1:
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.numero_sensori_muting = 2;
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.modoLT_modoContSeq = 1;
                    // With override on, type 1 is reported when ConSensoriOccupati is true, while
                    // types 2 to 4 are reported when it is false; these messages leave result
                    // unchanged. The type name comes from MainViewModel.Instance at the same
                    // index, not from m_CC.
                    if (m_CC.ConSensoriOccupati == true && m_CC.OverrideAbilitato == true)
                    {
                        iErrors.Add(MainViewModel.Instance.TipoMuting.ElementAt(1).TypeMuting + ": " + 
                            My.Resources.Labels.SensoriOccupati + " " + "True");
                    }
                    // Reads the timeout byte written at the top of compile, so that assignment
                    // must come first. A value of 255 with the enable input off adds a message for
                    // types 1 and 2 only.
                    if (safegate_data.conf_utente.programmazione_muting.configurazione_muting.timeout == 255 && 
                        m_CC.IsWithEnabled == false)
                    {
                        iErrors.Add(MainViewModel.Instance.TipoMuting.ElementAt(1).TypeMuting + ": " + 
                            My.Resources.Labels.tipoenable + " " + My.Resources.Labels.noactive + ", " +
                            My.Resources.Labels.TimeOut + " " + Char.ConvertFromUtf32(0x221e));
                    }
                    break;
                case 2:
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.numero_sensori_muting = 2;
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.modoLT_modoContSeq = 0;
                    if (m_CC.ConSensoriOccupati == false && m_CC.OverrideAbilitato == true)
                    {
                        iErrors.Add(MainViewModel.Instance.TipoMuting.ElementAt(2).TypeMuting + ": " +
                            My.Resources.Labels.SensoriOccupati + " " + "False");
                    }
                    if (safegate_data.conf_utente.programmazione_muting.configurazione_muting.timeout == 255 && 
                        m_CC.IsWithEnabled == false)
                    {
                        iErrors.Add(MainViewModel.Instance.TipoMuting.ElementAt(2).TypeMuting + ": " +
                            My.Resources.Labels.tipoenable + " " + My.Resources.Labels.noactive + ", " +
                            My.Resources.Labels.TimeOut + " " + Char.ConvertFromUtf32(0x221e));
                    }
                    break;
                case 3:
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.numero_sensori_muting = 4;
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.modoLT_modoContSeq = 0;
                    if (m_CC.ConSensoriOccupati == false && m_CC.OverrideAbilitato == true)
                    {
                        iErrors.Add(MainViewModel.Instance.TipoMuting.ElementAt(3).TypeMuting + ": " +
                            My.Resources.Labels.SensoriOccupati + " " + "False");
                    }
                    break;
                case 4:
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.numero_sensori_muting = 4;
                    safegate_data.conf_utente.programmazione_muting.tipo_muting.modoLT_modoContSeq = 1;
                    if (m_CC.ConSensoriOccupati == false && m_CC.OverrideAbilitato == true)
                    {
                        iErrors.Add(MainViewModel.Instance.TipoMuting.ElementAt(4).TypeMuting + ": " +
                            My.Resources.Labels.SensoriOccupati + " " + "False");
                    }
                    break;
                default:
                    result = false;
                    iErrors.Add(My.Resources.Labels.tipomuting + ": " + My.Resources.Labels.mancante);
                    break;
            }

            //COMPILAZIONE CONFIGURAZIONE OVERRIDE
            if (m_CC.OverrideAbilitato == false)
            {
                safegate_data.conf_utente.configurazione_override.override_abilitato = 0; //disable;
            }
            else
            {
                safegate_data.conf_utente.configurazione_override.override_abilitato = 1; //enable;
            }

            if (m_CC.ConSensoriOccupati == false)
            {
                safegate_data.conf_utente.configurazione_override.con_sensori_occupati = 0; //disable;
            }
            else
            {
                safegate_data.conf_utente.configurazione_override.con_sensori_occupati = 1; //enable;
            }

            // Index 0 is maintained, 1 is pulsed, and anything else fails the compile.
            if (m_CC.SelectedPulsedMuting == 0)
            {
                safegate_data.conf_utente.configurazione_override.override_type = OVERRIDE_TYPE.OVERRIDE_MAINTAINED;
            }
            else if (m_CC.SelectedPulsedMuting == 1)
            {
                safegate_data.conf_utente.configurazione_override.override_type = OVERRIDE_TYPE.OVERRIDE_PULSED;
            }
            else
            {
                result = false;
                iErrors.Add(My.Resources.Labels.OverrideModo + ": " + My.Resources.Labels.mancante);
            }

            // Six five-minute steps, from index 0 giving DURATA_5MIN to index 5 giving
            // DURATA_30MIN.
            switch (m_CC.SelectedTempoOverride)
            {
                case 0:
                    safegate_data.conf_utente.configurazione_override.override_timeout = DURATA_OVERRIDE.DURATA_5MIN;
                    break;
                case 1:
                    safegate_data.conf_utente.configurazione_override.override_timeout = DURATA_OVERRIDE.DURATA_10MIN;
                    break;
                case 2:
                    safegate_data.conf_utente.configurazione_override.override_timeout = DURATA_OVERRIDE.DURATA_15MIN;
                    break;
                case 3:
                    safegate_data.conf_utente.configurazione_override.override_timeout = DURATA_OVERRIDE.DURATA_20MIN;
                    break;
                case 4:
                    safegate_data.conf_utente.configurazione_override.override_timeout = DURATA_OVERRIDE.DURATA_25MIN;
                    break;
                case 5:
                    safegate_data.conf_utente.configurazione_override.override_timeout = DURATA_OVERRIDE.DURATA_30MIN;
                    break;
                default:
                    result = false;
                    iErrors.Add(My.Resources.Labels.TimeOut + ": " + My.Resources.Labels.mancante);
                    break;
            }

            //COMPILAZIONE CONFIGURAZIONE MUTING PARZIALE

            if (m_CC.IsPartialMutingEnabled == false)
            {
                // With partial muting off, none of the ray count rules below run.
                safegate_data.conf_utente.programmazione_muting_parziale.abilitazione_muting_parziale = 0; //disable
            }
            else
            {
                // Any exception inside, e.g. from parsing NumeroRaggi, is caught and turned into
                // one generic message with result false; fields already written stay as they are.
                try
                {
                    int NumeroRaggi;

                    // "--" falls back to MAX_NUMBER_RAYS; otherwise the limit is the count minus
                    // one, e.g. "8" gives 7.
                    if (m_CC.NumeroRaggi != "--")
                    {
                        NumeroRaggi = Convert.ToInt32(m_CC.NumeroRaggi) - 1;
                    }
                    else
                        NumeroRaggi = MAX_NUMBER_RAYS;
                    
                    safegate_data.conf_utente.programmazione_muting_parziale.abilitazione_muting_parziale = 1; //enable

                    // Non-TRX models accept any count from 1 up to the limit: with "8" rays, 7
                    // passes and 8 fails with "> 7".
                    if (m_CC.BarrieraTRX == false)
                    {
                        // se il modello di barriera è NON TRX e non abbiamo configurato assolutamente muting parziale
                        // allora emettiamo un errore
                        if (m_CC.PartialMutingRaysNum == 0)
                        {
                            result = false;
                            iErrors.Add(My.Resources.Labels.PartialMutingEnable + ": " + My.Resources.Labels.NumeroRaggi + " " + "0!");
                        }
                        else if (m_CC.PartialMutingRaysNum > NumeroRaggi)
                        {
                            result = false;
                            iErrors.Add(My.Resources.Labels.PartialMutingEnable + ": " + My.Resources.Labels.NumeroRaggi + " " + "> " + NumeroRaggi.ToString());
                        }
                    }
                    else
                    {
                        // Zero rays is rejected for both model kinds before any model rule is
                        // checked.
                        if (m_CC.PartialMutingRaysNum == 0)
                        {
                            result = false;
                            iErrors.Add(My.Resources.Labels.PartialMutingEnable + ": " + My.Resources.Labels.NumeroRaggi + " " + "0!");
                        }
                        else
                        {
                            // TRX models parse the ray count again without subtracting one, so
                            // "--" is not accepted here and the conversion throws into the catch
                            // below.
                            NumeroRaggi = Convert.ToInt32(m_CC.NumeroRaggi);

                            // Allowed partial counts by TRX ray count: 2 rays allow none, 3 rays
                            // allow only 1 (0 was rejected above), 4 rays need exactly 2, and any
                            // other count allows none.
                            if (NumeroRaggi == 2) // array geometries number = 2
                            {
                                result = false;
                                iErrors.Add(m_CC.ModelloBarriera + ": " + My.Resources.Labels.NoPartialMuting);
                            }
                            else if (NumeroRaggi == 3) // array geometries number = 3
                            {
                                if (m_CC.PartialMutingRaysNum > 1)
                                {
                                    result = false;
                                    iErrors.Add(m_CC.ModelloBarriera + " -> " + My.Resources.Labels.PartialMutingEnable + ": " + My.Resources.Labels.NumeroRaggi + " " + "> 1");
                                }
                            }
                            else if (NumeroRaggi == 4) // array geometries number = 4
                            {
                                if (m_CC.PartialMutingRaysNum != 2)
                                {
                                    result = false;
                                    iErrors.Add(m_CC.ModelloBarriera + " -> " + My.Resources.Labels.PartialMutingEnable + ": " + My.Resources.Labels.NumeroRaggi + " " + "!= 2");
                                }
                            }
                            else
                            {
                                result = false;
                                iErrors.Add(My.Resources.Labels.NoPartialMuting);
                            }
                        }

                    }

                }
                catch
                {
                    result = false;
                    iErrors.Add("Errore sconosciuto");
                }

            }

            // Written whether or not partial muting is enabled, so the count is stored even when
            // abilitazione_muting_parziale is 0. It is outside the try block, so a count that does
            // not fit in a byte throws from here.
            safegate_data.conf_utente.programmazione_muting_parziale.numero_raggi_muting_parziale = Convert.ToByte(m_CC.PartialMutingRaysNum);

            // Stored from IsParzialeConDisable on its own, whether or not partial muting itself is
            // enabled.
            if (m_CC.IsParzialeConDisable == false)
            {
                safegate_data.conf_utente.programmazione_muting_parziale.controllo_muting_parziale = 0; //disable
            }
            else
            {
                safegate_data.conf_utente.programmazione_muting_parziale.controllo_muting_parziale = 1; //enable
            }

            // Without the enable input the mode is NOT_ACTIVE, whatever SelectedTipoEnable holds.
            if (m_CC.IsWithEnabled == true)
            {
                // Only index 1 selects enable only. Any other index gives enable and disable.
                if (m_CC.SelectedTipoEnable == 1)
                {
                    safegate_data.conf_utente.programmazione_muting.muting_enable = MUTING_ENABLE.ENABLE_ONLY;
                }
                else
                {
                    safegate_data.conf_utente.programmazione_muting.muting_enable = MUTING_ENABLE.ENABLE_DISABLE;
                }
            }
            else
            {
                safegate_data.conf_utente.programmazione_muting.muting_enable = MUTING_ENABLE.NOT_ACTIVE;
            }

            // The gap switch and the gap time below are stored separately, so a gap time is
            // written even when gap checking is off.
            if (m_CC.IsGapSensEnabled == false)
            {
                safegate_data.conf_utente.programmazione_muting.gap_sensori = 0; //disable
            }
            else
            {
                safegate_data.conf_utente.programmazione_muting.gap_sensori = 1; //enable
            }

            // Only index 0 selects 500 ms. Any other index gives 1000 ms.
            if (m_CC.SelectedTempoGapSensori == 0)
            {
                safegate_data.conf_utente.programmazione_muting.tempo_gap_sensori = TEMPO_GAP_SENSORI.BUCO_500;
            }
            else
            {
                safegate_data.conf_utente.programmazione_muting.tempo_gap_sensori = TEMPO_GAP_SENSORI.BUCO_1000;
            }

            // The stored flag is the inverse of IsMutingAuto: 1 means manual, 0 automatic.
            if (m_CC.IsMutingAuto == false)
            {
                safegate_data.conf_utente.Manuale_nAutomatico = 1; //Enable Manuale;
            }
            else
            {
                safegate_data.conf_utente.Manuale_nAutomatico = 0; //enable Automatico;
            }

            if (m_CC.IsK1K2Enabled == false)
            {
                safegate_data.conf_utente.feedback_k_enabled = 0; //disable;
            }

            else
            {
                safegate_data.conf_utente.feedback_k_enabled = 1; //enable;
            }

            // Index 0 means no reading time. It is an error only when K1/K2 feedback is on; with
            // feedback off it stores the zero value of K_READING_TIME. Indexes 1 to 13 step by 100
            // ms, e.g. index 4 gives T400_MS.
            switch (m_CC.SelectedK1K2TimeOut)
            {
                case 0:
                    if (m_CC.IsK1K2Enabled == true)
                    {
                        result = false;
                        iErrors.Add(My.Resources.Labels.TempoLetturaK + ": " + My.Resources.Labels.mancante);
                    }
                    else
                    {
                        safegate_data.conf_utente.k_reading_time = (K_READING_TIME)0;
                    }
                    break;
                case 1:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T100_MS;
                    break;
                case 2:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T200_MS;
                    break;
                case 3:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T300_MS;
                    break;
                case 4:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T400_MS;
                    break;
                case 5:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T500_MS;
                    break;
                case 6:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T600_MS;
                    break;
                case 7:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T700_MS;
                    break;
                case 8:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T800_MS;
                    break;
                case 9:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T900_MS;
                    break;
                case 10:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T1000_MS;
                    break;
                case 11:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T1100_MS;
                    break;
                case 12:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T1200_MS;
                    break;
                case 13:
                    safegate_data.conf_utente.k_reading_time = K_READING_TIME.T1300_MS;
                    break;
                default:
                    result = false;
                    iErrors.Add(My.Resources.Labels.TempoLetturaK + ": " + My.Resources.Labels.mancante);
                    break;
            }

            if (m_CC.VerificaDistaccoLampadaEsterna == false)
            {
                safegate_data.conf_utente.presenza_lampada_ext = 0; //disable
            }
            else
            {
                safegate_data.conf_utente.presenza_lampada_ext = 1; //enable
            }

            // A new identification object replaces the previous one on every call, so no date from
            // an earlier compile is kept.
            Identificazione_configurazione identificazione = new Identificazione_configurazione();
            safegate_data.conf_utente.identificazione_configurazione_attuale = identificazione;

            // Passed by ref on the field itself so the method fills the object just stored in
            // conf_utente.
            GetIdentificazioneConfigurazione(ref safegate_data.conf_utente.identificazione_configurazione_attuale);

            // Both passwords are zero-padded to LUNGHEZZA_PASSWORD bytes; the level-2 value is a
            // fixed string written in this method.
            safegate_data.password_livello1 = StrToByteArray("", LUNGHEZZA_PASSWORD);
            safegate_data.password_livello2 = StrToByteArray("PASSWORD", LUNGHEZZA_PASSWORD);
            byte[] password = Encoding.ASCII.GetBytes("PASSWORD");

            //----------VERIFICA PASSWORD BIT ALTI NOT VALIDI--------
            for (int i = 0; i < LUNGHEZZA_PASSWORD; i++)
            {
                // Reads every password byte back: level 1 must be zero and level 2 must equal the
                // ASCII of the fixed string. RaiseMemoryError is called once for each differing
                // byte, and compile carries on.
                if (safegate_data.password_livello1[i] != 0)
                {
                    mvTUV.RaiseMemoryError();
                }
            }
            for (int i = 0; i < LUNGHEZZA_PASSWORD; i++)
            {
                if (safegate_data.password_livello2[i] != password[i])
                {
                    mvTUV.RaiseMemoryError();
                }
            }
            //------------------------------------------------------

            vettore = CArrayOrderer.GetArrayOfBytes(ref safegate_data);

            // vettore has already been filled even when this is false, so callers must check the
            // result before using the bytes.
            return result;
        }

        /// <summary>
        /// Writes the local date as six ASCII characters, two digits each for day, month and year,
        /// into data_configurazione positions 0–5. It then encodes the same string again and
        /// compares byte by byte; the first difference calls RaiseMemoryError and ends the check.
        /// </summary>
        private void GetIdentificazioneConfigurazione(ref Identificazione_configurazione identificazione)
        {
            string sDate = DateTime.Now.ToString("ddMMyy");
            byte[] ascii = StrToByteArray(sDate);
            for (int i = 0; i < 6; i++)
            {
                identificazione.data_configurazione[i] = ascii[i];
            }

            byte[] vettore = StrToByteArray(sDate);
            for (int i = 0; i < 6; i++)
            {
                if (vettore[i] != identificazione.data_configurazione[i])
                {
                    mvTUV.RaiseMemoryError();
                    return;
                }
            }
        }

        /// <summary>
        /// Plain ASCII encoding of the whole string with no padding; used here for the
        /// six-character date.
        /// </summary>
        private byte[] StrToByteArray(string str)
        {
            return new System.Text.ASCIIEncoding().GetBytes(str);
        }

        /// <summary>
        /// Returns exactly iSize bytes: the ASCII of str followed by zeros, e.g. "ab" with size 4
        /// gives 0x61, 0x62, 0, 0. A string longer than iSize makes the copy loop go past the
        /// buffer and throw IndexOutOfRangeException.
        /// </summary>
        private static byte[] StrToByteArray(string str, int iSize)
        {
            byte[] vettore = new byte[iSize];
            byte[] ascii;

            for (int i = 0; i < iSize; i++)
            {
                vettore[i] = 0;
            }

            ascii = new System.Text.ASCIIEncoding().GetBytes(str);
            for (int i = 0; i < ascii.Length; i++)
            {
                vettore[i] = ascii[i];
            }

            return vettore;
        }
    }
}
