/*
 * Wraps the native StarWin library in a static class whose public members each forward to one
 * P/Invoke entry point, so all connection, queue and transfer state lives on the native side and
 * the class keeps none of its own. Most wrappers pass arguments through untouched, but a few
 * convert at the boundary. Init narrows the enum to ushort, SendFileBuffer cuts and encodes the
 * name, GetBigDataBuffer copies native memory into a managed array, and the string getters marshal
 * returned pointers. Every Get* property makes a fresh native call on each read, so two reads can
 * disagree.
 */
using System;
using System.Runtime.InteropServices;

namespace StarClient
{
    using StarType;
    public static class Star
    {
        /// <summary>
        /// Resolved by the runtime's native library search; no extension is given, so the
        /// platform's default suffix is applied.
        /// </summary>
        const string DLL_NAME = "StarWin";

        [DllImport(DLL_NAME)] static extern void STSC_Init(ushort connectType);

        [DllImport(DLL_NAME)] static extern void STSC_SetClientVersion(int major, int minor, int revision);

        [DllImport(DLL_NAME)] static extern void STSC_Release();

        /// <summary>
        /// bool returns use default P/Invoke marshalling, a 4-byte value where any nonzero means
        /// true.
        /// </summary>
        [DllImport(DLL_NAME)] static extern bool STSC_HaveError();

        [DllImport(DLL_NAME)] static extern SCError STSC_GetError();

        [DllImport(DLL_NAME)] static extern void STSC_Connect(uint ipValue, ushort port);

        [DllImport(DLL_NAME)] static extern void STSC_Disconnect();

        [DllImport(DLL_NAME)] static extern uint STSC_GetConnectionType();
        [DllImport(DLL_NAME)] static extern IntPtr STSC_GetStatusString();
        [DllImport(DLL_NAME)] static extern IntPtr STSC_GetErrorString();
        [DllImport(DLL_NAME)] static extern uint STSC_GetResponseTime();
        [DllImport(DLL_NAME)] static extern uint STSC_GetCurFrame();
        [DllImport(DLL_NAME)] static extern SCStatus STSC_GetStatus();
        [DllImport(DLL_NAME)] static extern SCLinkLevel STSC_GetLinkLevel();
        [DllImport(DLL_NAME)] static extern uint STSC_GetAllSendData();
        [DllImport(DLL_NAME)] static extern uint STSC_GetAllRecvData();
        [DllImport(DLL_NAME)] static extern uint STSC_GetRunTimeMilli();
        [DllImport(DLL_NAME)] static extern float STSC_GetBandwidth();


        /// <summary>
        /// The pointer is passed as is, so the caller must keep the memory alive and pinned for the
        /// call, and size is the only length the library gets.
        /// </summary>
        [DllImport(DLL_NAME)] static extern unsafe bool STSC_SendData(void* buffer, uint size);

        /// <summary>
        /// A blittable byte[] is pinned and passed as a pointer to its first element for the call;
        /// size travels separately and is not checked against buffer.Length.
        /// </summary>
        [DllImport(DLL_NAME)] static extern void STSC_SendBigData(byte[] buffer, uint size);

        [DllImport(DLL_NAME)] static extern void STSC_SendFileBuffer(byte[] filename, byte[] buffer, int size);


        [DllImport(DLL_NAME)] static extern bool STSC_CanSendFileOrData();

        [DllImport(DLL_NAME)] static extern bool STSC_HaveData();
        /// <summary>
        /// size is passed by reference, so a value the library writes back shows up in the caller's
        /// variable.
        /// </summary>
        [DllImport(DLL_NAME)] static extern unsafe void STSC_GetData(int idx, void* buffer, ref uint size);

        [DllImport(DLL_NAME)] static extern int STSC_GetDataType(int idx);

        [DllImport(DLL_NAME)] static extern uint STSC_GetDataSize(int idx);

        [DllImport(DLL_NAME)] static extern int STSC_GetDataCount();
        [DllImport(DLL_NAME)] static extern void STSC_StartGetData();

        [DllImport(DLL_NAME)] static extern void STSC_EndGetData();
        [DllImport(DLL_NAME)] static extern bool STSC_HaveBigData();
        [DllImport(DLL_NAME)] static extern IntPtr STSC_GetBigDataBuffer();

        [DllImport(DLL_NAME)] static extern int STSC_GetBigDataSize();

        [DllImport(DLL_NAME)] static extern IntPtr STSC_GetBigDataFileName();

