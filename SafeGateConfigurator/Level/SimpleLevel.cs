/*
 * Holds one drawable level line for the view: two end points exposed as X1, Y1, X2 and Y2, plus
 * its brush, dash pattern, tooltip number and selection flag. Every setter stores the value and
 * raises a change notification under the property's name, so bound views redraw without further
 * calls.
 */
using SafeGateConfigurator.ViewModel;
using System.Windows;
using System.Windows.Media;

namespace SafeGateConfigurator.Level
{
    internal class SimpleLevel : ViewModelBase
    {
        /// <summary>
        /// Points are structs held in fields, so the coordinate setters can change one component in
        /// place without rebuilding the point.
        /// </summary>
        private Point _p1;
        private Point _p2;
        private SolidColorBrush _Color = Brushes.Red;
        private bool _isSelected;
        private string _DashArray = "";
        private string _LineToolTipNumber = "";

        /// <summary>
        /// Starts at 100; only code inside this class can change it, through the private setter.
        /// </summary>
        private int _AltezzaTappoInferiore = 100;

        public double X1
        {
            get
            {
                return this._p1.X;
            }
            set
            {
                this._p1.X = value;
                this.OnPropertyChanged("X1");
            }
        }

        public double Y1
        {
            get
            {
                return this._p1.Y;
            }
            set
            {
                this._p1.Y = value;
                this.OnPropertyChanged("Y1");
            }
        }

        public double X2
        {
            get
            {
                return this._p2.X;
            }
            set
            {
                this._p2.X = value;
                this.OnPropertyChanged("X2");
            }
        }

        public double Y2
        {
            get
            {
                return this._p2.Y;
            }
            set
            {
                this._p2.Y = value;
                this.OnPropertyChanged("Y2");
            }
        }

        public SolidColorBrush Color
        {
            get
            {
                return this._Color;
            }
            set
            {
                this._Color = value;
                this.OnPropertyChanged("Color");
            }
        }


        public string DashArray
        {
            get
            {
                return this._DashArray;
            }
            set
            {
                this._DashArray = value;
                this.OnPropertyChanged("DashArray");
            }
        }

        public string LineToolTipNumber
        {
            get
            {
                return this._LineToolTipNumber;
            }
            set
            {
                this._LineToolTipNumber = value;
                this.OnPropertyChanged("LineToolTipNumber");
            }
        }

        public bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                this._isSelected = value;

                // Also reports Color as changed, so anything bound to the brush reads it again
                // when the selection flag flips.
                this.OnPropertyChanged("Color");
                this.OnPropertyChanged("IsSelected");
            }
        }

        public int AltezzaTappoInferiore
        {
            get
            {
                return _AltezzaTappoInferiore;
            }

            private set
            {
                _AltezzaTappoInferiore = value;
                OnPropertyChanged("AltezzaTappoInferiore");
            }
        }

        /// <summary>
        /// Assigns the fields directly, so no change notifications fire during construction; the
        /// line number becomes the tooltip text, for example 3 becomes "3", and the brush starts
        /// red.
        /// </summary>
        public SimpleLevel(Point p1, Point p2, int LineNumber)
        {
            _p1 = p1;
            _p2 = p2;
            this._LineToolTipNumber = LineNumber.ToString();
        }
    }
}
