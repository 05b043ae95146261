using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace SafeGateConfigurator.RecentFileListLib
{
    /// <summary>
    /// Recent files of a menu. Placed inside a MenuItem, it shows one item per remembered file each
    /// time that menu opens and raises MenuClick with the chosen path. Every instance reads and
    /// writes the same per-user list, newest first and without repeats.
    /// </summary>
    public class RecentFileList : Separator
    {
        public class MenuClickEventArgs : EventArgs
        {
            public MenuClickEventArgs(string filepath)
            {
                Filepath = filepath;
            }

            public string Filepath { get; private set; }
        }

        public const int MaxNumberOfFiles = 9;

        private static readonly string PercorsoLista = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name,
            "RecentFiles.txt");

        private readonly List<MenuItem> _voci = new List<MenuItem>();
        private MenuItem _menu;

        public event EventHandler<MenuClickEventArgs> MenuClick;

        public RecentFileList()
        {
            // The items of a submenu load when it first opens; from then on the parent's
            // SubmenuOpened refreshes the list.
            Loaded += (s, e) =>
            {
                if (_menu == null && Parent is MenuItem)
                {
                    _menu = (MenuItem)Parent;
                    _menu.SubmenuOpened += (s2, e2) => Riempi();
                }
                Riempi();
            };
        }

        /// <summary>
        /// Puts the file at the top of the list, dropping an older entry for the same path.
        /// </summary>
        public void InsertFile(string filepath)
        {
            string percorso = Path.GetFullPath(filepath);
            List<string> lista = LeggiLista();
            lista.RemoveAll(f => string.Equals(f, percorso, StringComparison.OrdinalIgnoreCase));
            lista.Insert(0, percorso);

            Directory.CreateDirectory(Path.GetDirectoryName(PercorsoLista));
            File.WriteAllLines(PercorsoLista, lista.Take(MaxNumberOfFiles));
        }

        private static List<string> LeggiLista()
        {
            if (!File.Exists(PercorsoLista))
                return new List<string>();
            return File.ReadAllLines(PercorsoLista).Where(f => f.Trim() != "").ToList();
        }

        private void Riempi()
        {
            if (_menu == null)
                return;

            foreach (MenuItem voce in _voci)
                _menu.Items.Remove(voce);
            _voci.Clear();

            int posizione = _menu.Items.IndexOf(this) + 1;
            foreach (string file in LeggiLista())
            {
                MenuItem voce = new MenuItem();
                // A single underscore would be taken as an access key.
                voce.Header = "_" + (_voci.Count + 1) + " " + file.Replace("_", "__");
                voce.Click += (s, e) =>
                {
                    if (MenuClick != null)
                        MenuClick(this, new MenuClickEventArgs(file));
                };
                _menu.Items.Insert(posizione + _voci.Count, voce);
                _voci.Add(voce);
            }
        }
    }
}