        [DllImport(DLL_NAME)] static extern void STSC_GetBigDataDone();
        [DllImport(DLL_NAME)] static extern bool STSC_HaveBigDataSending();

        [DllImport(DLL_NAME)] static extern int STSC_BigDataSendingSize();

        [DllImport(DLL_NAME)] static extern int STSC_BigDataSendSize();
        [DllImport(DLL_NAME)] static extern bool STSC_HaveBigDataRecving();

        [DllImport(DLL_NAME)] static extern int STSC_BigDataRecvingSize();
        [DllImport(DLL_NAME)] static extern bool STSC_HaveStreamData();

        [DllImport(DLL_NAME)] static extern IntPtr STSC_GetStreamDataPointer();

        [DllImport(DLL_NAME)] static extern uint STSC_GetStreamDataSize();

        [DllImport(DLL_NAME)] static extern void STSC_ReleaseStreamData();

        [DllImport(DLL_NAME)] static extern void STSC_SetBlockingData(bool block);

        [DllImport(DLL_NAME)] static extern void STSC_SetTimeout(uint second);

        [DllImport(DLL_NAME)] static extern void STSC_SetReTrasmit(uint microSec);

        [DllImport(DLL_NAME)] static extern void STSC_SetFrame(uint frame);

        [DllImport(DLL_NAME)] static extern void STSC_ResetStatus();

        [DllImport(DLL_NAME)] static extern void STSC_NextFrame();

        [DllImport(DLL_NAME)] static extern void STOS_InitCRCTable();

        [DllImport(DLL_NAME)] static extern void STOS_HeapInit();

        /// <summary>
        /// The string is marshalled as a zero-terminated copy using the default ANSI charset.
        /// </summary>
        [DllImport(DLL_NAME)] static extern uint STNET_IPTON(string ipAddr);

        #region Wrapper
        public static void Init(ConnectionType connectType)
        {
            // The enum is cast to ushort to match the native parameter type.
            STSC_Init((ushort)connectType);
        }

        public static void SetClientVersion(int major, int minor, int revision)
        {
            STSC_SetClientVersion(major, minor, revision);
        }

        public static void Release()
        {
            STSC_Release();
        }

        /// <summary>
        /// Each read calls the library again; nothing is cached here.
        /// </summary>
        public static bool HaveError { get { return STSC_HaveError(); } }

        public static SCError GetError { get { return STSC_GetError(); } }

        public static void Connect(uint ip, ushort port)
        {
            STSC_Connect(ip, port);
        }

        public static void Disconnect()
        {
            STSC_Disconnect();
        }

        public static uint GetConnectionType { get { return STSC_GetConnectionType(); } }
        /// <summary>
        /// PtrToStringAuto reads the native string as UTF-16 on Windows and UTF-8 elsewhere, and
        /// returns null for a null pointer; GetBigDataFileName instead always decodes UTF-8.
        /// </summary>
        public static string GetStatusString { get { return Marshal.PtrToStringAuto(STSC_GetStatusString()); } }
        public static string GetErrorString { get { return Marshal.PtrToStringAuto(STSC_GetErrorString()); } }
        public static uint GetResponseTime { get { return STSC_GetResponseTime(); } }

        public static uint GetCurrentFrame { get { return STSC_GetCurFrame(); } }

        public static SCStatus GetStatus { get { return STSC_GetStatus(); } }
        public static SCLinkLevel GetLinkLevel { get { return STSC_GetLinkLevel(); } }
        public static uint GetAllSendData { get { return STSC_GetAllSendData(); } }
        public static uint GetAllReceiveData { get { return STSC_GetAllRecvData(); } }
        public static uint GetRunTimeMilli { get { return STSC_GetRunTimeMilli(); } }
        public static float GetBandwidth { get { return STSC_GetBandwidth(); } }
        #endregion

        #region Method
        /// <summary>
        /// The int is cast to uint in the default unchecked context, so size should be
        /// non-negative; -1 would arrive as 4294967295.
        /// </summary>
        public static unsafe bool SendData(void* buffer, int size)
        {
            return SendData(buffer, (uint)size);
        }

        public static unsafe bool SendData(void* buffer, uint size)
        {
            return STSC_SendData(buffer, size);
        }

        public static void SendBigData(byte[] buffer, uint size)
        {
            STSC_SendBigData(buffer, size);
        }

        public static void SendFileBuffer(string filename, byte[] buffer, int size)
        {
            // Substring keeps at most the first 32 chars before encoding, so a 40-char name is cut
            // to 32 and a 10-char name passes whole. The limit counts UTF-16 chars, so non-ASCII
            // names can encode to more than 32 bytes.
            STSC_SendFileBuffer(Memory.UTF8_ToBytes(filename.Substring(0, filename.Length > 32 ? 32 : filename.Length)), buffer, size);
        }

