/*
 * Holds one line segment between two points plus its brush, dash pattern, tooltip text and
 * selection flag. Each setter raises a change notification through ViewModelBase so bound views
 * redraw. The constructor fills the fields directly, so nothing is notified at creation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SafeGateConfigurator.Line
{    
    internal class SimpleLine : SafeGateConfigurator.ViewModel.ViewModelBase
    {        
        Point _p1;
        Point _p2;
        /// <summary>
        /// Lines start gray until Color is assigned.
        /// </summary>
        private System.Windows.Media.SolidColorBrush _Color = System.Windows.Media.Brushes.Gray;
        private string _DashArray = "";
        private string _LineToolTipNumber = "";
        bool _isSelected;
        /// <summary>
        /// Starts at 100 and has only a private setter, so code outside this class can read it but
        /// not change it.
        /// </summary>
        int _AltezzaTappoInferiore = 100;

        public double X1
        {
            get { return _p1.X; }

            set
            {
                // Point is a struct held in a field, so assigning X updates the stored endpoint in
                // place; X1 and Y1 both read and write _p1.
                _p1.X = value;
                OnPropertyChanged("X1");
            }
        }
        public double Y1
        {
            get { return _p1.Y; }
            set
            {
                _p1.Y = value;
                OnPropertyChanged("Y1");
            }
        }
        public double X2
        {
            get { return _p2.X; }
            set
            {
                _p2.X = value;
                OnPropertyChanged("X2");
            }
        }

        public double Y2
        {
            get { return _p2.Y; }
            set
            {
                _p2.Y = value;
                OnPropertyChanged("Y2");
            }
        }

        public SolidColorBrush Color
        {
            get
            {                                            
                return _Color; 
            }            

            set
            {
                _Color = value;
                OnPropertyChanged("Color");
            }
        }

        public string DashArray
        {
            get
            {
                return _DashArray;
            }
            set
            {
                _DashArray = value;
                OnPropertyChanged("DashArray");
            }
        }

        public string LineToolTipNumber
        {
            get
            {
                return _LineToolTipNumber;
            }
            set
            {
                _LineToolTipNumber = value;
                OnPropertyChanged("LineToolTipNumber");
            }
        }

        public bool IsSelected
        {
            get
            {                
                return _isSelected;
            }

            set
            {
                _isSelected = value;
                // Setting the selection also raises a change for Color, so anything bound to Color
                // re-reads it whenever IsSelected changes.
                OnPropertyChanged("Color");
                OnPropertyChanged("IsSelected");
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
        /// The line number becomes the tooltip text, e.g. 3 gives "3"; the fields are set directly,
        /// so no PropertyChanged fires here.
        /// </summary>
        public SimpleLine(Point p1, Point p2, int LineNumber)
        {
            _p1 = p1;
            _p2 = p2;            
            _LineToolTipNumber = LineNumber.ToString();
        }

    }
}
