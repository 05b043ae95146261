using System;
using System.Linq;

using System.Runtime.InteropServices;

namespace SafeGateConfigurator.UsbCom.USB_Find
{
    /// <summary>
    /// P/Invoke bindings for the CP210x manufacturing DLL. Every function returns an Int16 status
    /// that matches the CP210x_ return codes.
    /// </summary>
    static public class CP210xInterop
    {
        //
        //
        // INTERFACE
        //
        #region Parameters
        //
        // GetProduct() parameters
        //
        public const Int32 CP210x_RETURN_SERIAL_NUMBER         = 0x00;
        public const Int32 CP210x_RETURN_DESCRIPTION           = 0x01;
        public const Int32 CP210x_RETURN_FULL_PATH             = 0x02;
        //
        // Return codes
        //
        public const Int32 CP210x_SUCCESS                      = 0x00;
        /// <summary>
        /// A missing device is reported as 0xFF, not as a low number, so test for it on its own.
        /// </summary>
        public const Int32 CP210x_DEVICE_NOT_FOUND             = 0xFF;
        public const Int32 CP210x_INVALID_HANDLE               = 0x01;
        public const Int32 CP210x_INVALID_PARAMETER            = 0x02;
        public const Int32 CP210x_DEVICE_IO_FAILED             = 0x03;
        //
        // Device string limits
        //
        public const Int16 CP210x_MAX_DEVICE_STRLEN            = 0x100;
        public const Int16 CP210x_MAX_PRODUCT_STRLEN           = 0x7E;
		public const Int16 CP210x_MAX_SERIAL_STRLEN            = 0x3F;
        /// <summary>
        /// Maximum power in 2 mA units: 250 means 500 mA.
        /// </summary>
        public const Int16 CP210x_MAX_MAXPOWER                 = 250;
        #endregion

        /// <summary>
        /// Value 1 is also CP210x_INVALID_HANDLE, so this is a status code and not the Win32
        /// INVALID_HANDLE_VALUE (-1).
        /// </summary>
        public const Int32 INVALID_HANDLE_VALUE                = 0x1;

        /// <summary>
        /// Counts the attached bridges. Device numbers run from 0 up to the count minus 1.
        /// </summary>
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_GetNumDevices(ref Int32 lpwdNumDevices);

        /// <summary>
        /// Pass the first element of a byte array with room for the requested string, for example
        /// CP210x_MAX_DEVICE_STRLEN bytes.
        /// </summary>
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_GetProductString(Int32 dwDeviceNum, ref Byte lpvDeviceString, Int32 dwFlags);
        //==============================================================
        //       DEVICE PROGRAMMING AND IDENTIFICATION FUNCTIONS
        //==============================================================
        //
        // CP210x_Open
        //   This function opens an instance of a CP2101/2/3 Device
        //
        //   INPUTS:
        //      dwDevice
        //          Specifies the CP210x device.
        //
        //   OUTPUTS:
        //      cyHandle
        //          Pointer to a HANDLE. The function returns a handle that identifies the
        //          opened device. This handle is used to identify the device in all
        //          subsequent CP2101/2/3 functions.
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_Open(Int32 dwDevice, ref Int32 cyHandle);

        //
        // CP210x_Close
        //   This function closes an instance of an open SCC device. 
        //
        //   INPUTS:
        //      cyHandle
        //          Single open port instance returned from CP210x_Open
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_Close(Int32 cyHandle);

        //
        // CP210x_Reset
        //   This function causes the device to execute a RESET.  Any open handles to the
        //   device must be closed before calling Reset.
        //   
        //   INPUT:
        //      cyHandle
        //          Any open handle from CP210x_GetFirstDevice. This function needs to be 
        //          called before the device can be programmed or configured.
        //
        //   NOTE: All handles to the device have to be closed before calling Reset.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_Reset(Int32 cyHandle);

        //==============================================================
        //   SET DEVICE DESCRIPTOR FUNCTIONS
        //==============================================================
        //
        // CP210x_SetVid
        //   This function causes sets the Vendor ID in the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called before 
        //          the device can be programmed or configured.
        //      wVid
        //          Vendor ID to set.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_SetVid(Int32 cyHandle, Int32 wVid);

        //
        // CP210x_SetPid
        //   This function sets the Product ID in the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called before 
        //          the device can be programmed or configured.
        //      wPid
        //          Product ID to set.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_SetPid(Int32 cyHandle, Int32 wPid);

        //
        // CP210x_SetProductString
        //   This function sets the Product String in the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called before 
        //          the device can be programmed or configured.
        //      lpProduct
        //          String of characters specifying the product string for the device.
        //      bLength
        //          Length of the product string to be programmed into the Product String.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_SetProductString(Int32 cyHandle, ref Byte lpProduct, Int32 bLength);

