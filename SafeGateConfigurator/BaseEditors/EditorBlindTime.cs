/*
 * Defines twelve small holder classes, each pairing an integer with a text string given to its
 * constructor and exposing both through get-only properties. Nothing in them checks, converts or
 * links the two values, so whatever the caller passes, including a negative number or a null
 * string, comes back unchanged. The classes do not refer to one another, and no member writes the
 * fields outside the constructor, so an instance never changes after it is built.
 */
namespace SafeGateConfigurator.BaseEditors
{
    /// <summary>
    /// Pairs the number SecBlindT with the text BlindTime; the constructor stores the text first,
    /// but the two assignments are independent, so their order has no effect.
    /// </summary>
    public class EditorBlindTime
    {
        private int _SecBlindT;
        private string _BlindTime;

        public EditorBlindTime(int SecBlindT, string BlindTime)
        {
            _BlindTime = BlindTime;
            _SecBlindT = SecBlindT;
        }

        public int SecBlindT
        {
            get
            {
                return _SecBlindT;
            }
        }

        public string BlindTime
        {
            get
            {
                return _BlindTime;
            }
        }
    }

    /// <summary>
    /// Holds SecFinMut with its TempoFineMuting text; both come only from the constructor, so a
    /// different value needs a new instance rather than an assignment.
    /// </summary>
    public class EditorTempoFineMuting
    {
        private int _SecFinMut;
        private string _TempoFineMuting;

        public EditorTempoFineMuting(int SecFinMut, string TempoFineMuting)
        {
            _TempoFineMuting = TempoFineMuting;
            _SecFinMut = SecFinMut;
        }

        public int SecFinMut
        {
            get
            {
                return _SecFinMut;
            }
        }

        public string TempoFineMuting
        {
            get
            {
                return _TempoFineMuting;
            }
        }
    }

    /// <summary>
    /// Holds K1K2TimeOutIndex with its K1K2_TimeOut text; the string property keeps the underscore
    /// of its constructor parameter, so callers must use that exact spelling.
    /// </summary>
    public class EditorK1K2TimeOut
    {
        private int _K1K2TimeOutIndex;
        private string _K1K2_TimeOut;

        public EditorK1K2TimeOut(int K1K2TimeOutIndex, string K1K2_TimeOut)
        {
            _K1K2_TimeOut = K1K2_TimeOut;
            _K1K2TimeOutIndex = K1K2TimeOutIndex;
        }

        public int K1K2TimeOutIndex
        {
            get
            {
                return _K1K2TimeOutIndex;
            }
        }

        public string K1K2_TimeOut
        {
            get
            {
                return _K1K2_TimeOut;
            }
        }
    }

    /// <summary>
    /// Holds PosSensore2Index with its PosSensore2 text; the index is stored as given with no
    /// bounds check, so its meaning rests entirely on the caller.
    /// </summary>
    public class EditorPosizioneSensore2
    {
        private int _PosSensore2Index;
        private string _PosSensore2;

        public EditorPosizioneSensore2(int PosSensore2Index, string PosSensore2)
        {
            _PosSensore2 = PosSensore2;
            _PosSensore2Index = PosSensore2Index;
        }

        public int PosSensore2Index
        {
            get
            {
                return _PosSensore2Index;
            }
        }

        public string PosSensore2
        {
            get
            {
                return _PosSensore2;
            }
        }
    }

    /// <summary>
    /// Holds TempoGapSensoriIndex with its TempoGapSensori text; neither value is checked for null,
    /// for range or for agreement with the other.
    /// </summary>
    public class EditorTempoGapSensori
    {
        private int _TempoGapSensoriIndex;
        private string _TempoGapSensori;

        public EditorTempoGapSensori(int TempoGapSensoriIndex, string TempoGapSensori)
        {
            _TempoGapSensori = TempoGapSensori;
            _TempoGapSensoriIndex = TempoGapSensoriIndex;
        }

        public int TempoGapSensoriIndex
        {
            get
            {
                return _TempoGapSensoriIndex;
            }
        }

        public string TempoGapSensori
        {
            get
            {
                return _TempoGapSensori;
            }
        }
    }

    /// <summary>
    /// Holds SecSens with its TempoSensori text; the string is kept as passed, so an empty or null
    /// text is returned unchanged by the property.
    /// </summary>
    public class EditorTempoSensori
    {
        private int _SecSens;
        private string _TempoSensori;

