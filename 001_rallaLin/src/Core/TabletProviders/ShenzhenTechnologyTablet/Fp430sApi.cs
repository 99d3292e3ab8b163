/*
 * Declares P/Invoke entry points in a native FP430S_x86.dll and exposes each one through an
 * instance method that passes its arguments through unchanged and returns the native int status.
 * The DLL is loaded on the first call, so a missing library shows up as DllNotFoundException at
 * that call rather than when the class is constructed.
 */
using System.Runtime.InteropServices;

namespace rallaLin.Core.TabletProviders.ShenzhenTechnologyTablet {
    public class Fp430sApi {
        /// <summary>
        /// No CallingConvention or CharSet is given, so the platform defaults apply to every import
        /// in this class.
        /// </summary>
        [DllImport("FP430S_x86.dll")]
        public static extern int USB_Close();

        [DllImport("FP430S_x86.dll")]
        public static extern int USB_Send(byte[] sendBuf, int sendLen);

        [DllImport("FP430S_x86.dll")]
        public static extern int USB_Open();

        /// <summary>
        /// byte[] is blittable and is pinned during the call, so the native side writes the
        /// signature straight into the caller's array, which must be large enough.
        /// </summary>
        [DllImport("FP430S_x86.dll")]
        public static extern int Lib_GetSignature(int encryptType, byte[] signData, int timeout);
        
        [DllImport("FP430S_x86.dll")]
	    public static extern int Lib_SetConfig(byte[] data, int len, int timeout);
	
	    [DllImport("FP430S_x86.dll")]
	    public static extern int Lib_SetLogo(byte[] data, int len, int timeout);
	
	    [DllImport("FP430S_x86.dll")]
	    public static extern int Lib_LoadApp(byte[] data, int len, int timeout);
	
	    [DllImport("FP430S_x86.dll")]
	    public static extern int Lib_LoadKey(int keyType, byte[] key, int keylen, int timeout);
	
	    [DllImport("FP430S_x86.dll")]
	    public static extern int Lib_Encrypt(int keyType, byte[] dataIn, int datalen, byte[] dataOut, int timeout);
	
	    [DllImport("FP430S_x86.dll")]
	    public static extern int Lib_Deceypt(int keyType, byte[] dataIn, int datalen, byte[] dataOut, int timeout);
	
	    [DllImport("FP430S_x86.dll")]
	    public static extern int Lib_Alignment(int timeout);

        /// <summary>
        /// Each Api_ wrapper holds no state of its own; creating an Fp430sApi instance only gives
        /// instance-style access to the static imports.
        /// </summary>
        public int Api_USB_Close() {
            return USB_Close();
        }
        public int Api_USB_Send(byte[] sendBuf, int sendLen) {
            return USB_Send(sendBuf, sendLen);
        }
        public int Api_USB_Open() {
            return USB_Open();
        }
        /// <summary>
        /// The ShenzhenTechnology provider uses this together with Api_USB_Open and Api_USB_Close,
        /// in that order.
        /// </summary>
        public int Api_GetSignature(int encryptType, byte[] signData, int timeout) {
            return Lib_GetSignature(encryptType, signData, timeout);
        }
        public int Api_SetConfig(byte[] data, int len, int timeout) {
            return Lib_SetConfig(data, len, timeout);
        }
        public int Api_SetLogo(byte[] data, int len, int timeout) {
            return Lib_SetLogo(data, len, timeout);
        }
        public int Api_LoadApp(byte[] data, int len, int timeout) {
            return Lib_LoadApp(data, len, timeout);
        }
        public int Api_LoadKey(int keyType, byte[] key, int keylen, int timeout) {
            return Lib_LoadKey(keyType, key, keylen, timeout);
        }
        public int Api_Encrypt(int keyType, byte[] dataIn, int datalen, byte[] dataOut, int timeout) {
            return Lib_Encrypt(keyType, dataIn, datalen, dataOut, timeout);
        }
        public int Api_Deceypt(int keyType, byte[] dataIn, int datalen, byte[] dataOut, int timeout) {
            return Lib_Deceypt(keyType, dataIn, datalen, dataOut, timeout);
        }
        public int Api_Alignment(int timeout) {
            return Lib_Alignment(timeout);
        }
    }
}
