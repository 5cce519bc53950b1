using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SC2
{
    /// <summary>
    /// P/Invoke bindings to the native personalization library. String arguments marshal as ANSI
    /// char* by default, and each length argument must match its buffer's text length.
    /// GetCardSerialNumber writes into its StringBuilder, so that buffer needs room for the serial.
    /// </summary>
    public class SC2Helper
    {
        const string DLL_FILE_NAME = @"OBLAVO_Perso.dll";

        /// Return Type: unsigned int
        ///pcReaderName: char*
        ///pucAdminPinVal: unsigned char*
        ///iAdminPinLen: int
        ///pucSignAdminPinVal: unsigned char*
        ///iSignAdminPinLen: int
        ///pucPinVal: unsigned char*
        ///iPinLen: int
        ///pucSignPinVal: unsigned char*
        ///iSignPinLen: int
        [DllImport(DLL_FILE_NAME , CallingConvention = CallingConvention.StdCall)]
        internal static extern Enums.ErrorCode CreatePKCS15_Structure(string pcReaderName, StringBuilder pucAdminPinVal, int iAdminPinLen, StringBuilder pucSignAdminPinVal, int iSignAdminPinLen, StringBuilder pucPinVal, int iPinLen, StringBuilder pucSignPinVal, int iSignPinLen, bool bNeedFormat);

        
        /// Return Type: unsigned int
        ///pcReaderName: char*
        ///pcCardSerialNumber: unsigned char*
        [DllImport(DLL_FILE_NAME, CallingConvention = CallingConvention.StdCall)]
        internal static extern Enums.ErrorCode GetCardSerialNumber(string pcReaderName, StringBuilder pcCardSerialNumber);

    }
}