        public EditorTempoSensori(int SecSens, string TempoSensori)
        {
            _TempoSensori = TempoSensori;
            _SecSens = SecSens;
        }

        public int SecSens
        {
            get
            {
                return _SecSens;
            }
        }

        public string TempoSensori
        {
            get
            {
                return _TempoSensori;
            }
        }
    }

    /// <summary>
    /// Holds NumChiusMut with its ChiusuraMuting text, read back through get-only properties named
    /// like the constructor parameters.
    /// </summary>
    public class EditorChiusuraMuting
    {
        private int _NumChiusMut;
        private string _ChiusuraMuting;

        public EditorChiusuraMuting(int NumChiusMut, string ChiusuraMuting)
        {
            _ChiusuraMuting = ChiusuraMuting;
            _NumChiusMut = NumChiusMut;
        }

        public int NumChiusMut
        {
            get
            {
                return _NumChiusMut;
            }
        }

        public string ChiusuraMuting
        {
            get
            {
                return _ChiusuraMuting;
            }
        }
    }

    /// <summary>
    /// Holds NumDir with its Direzione text; two instances with equal values are still distinct
    /// objects, since no equality members are defined here.
    /// </summary>
    public class EditorDirezione
    {
        private int _NumDir;
        private string _Direzione;

        public EditorDirezione(int NumDir, string Direzione)
        {
            _Direzione = Direzione;
            _NumDir = NumDir;
        }

        public int NumDir
        {
            get
            {
                return _NumDir;
            }
        }

        public string Direzione
        {
            get
            {
                return _Direzione;
            }
        }
    }

    /// <summary>
    /// Holds NumPulsedMut with its PulsedMuting text; the integer may be zero or negative, as
    /// nothing restricts it.
    /// </summary>
    public class EditorPulsedMuting
    {
        private int _NumPulsedMut;
        private string _PulsedMuting;

        public EditorPulsedMuting(int NumPulsedMut, string PulsedMuting)
        {
            _PulsedMuting = PulsedMuting;
            _NumPulsedMut = NumPulsedMut;
        }

        public int NumPulsedMut
        {
            get
            {
                return _NumPulsedMut;
            }
        }

        public string PulsedMuting
        {
            get
            {
                return _PulsedMuting;
            }
        }
    }

    /// <summary>
    /// Holds TimeOverrideIndex with its TimeOverride text; the property names differ from the class
    /// name, so they must be read as TimeOverrideIndex and TimeOverride.
    /// </summary>
    public class EditorTempoOverride
    {
        private int _TimeOverrideIndex;
        private string _TimeOverride;

        public EditorTempoOverride(int TimeOverrideIndex, string TimeOverride)
        {
            _TimeOverride = TimeOverride;
            _TimeOverrideIndex = TimeOverrideIndex;
        }

        public int TimeOverrideIndex
        {
            get
            {
                return _TimeOverrideIndex;
            }
        }

        public string TimeOverride
        {
            get
            {
                return _TimeOverride;
            }
        }
    }

    /// <summary>
    /// Holds MutingTypeIndex with its TypeMuting text; the constructor takes the index first and
    /// the text second, as every sibling class does.
    /// </summary>
    public class EditorTipoMuting
    {
        private int _MutingTypeIndex;
        private string _TypeMuting;

        public EditorTipoMuting(int MutingTypeIndex, string TypeMuting)
        {
            _TypeMuting = TypeMuting;
            _MutingTypeIndex = MutingTypeIndex;
        }

        public int MutingTypeIndex
        {
            get
            {
                return _MutingTypeIndex;
            }
        }

        public string TypeMuting
        {
            get
            {
                return _TypeMuting;
            }
        }
    }

    /// <summary>
    /// Holds EnableTypeIndex with its TypeEnable text; the index is kept in the field
    /// _enableTypeIndex, whose lower-case start differs from all the other fields.
    /// </summary>
    public class EditorTipoEnable
    {
        private int _enableTypeIndex;
        private string _TypeEnable;

        public EditorTipoEnable(int EnableTypeIndex, string TypeEnable)
        {
            _TypeEnable = TypeEnable;
            _enableTypeIndex = EnableTypeIndex;
        }

        public int EnableTypeIndex
        {
            get
            {
                return _enableTypeIndex;
            }
        }

        public string TypeEnable
        {
            get
            {
                return _TypeEnable;
            }
        }
    }
}