        public static bool CanSendFileOrData { get { return STSC_CanSendFileOrData(); } }

        public static bool HaveData { get { return STSC_HaveData(); } }

        /// <summary>
        /// Forwards the caller's pointer and size variable unchanged; idx is the same kind of index
        /// GetDataType and GetDataSize take.
        /// </summary>
        public static unsafe void GetData(int idx, void* buffer, ref uint buffer_size)
        {
            STSC_GetData(idx, buffer, ref buffer_size);
        }

        public static int GetDataType(int idx)
        {
            return STSC_GetDataType(idx);
        }

        public static uint GetDataSize(int idx)
        {
            return STSC_GetDataSize(idx);
        }

        /// <summary>
        /// Re-read from the library on each access, so a loop bound taken from it once does not
        /// follow later changes.
        /// </summary>
        public static int GetDataCount { get { return STSC_GetDataCount(); } }

        public static void StartGetData()
        {
            STSC_StartGetData();
        }

        public static void EndGetData()
        {
            STSC_EndGetData();
        }

        public static bool HaveBigData { get { return STSC_HaveBigData(); } }

        /// <summary>
        /// An array cannot be marshalled as a return value, so the library's buffer is copied out,
        /// GetBigDataSize bytes long.
        /// </summary>
        public static byte[] GetBigDataBuffer
        {
            get
            {
                // The size comes from a separate native call made before the pointer is fetched. A
                // size of 0 yields an empty array and Marshal.Copy copies nothing, while a
                // negative size throws OverflowException from the allocation.
                byte[] buffer = new byte[STSC_GetBigDataSize()];
                Marshal.Copy(STSC_GetBigDataBuffer(), buffer, 0, buffer.Length);
                return buffer;
            }
        }

        public static int GetBigDataSize { get { return STSC_GetBigDataSize(); } }

        /// <summary>
        /// The returned zero-terminated bytes are decoded as UTF-8, matching the encoding
        /// SendFileBuffer uses for outgoing names.
        /// </summary>
        public static string GetBigDataFileName { get { return Marshal.PtrToStringUTF8(STSC_GetBigDataFileName()); } }

        public static void GetBigDataDone()
        {
            STSC_GetBigDataDone();
        }

        public static bool HaveBigDataSending { get { return STSC_HaveBigDataSending(); } }

        public static int BigDataSendingSize { get { return STSC_BigDataSendingSize(); } }

        public static int BigDataSendSize { get { return STSC_BigDataSendSize(); } }

        public static bool HaveBigDataRecving { get { return STSC_HaveBigDataRecving(); } }

        public static int BigDataRecvingSize { get { return STSC_BigDataRecvingSize(); } }

        public static bool HaveStreamData { get { return STSC_HaveStreamData(); } }

        /// <summary>
        /// Hands out the native pointer itself with no copy, unlike GetBigDataBuffer; readers use
        /// GetStreamDataSize for the byte count.
        /// </summary>
        public static IntPtr GetStreamDataPointer { get { return STSC_GetStreamDataPointer(); } }

        public static uint GetStreamDataSize { get { return STSC_GetStreamDataSize(); } }

        public static void ReleaseStreamData()
        {
            STSC_ReleaseStreamData();
        }

        public static void SetBlockingData(bool block)
        {
            STSC_SetBlockingData(block);
        }

        public static void SetTimeout(uint second)
        {
            STSC_SetTimeout(second);
        }

        /// <summary>
        /// microSec is forwarded as is; no unit conversion happens here.
        /// </summary>
        public static void SetReTrasmit(uint microSec)
        {
            STSC_SetReTrasmit(microSec);
        }

        public static void SetFrame(uint frame)
        {
            STSC_SetFrame(frame);
        }

        public static void ResetStatus()
        {
            STSC_ResetStatus();
        }

        public static void NextFrame()
        {
            STSC_NextFrame();
        }

        public static void InitCRCTable()
        {
            STOS_InitCRCTable();
        }

        public static void InitHeap()
        {
            STOS_HeapInit();
        }

        /// <summary>
        /// Returns a uint, the same type Connect takes for its address, so an address string can
        /// pass through here before Connect.
        /// </summary>
        public static uint IPTON(string ipAddr)
        {
            return STNET_IPTON(ipAddr);
        }
        #endregion
    }
}
