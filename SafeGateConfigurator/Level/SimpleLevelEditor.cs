/*
 * Builds and updates the level lines shown in a panel: AddParallelLine creates one horizontal
 * SimpleLevel per beam, and ChangeColorLevel then shortens each line to match its measured level
 * and publishes the line ends as a point string on the main view model. ChangeColorLevel relies on
 * AddParallelLine having created at least as many lines as the count it is given. SetActiveLine,
 * SetActiveLinePosition and UnsetActiveLine track one selected line for moving.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using SafeGateConfigurator.ViewModel;

namespace SafeGateConfigurator.Level
{
    internal class SimpleLevelEditor
    {
        private int RaggiMonitor;
        private ObservableCollection<SimpleLevel> _data;
        private SimpleLevel _activeSimpleLevel;
        private double yy = 0.1D;
        private Random _rndGenerator = new Random();

        public ObservableCollection<SimpleLevel> Data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return this._activeSimpleLevel != null;
            }
        }

        public SimpleLevelEditor()
        {
            this._data = new ObservableCollection<SimpleLevel>();
        }

        /// <summary>
        /// DatiRaggi holds the beam count, pitch and first offset at indexes 0, 1 and 2; for {3,
        /// 10, 20} with halfPenWidth 1, the lines sit at y 21, 31 and 41 and are numbered 3, 2 and
        /// 1 in creation order.
        /// </summary>
        public void AddParallelLine(int[] DatiRaggi, double halfPenWidth)
        {
            int pitch = DatiRaggi[1];
            this.RaggiMonitor = DatiRaggi[0];
            int firstOffset = DatiRaggi[2];

            _data.Clear();

            yy = firstOffset;
            int lineNumber = 0;
            for (int i = 0; i < DatiRaggi[0]; ++i)
            {
                Point point1 = new Point(5, yy + halfPenWidth);
                Point point2 = new Point(195, yy + halfPenWidth);
                lineNumber = DatiRaggi[0] - i;

                SimpleLevel simpleLevel = new SimpleLevel(point1, point2, lineNumber);
                this._data.Add(simpleLevel);
                yy += pitch;
            }
        }

        public void ChangeColorLevel(int NumeroRaggiMonitor, ushort[] ArrayLevel)
        {
            string Punti = "";

            for (int i = 0; i < NumeroRaggiMonitor; i++)
            {
                this._data[i].Color = Brushes.Red;
                this._data[i].DashArray = "";
                // Clamps the caller's array in place; with 190 as the full width, level 0 gives X2
                // 195, level 511 gives X2 5, and level 255 gives (256 * 190) / 511 = 95 by integer
                // division, so X2 is 100.
                if (ArrayLevel[i] > 511) ArrayLevel[i] = 511;
                int diff = ((511 - ArrayLevel[i]) * 190) / 511;
                // Level i drives the line counted from the end of the list, so ArrayLevel[0] moves
                // the last-created line.
                _data[NumeroRaggiMonitor - i - 1].X2 = (5 + diff);

                // Collects the line ends as "x,y " pairs, from the bottom line up, so the view can
                // draw a polyline through them; the numbers take a decimal point in any culture.
                Punti += _data[NumeroRaggiMonitor - i - 1].X2.ToString(CultureInfo.InvariantCulture) + "," + _data[NumeroRaggiMonitor - i - 1].Y2.ToString(CultureInfo.InvariantCulture) + " ";
            }
            MainViewModel.Instance.InterpolatoreLivelli = Punti;
        }

        public void SetActiveLine(SimpleLevel activeSimpleLevel)
        {
            this._activeSimpleLevel = activeSimpleLevel;
            this._activeSimpleLevel.IsSelected = true;
            for (int index = 0; index <= this._data.Count - 1; ++index)
                if (this._data[index] == activeSimpleLevel)
                    this._data[index].Color = Brushes.Purple;
        }

        public void UnsetActiveLine()
        {
            if (this._activeSimpleLevel != null)
                this._activeSimpleLevel.IsSelected = false;
            this._activeSimpleLevel = null;
        }

        public void SetActiveLinePosition(double deltaX, double deltaY)
        {
            this._activeSimpleLevel.X1 = this._activeSimpleLevel.X1 - deltaX;
            this._activeSimpleLevel.Y1 = this._activeSimpleLevel.Y1 - deltaY;
            this._activeSimpleLevel.X2 = this._activeSimpleLevel.X2 - deltaX;
            this._activeSimpleLevel.Y2 = this._activeSimpleLevel.Y2 - deltaY;
        }
    }
}
