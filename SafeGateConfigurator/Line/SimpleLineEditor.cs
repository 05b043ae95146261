/*
 * Builds and colours the beam lines of the monitor view: AddParallelLine lays out one SimpleLine
 * per beam and sizes the partial muting area on the main view model. ChangeColorLine then reads a
 * status frame bit by bit to paint each line red or green and to report the synchronisation state.
 * ChangeColorLine uses the beam count saved by AddParallelLine, so that call must come first. The
 * active-line methods track one selected line for moving.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using SafeGateConfigurator.ViewModel;

namespace SafeGateConfigurator.Line
{
    internal class SimpleLineEditor
    {
        private int RaggiMonitor;
        private ObservableCollection<SimpleLine> _data;
        private SimpleLine _activeSimpleLine;
        private double yy = 0.1D;
        private Random _rndGenerator = new Random();

        public ObservableCollection<SimpleLine> Data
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
                return this._activeSimpleLine != null;
            }
        }

        public SimpleLineEditor()
        {
            this._data = new ObservableCollection<SimpleLine>();
        }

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
                Point point1 = new Point(84, yy + halfPenWidth);
                Point point2 = new Point(264, yy + halfPenWidth);
                lineNumber = DatiRaggi[0] - i;

                SimpleLine simpleLine = new SimpleLine(point1, point2, lineNumber);
                this._data.Add(simpleLine);
                yy += pitch;
            }
            // yy ends one pitch past the last line, so the area covers the last
            // PartialMutingRaysNum lines with half a pitch either side; for 3 beams, pitch 10,
            // offset 20 and 2 rays, yy is 50, the height is 20 and the position is 50 - 20 - 5 =
            // 25.
            MainViewModel.Instance.AltezzaAreaMutingParziale = MainViewModel.Instance.PartialMutingRaysNum * pitch;
            MainViewModel.Instance.PosizioneAreaMutingParziale = (int)yy - MainViewModel.Instance.AltezzaAreaMutingParziale - pitch / 2;
        }

        public void ChangeColorLine(byte[] ArrayMonitor)
        {
            int line = this.RaggiMonitor - 1;
            // The frame's first byte minus 4 gives the count of state bytes, read from index 3 on;
            // bit value 1 of the first of them colours the last-created line, and each following
            // bit colours the line before it.
            int stateBytes = ArrayMonitor[0] - 4;
            // Line 0 starts blue and keeps that colour unless the last beam's bit is reached.
            this._data[0].Color = Brushes.Blue;
            for (int byteIndex = 0; byteIndex < stateBytes; ++byteIndex)
            {
                try
                {
                    int bit;
                    for (bit = 1; bit < 256; bit <<= 1)
                    {
                        if ((ArrayMonitor[byteIndex + 3] & bit) == 0)
                            this._data[line].Color = Brushes.Red;
                        else
                            this._data[line].Color = Brushes.LimeGreen;
                        --line;
                        // Stops after line 0, the last beam, is coloured; the last beam is the
                        // synchronisation beam, so the same bit is read below as its flag.
                        if (line == -1)
                            break;
                    }
                    if (line == -1)
                    {
                        if ((ArrayMonitor[byteIndex + 3] & bit) == 0)
                        {
                            Data[0].DashArray = "4 2";
                            this._data[0].Color = Brushes.Red;
                            MainViewModel.Instance.Sincro = My.Resources.Labels.SincroNO;
                            break;
                        }
                        Data[0].DashArray = "";
                        this._data[0].Color = Brushes.LimeGreen;
                        MainViewModel.Instance.Sincro = My.Resources.Labels.Sincro;
                        break;
                    }
                }
                catch
                {
                    // Any exception, such as an index past the end of the frame or of Data, ends
                    // the pass silently and keeps the colours already set.
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the chosen line and turns it purple; UnsetActiveLine does not restore its
        /// colour.
        /// </summary>
        public void SetActiveLine(SimpleLine activeSimpleLine)
        {
            // A null argument clears the field and then throws on the next line.
            this._activeSimpleLine = activeSimpleLine;
            this._activeSimpleLine.IsSelected = true;
            for (int index = 0; index <= this._data.Count - 1; ++index)
                if (this._data[index] == activeSimpleLine)
                    this._data[index].Color = Brushes.Purple;
        }

        public void UnsetActiveLine()
        {
            if (this._activeSimpleLine != null)
                this._activeSimpleLine.IsSelected = false;
            this._activeSimpleLine = null;
        }

        public void SetActiveLinePosition(double deltaX, double deltaY)
        {
            this._activeSimpleLine.X1 = this._activeSimpleLine.X1 - deltaX;
            this._activeSimpleLine.Y1 = this._activeSimpleLine.Y1 - deltaY;
            this._activeSimpleLine.X2 = this._activeSimpleLine.X2 - deltaX;
            this._activeSimpleLine.Y2 = this._activeSimpleLine.Y2 - deltaY;
        }
    }
}
