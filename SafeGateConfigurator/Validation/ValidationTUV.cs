using System.Windows;
using System.IO;
using System.Windows.Controls;

using Configurator.Properties;
using System;

using SafeGateConfigurator.UsbCom.Common;

using Configurator;
using static SafeGateConfigurator.UsbCom.Common.common_local;

namespace SafeGateConfigurator.Validation
{
    ///<summary>
    /// Validazione TUV
    ///</summary>
    public class ValidationTUV
    {
        public ValidationTUV()
        {
        }

        public void RaiseMemoryError()
        {
            MessageBox.Show("Fatal Memory Error!!!", "", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Scrivo un valore su un file temporaneo, rileggo il valore scritto e restituisco lo stato e il valore letto
        ///</summary>
        public Validazione_TUV PutAndGetValueFromDisk(int value)
        {
            Validazione_TUV ret;

            ret.Stato = true;

            // The fixed file name means concurrent calls share the same temp file.
            string fileName = Path.GetTempPath() + "tmpValue.chk";

            // scrivo su file il valore fornito in input
            try
            {
                // An old file is removed first because FileMode.CreateNew throws if the file
                // already exists.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                FileStream writeStream = new FileStream(fileName, FileMode.CreateNew);
                BinaryWriter writer = new BinaryWriter(writeStream);

                // An int is written as 4 little-endian bytes, and ReadInt32 below reads the same 4
                // bytes back.
                writer.Write(value);

                writer.Close();
                writeStream.Close();
            }
            catch (Exception ExceptionError)
            {
                MessageBox.Show(ExceptionError.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                // On failure the result is Stato false with Valore 0, so callers must check Stato,
                // since 0 is also a valid value read back.
                ret.Stato = false;
                ret.Valore = 0;
                return ret;
            }

            // rileggo il valore dal file temporaneo e cancello il file.
            try
            {
                // The file is closed also when the read fails.
                using (FileStream readStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                using (BinaryReader reader = new BinaryReader(readStream))
                    ret.Valore = reader.ReadInt32(); //Leggi 4 Bytes
                // The file is deleted only after a successful read, so it stays on disk if the
                // read fails.
                File.Delete(fileName);
            }
            catch (Exception ExceptionError)
            {
                MessageBox.Show(ExceptionError.Message, "", MessageBoxButton.OK, MessageBoxImage.Hand);
                ret.Stato = false;
                ret.Valore = 0;
                return ret;
            }

            return ret;
        }

    }


} //NAMESPACE
