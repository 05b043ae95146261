using System.Windows.Controls;
using System.Windows;
using System.Xml.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Imaging;
using SafeGateConfigurator.AboutBox;


/// <summary>
/// Interfaccia che gestisce la serializzazione Xml delle proprietà pubbliche e eventualmente instanze di classe.
/// </summary>
public interface ICanBeSerialized
{
    /// <summary>
    /// Returns this object's public state as an XML element for saving.
    /// </summary>
    System.Xml.Linq.XElement GetXml();
}