        //
        // CP210x_SetSerialNumber
        //   This function sets the Serial Number in the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called before 
        //          the device can be programmed or configured.
        //      lpSerialnumber
        //          String of characters specifying the serial number string for the device.
        //      bLength
        //          Length of the serial number string to be programmed into the Serial Number
        //          String. This length must be less than or equal to 30.
        //      bConvertToUnicode
        //          When true, the Serial Number string will be converted from the specified
        //          character set to the character set supported by the USB device.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_SetSerialNumber(
	        Int32 cyHandle,
	        ref Byte        lpSerialNumber,
	        Byte      bLength,
	        Boolean        bConvertToUnicode
            );

        //
        // CP210x_SetSelfPower
        //   Set the self power setting of the USB device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called before 
        //          the device can be programmed or configured.
        //      bSelfPower
        //          When true, the parameter will be set to take self power appropriately.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_SetSelfPower(Int32 cyHandle, Boolean bSelfPower);
        
        //
        // CP210x_SetMaxPower
        //   Set the Max Power setting of the USB device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called before 
        //          the device can be programmed or configured.
        //      bMaxPower
        //      	Specifies the bus current to be drawn by the device from the USB bus. Specified
        //      	in 2mA increments up to a maximum of 250 (500mA).
        //

        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_SetMaxPower(Int32 cyHandle, Int32 bMaxPower);
        
        //
        // CP210x_SetDeviceVersion
        //   Set the Device Version of the USB device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called before 
        //          the device can be programmed or configured.
        //      wVersion
        //          Device version to set in the USB standard device descriptor.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_SetDeviceVersion(Int32 cyHandle, Int32 wVersion);

        //==============================================================
        //   GET DEVICE DESCRIPTOR FUNCTIONS
        //==============================================================

        //
        // CP210x_GetDeviceVid
        //   This function retrieves the Vendor ID from the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called 
        //          before the device can be programmed or configured.
        //      wVid
        //          Vendor ID set in the device.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_GetDeviceVid(Int32 cyHandle, ref Int32 wVid);


        //
        // CP210x_GetDevicePid
        //   This function retrieves the Product ID from the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called 
        //          before the device can be programmed or configured.
        //      wPid
        //          Product ID set in the device.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_GetDevicePid(Int32 cyHandle, ref Int32 wPid);


        //
        // CP210x_GetDeviceProductString
        //   This function retrieves the Product String from the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called 
        //          before the device can be programmed or configured.
        //      lpProduct
        //          Product string set in the device.
        //      bLength
        //          Length of the product string returned. Specified in bytes.
        //
        [DllImport("CP210xManufacturing.dll")]		
        public static extern Int16 CP210x_GetDeviceProductString(
	        Int32  cyHandle,
	        ref Byte lpProduct,
	        ref Int32  bLength
            );


        //
        // CP210x_GetDeviceSerialNumber
        //   This function retrieves the Serial Number String from the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called 
        //          before the device can be programmed or configured.
        //      lpSerialnumber
        //          Serial number string set in the device.
        //      bLength
        //          Length of the serial number string returned.
        //      bConvertToUnicode
        //          If true, the serial number string is converted to the language of the 
        //          system before it returned.
        //
        [DllImport("CP210xManufacturing.dll")]		
        public static extern Int16 CP210x_GetDeviceSerialNumber(
	        Int32  cyHandle,
	        ref Byte lpSerialNumber,
	        ref Int32  bLength,
	        Boolean bConvertToUnicode
            );
        
        //
        // CP210x_GetSelfPower
        //   This function retrieves the Self Power mode from the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called 
        //          before the device can be programmed or configured.
        //      bSelfPower
        //          State of the self power setting when true. 
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16 CP210x_GetSelfPower(Int32 cyHandle, ref Boolean bSelfPower);
        
        //
        // CP210x_GetMaxPower
        //   This function retrieves the Max Power from the device.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called 
        //          before the device can be programmed or configured.
        //      bMaxPower
        //      	Maximum bus current drawn by the device.
        //
        [DllImport("CP210xManufacturing.dll")]		
        public static extern Int16  CP210x_GetMaxPower(Int32 cyHandle, ref Int32 bMaxPower);

        //
        // CP210x_GetDeviceVersion
        //   This function retrieves the Device Version.
        //
        //   INPUTS
        //      cyHandle
        //          Any open handle from CP210x_Open. This function needs to be called 
        //          before the device can be programmed or configured.
        //      wVersion
        //          Device version in the device.
        //
        [DllImport("CP210xManufacturing.dll")]
        public static extern Int16  CP210x_GetDeviceVersion(Int32 cyHandle, ref Int32 wVersion);
    }                
}
