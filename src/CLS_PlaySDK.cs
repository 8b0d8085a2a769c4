/*
 * Wraps a native video player library and one Win32 call in public instance methods, each of which
 * forwards its arguments straight to a private P/Invoke declaration and returns the native result
 * unchanged, with no error checking or translation. The class has no fields, so every instance
 * calls into the same process-wide native state. Most methods take an integer player ID as their
 * first argument, while the system, volume, CPU-monitor and editing calls take none. Structs,
 * strings, byte arrays and delegates are marshaled with the default DllImport settings.
 */
using System;
using System.Runtime.InteropServices;  
namespace CSharpPlayerDemo
{
    public class CLS_PlaySDK
    {
        /// <summary>
        /// Win32 PostMessage places the message in the target window's queue and returns without
        /// waiting for it to be handled, so true means only that it was queued.
        /// </summary>
        [DllImport("User32.dll")]private static extern bool PostMessage(IntPtr _hWnd, int _msg, int _wParam, int _lParam);
        /// <summary>
        /// With default DllImport settings, string parameters in this block are marshaled as ANSI
        /// strings and the platform's default calling convention is used, so the native exports
        /// must match both.
        /// </summary>
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CreateSystem(IntPtr _hWnd);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_DeleteSystem();
        /// <summary>
        /// The ref parameters pass the addresses of the caller's ints, so any value the native code
        /// stores there is visible to the caller after the call.
        /// </summary>
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CreatePlayerFromFile(IntPtr _hWnd, string _pcFileName, int _iDownloadBufSz, int _iFileTrueSz, ref int _piNowSz, int _iLastFrmNo, ref int _piCompleteFlag);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CreatePlayerFromFile(IntPtr _hWnd, string _pcFileName, int _iDownloadBufSz, int _iFileTrueSz, IntPtr _piNowSz, int _iLastFrmNo, IntPtr _piCompleteFlag);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_DeletePlayer(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern void TC_RegisterEventMsg(IntPtr _hEventWnd, uint _uiEventMsg);
        /// <summary>
        /// The marshaler builds a native function pointer for the delegate, but that pointer does
        /// not keep the delegate alive, so the caller must hold a reference for as long as native
        /// code may call it.
        /// </summary>
        [DllImport("PlaySdkM4.dll")]private static extern int TC_RegisterNotifyPlayToEnd(delegatePlayEndFun _PlayEndFun);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_RegisterNotifyGetDecAV(int _iID, IntPtr _GetDecAVCbk, bool _blDisplay);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_Play(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_Pause(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_Stop(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_FastForward(int _iID, int _iSpeed);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_FastBackward(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GoBegin(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GoEnd(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_PlayAudio(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_StopAudio(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_Seek(int _iID, int _iFrameNO);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SeekEx(int _iID, int _iFrameNo);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SetAudioVolumn(ushort _ustVolumn);
        /// <summary>
        /// RECT is passed by reference, so its managed layout must match the native rectangle
        /// exactly for the fields to be read correctly.
        /// </summary>
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SetPlayRect(int _iID, ref RECT _pDrawRect);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SetPlayRectEx(int _iID, ref RECT _pDrawRect, int _dwMask);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SlowForward(int _iID, int _iSpeed);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_StepBackward(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_StepForward(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetBeginEnd(int _iID, ref int _piBegin, ref int _piEnd);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetFileName(int _iID, string _pcFileName);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetFrameCount(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetFrameRate(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetPlayingFrameNum(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetPlayTime(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetVideoParam(int _iID, IntPtr _pWidth, IntPtr _pHeight, IntPtr _pFrameRate);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetVideoParam(int _iID, ref int _pWidth, ref int _pHeight, ref int _pFrameRate);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CaptureBmpPic(int _iID, string _pcSaveFile);
        /// <summary>
        /// [In, Out] copies the array to native memory and back, so bytes the native code writes
        /// reach the caller's array. No length is passed, so the caller must allocate enough room.
        /// </summary>
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CapturePic(int _iID, [In, Out]byte[] _ppucYUV);
        /// <summary>
        /// The array and its length are passed separately, so _iSize must not exceed the array
        /// length; nothing here checks this.
        /// </summary>
        [DllImport("PlaySdkM4.dll")]private static extern int TC_PutStreamToPlayer(int _iID, byte[] _pucStreamData, int _iSize);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CreatePlayerFromStreamEx(IntPtr _hWnd, byte[] _pucVideoHeadBuf, int _iHeadSize, int _iStreamBufferSize);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CreatePlayerFromStream(IntPtr _hWnd, byte[] _pucVideoHeadBuf, int _iHeadSize);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CleanStreamBuffer(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SetEZoom(int _iID, int _iZoomID, ref RECT _pRectInVideo);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_ResetEZoom(int _iID, int _iZoomID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_AddEZoom(int _iID, IntPtr _hWnd, ref RECT _rcZoom, int _iCount);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_RemoveEZoom(int _iID, int _iZoomID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_StartMonitorCPU();
        [DllImport("PlaySdkM4.dll")]private static extern int TC_StopMonitorCPU();
        [DllImport("PlaySdkM4.dll")]private static extern int TC_VECleanup();
        [DllImport("PlaySdkM4.dll")]private static extern int TC_VEAbort();
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SegmentToFile(string _pcSaveFile, string _pcSourceFile, int _iBeginFrmNo, int _iEndFrmNo);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_RemoveAudio(string _pcSaveFile, string _pcSourceFile, int _iBeginFrmNo, int _iEndFrmNo);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_RegisterVECallBack(IntPtr _VECallBack);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_Locate(int _iID, ref int _piFrameNo);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetVEState(ref int _piState, ref int _piProgress);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_Combine(string _pcSaveFile, string _pcSource1, int _iBeginFrmNo1, int _iEndFrmNo1, string _pcSource2, int _iBeginFrmNo2, int _iEndFrmNo2);
        /// <summary>
        /// The struct is passed by reference so the native side can fill in the caller's
        /// SDK_VERSION directly.
        /// </summary>
        [DllImport("PlaySdkM4.dll")]private static extern int TC_GetVersion(ref SDK_VERSION _pVer);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_CreatePlayerFromVoD(IntPtr _hWnd, byte[] _pucVideoHeadBuf, int _iHeadSize);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SetVoDPlayerOver(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_SetCleanVoDBuffer(int _iID);
        [DllImport("PlaySdkM4.dll")]private static extern int TC_DrawRect(int _iID, ref RECT _rcDraw, int _iCount);

        /// <summary>
        /// Exposes PostMessage, which is otherwise private. wParam and lParam are plain ints here.
        /// </summary>
        public bool m_MyPostMessage(IntPtr _hWnd, int _msg, int _wParam, int _lParam)
        {
            return PostMessage(_hWnd, _msg, _wParam, _lParam);
        }

        public int m_CreateSystem(IntPtr _hWnd)
        {
            return TC_CreateSystem(_hWnd);
        }
        public int m_DeleteSystem()
        {
            return TC_DeleteSystem();

        }

        /// <summary>
        /// Full form: the caller supplies the true file size and last frame number, and receives
        /// the values written to _piNowSz and _piCompleteFlag through its own variables.
        /// </summary>
        public int m_CreatePlayerFromFile(IntPtr _hWnd, string _pcFileName, int _iDownloadBufSz, int _iFileTrueSz, ref int _piNowSz, int _iLastFrmNo, ref int _piCompleteFlag)
        {
            return TC_CreatePlayerFromFile(_hWnd, _pcFileName, _iDownloadBufSz, _iFileTrueSz, ref  _piNowSz, _iLastFrmNo, ref  _piCompleteFlag);
        }

        /// <summary>
        /// Short form for callers who have no size or frame information. For example,
        /// m_CreatePlayerFromFile(h, name, 102400) calls the native function with true size 0 and
        /// last frame 0.
        /// </summary>
        public int m_CreatePlayerFromFile(IntPtr _hWnd, string _pcFileName, int _iDownloadBufSz)
        {
            // These locals only give the ref parameters somewhere to write. Whatever the native
            // code puts in them is discarded when the method returns.
            int iNowSz = 0;
            int iCompleteFlag = 0;
            return TC_CreatePlayerFromFile(_hWnd, _pcFileName, _iDownloadBufSz, 0, ref  iNowSz, 0, ref  iCompleteFlag);
        }

        public int m_DeletePlayer(int _iID)
        {
            return TC_DeletePlayer(_iID);
        }

        /// <summary>
        /// See the note on the matching declaration: the caller owns the delegate's lifetime,
        /// because this method keeps no reference to it.
        /// </summary>
        public int m_RegisterNotifyPlayToEnd(delegatePlayEndFun _PlayEndFun)
        {
            return TC_RegisterNotifyPlayToEnd(_PlayEndFun);
        }
        /// <summary>
        /// The native function returns void, so this wrapper gives the caller no result to check.
        /// </summary>
        public void m_TC_RegisterEventMsg(IntPtr _hEventWnd, uint _uiEventMsg)
        {
            TC_RegisterEventMsg(_hEventWnd, _uiEventMsg);
        }

        public int m_Play(int _iID)
        {
            return TC_Play(_iID);
        }
        public int m_Pause(int _iID)
        {
            return TC_Pause(_iID);
        }
        public int m_Stop(int _iID)
        {
            return TC_Stop(_iID);
        }

        public int m_FastForward(int _iID, int _iSpeed)
        {
            return TC_FastForward(_iID, _iSpeed);
        }
        public int m_FastBackward(int _iID)
        {
            return TC_FastBackward(_iID);
        }
        public int m_GoBegin(int _iID)
        {
            return TC_GoBegin(_iID);
        }
        public int m_GoEnd(int _iID)
        {
            return TC_GoEnd(_iID);
        }

        public int m_PlayAudio(int _iID)
        {
            return TC_PlayAudio(_iID);
        }
        public int m_StopAudio(int _iID)
        {
            return TC_StopAudio(_iID);
        }

        public int m_Seek(int _iID, int _iFrameNO)
        {
            return TC_Seek(_iID, _iFrameNO);
        }
        public int m_SeekEx(int _iID, int _iFrameNo)
        {
            return TC_SeekEx(_iID, _iFrameNo);
        }

        /// <summary>
        /// A ushort limits the volume argument to 0–65535 at compile time. Any narrower range is
        /// enforced, if at all, by the native side.
        /// </summary>
        public int m_SetAudioVolumn(ushort _ustVolumn)
        {
            return TC_SetAudioVolumn(_ustVolumn);
        }
        /// <summary>
        /// The caller's RECT is passed by reference rather than copied, so the caller's variable is
        /// what the native call sees.
        /// </summary>
        public int m_SetPlayRect(int _iID, ref RECT _pDrawRect)
        {
            return TC_SetPlayRect(_iID, ref  _pDrawRect);
        }

        /// <summary>
        /// Same as m_SetPlayRect, plus a mask value that is forwarded unchanged.
        /// </summary>
        public int m_SetPlayRectEx(int _iID, ref RECT _pDrawRect, int _dwMask)
        {
            return TC_SetPlayRectEx(_iID, ref _pDrawRect, _dwMask);
        }

        public int m_SlowForward(int _iID, int _iSpeed)
        {
            return TC_SlowForward(_iID, _iSpeed);
        }
        public int m_StepBackward(int _iID)
        {
            return TC_StepBackward(_iID);
        }
        public int m_StepForward(int _iID)
        {
            return TC_StepForward(_iID);
        }

        /// <summary>
        /// The begin and end values come back through the caller's ref variables, and the int
        /// result is returned separately.
        /// </summary>
        public int m_GetBeginEnd(int _iID, ref int _piBegin, ref int _piEnd)
        {
            return TC_GetBeginEnd(_iID, ref _piBegin, ref _piEnd);
        }
        public int m_GetFrameCount(int _iID)
        {
            return TC_GetFrameCount(_iID);
        }
        public int m_GetFrameRate(int _iID)
        {
            return TC_GetFrameRate(_iID);
        }
        public int m_GetPlayingFrameNum(int _iID)
        {
            return TC_GetPlayingFrameNum(_iID);
        }
        public int m_GetPlayTime(int _iID)
        {
            return TC_GetPlayTime(_iID);
        }

        /// <summary>
        /// Width, height and frame rate are written into the caller's three ref variables, so no
        /// IntPtr allocation is needed.
        /// </summary>
        public int m_GetVideoParam(int _iID, ref int _pWidth, ref int _pHeight, ref int _pFrameRate)
        {
            return TC_GetVideoParam(_iID, ref  _pWidth, ref  _pHeight, ref  _pFrameRate);
        }
        public int m_CaptureBmpPic(int _iID, string _pcSaveFile)
        {
            return TC_CaptureBmpPic(_iID, _pcSaveFile);
        }
        /// <summary>
        /// _ppucYUV must be allocated by the caller before the call and be large enough for
        /// whatever the native code writes, because only the array reference crosses the boundary.
        /// </summary>
        public int m_CapturePic(int _iID, [In, Out]byte[] _ppucYUV)
        {
            return TC_CapturePic(_iID, _ppucYUV);
        }
        /// <summary>
        /// Forwards both the array and the byte count, so a caller reusing a larger buffer can send
        /// only its first _iSize bytes.
        /// </summary>
        public int m_PutStreamToPlayer(int _iID, byte[] _pucStreamData, int _iSize)
        {
            return TC_PutStreamToPlayer(_iID, _pucStreamData, _iSize);
        }
        /// <summary>
        /// Same as m_CreatePlayerFromStream, with an extra stream buffer size passed through
        /// unchanged.
        /// </summary>
        public int m_CreatePlayerFromStreamEx(IntPtr _hWnd, byte[] _pucVideoHeadBuf, int _iHeadSize, int _iStreamBufferSize)
        {
            return TC_CreatePlayerFromStreamEx(_hWnd, _pucVideoHeadBuf, _iHeadSize, _iStreamBufferSize);
        }
        public int m_CreatePlayerFromStream(IntPtr _hWnd, byte[] _pucVideoHeadBuf, int _iHeadSize)
        {
            return TC_CreatePlayerFromStream(_hWnd, _pucVideoHeadBuf, _iHeadSize);
        }
        public int m_CleanStreamBuffer(int _iID)
        {
            return TC_CleanStreamBuffer(_iID);
        }
        /// <summary>
        /// Unlike the other RECT wrappers, this one takes the rectangle by value and passes a
        /// reference to its local copy, so any change the native code makes is not seen by the
        /// caller.
        /// </summary>
        public int m_SetEZoom(int _iID, int _iZoomID, RECT _pRectInVideo)
        {
            return TC_SetEZoom(_iID, _iZoomID, ref _pRectInVideo);
        }
        public int m_ResetEZoom(int _iID, int _iZoomID)
        {
            return TC_ResetEZoom(_iID, _iZoomID);
        }
        public int m_RemoveEZoom(int _iID, int _iZoomID)
        {
            return TC_RemoveEZoom(_iID, _iZoomID);
        }
        public int m_StartMonitorCPU()
        {
            return TC_StartMonitorCPU();
        }
        public int m_StopMonitorCPU()
        {
            return TC_StopMonitorCPU();
        }

        /// <summary>
        /// The editing calls that follow take no player ID, so they cannot be aimed at one player.
        /// </summary>
        public int m_VECleanup()
        {
            return TC_VECleanup();
        }
        public int m_VEAbort()
        {
            return TC_VEAbort();
        }
        /// <summary>
        /// Both paths use default ANSI marshaling, so characters outside the current code page
        /// cannot be passed through correctly.
        /// </summary>
        public int m_SegmentToFile(string _pcSaveFile, string _pcSourceFile, int _iBeginFrmNo, int _iEndFrmNo)
        {
            return TC_SegmentToFile(_pcSaveFile, _pcSourceFile, _iBeginFrmNo, _iEndFrmNo);
        }
        public int m_RemoveAudio(string _pcSaveFile, string _pcSourceFile, int _iBeginFrmNo, int _iEndFrmNo)
        {
            return TC_RemoveAudio(_pcSaveFile, _pcSourceFile, _iBeginFrmNo, _iEndFrmNo);

        }
        /// <summary>
        /// The callback arrives as a raw pointer, so the caller produces it and must keep whatever
        /// it points into alive while native code may call it.
        /// </summary>
        public int m_RegisterVECallBack(IntPtr _VECallBack)
        {
            return TC_RegisterVECallBack(_VECallBack);
        }
        /// <summary>
        /// The frame number travels both ways: the caller's value goes in, and any value the native
        /// code stores is left in the caller's variable.
        /// </summary>
        public int m_Locate(int _iID, ref int _piFrameNo)
        {
            return TC_Locate(_iID, ref _piFrameNo);
        }
        /// <summary>
        /// State and progress are written to the caller's two ref variables. Polling code reads
        /// them after each call.
        /// </summary>
        public int m_GetVEState(ref int _piState, ref int _piProgress)
        {
            return TC_GetVEState(ref _piState, ref _piProgress);
        }
        /// <summary>
        /// Two source ranges are forwarded in order, each with its own begin and end frame numbers,
        /// plus one output path.
        /// </summary>
        public int m_Combine(string _pcSaveFile, string _pcSource1, int _iBeginFrmNo1, int _iEndFrmNo1, string _pcSource2, int _iBeginFrmNo2, int _iEndFrmNo2)
        {
            return TC_Combine(_pcSaveFile, _pcSource1, _iBeginFrmNo1, _iEndFrmNo1, _pcSource2, _iBeginFrmNo2, _iEndFrmNo2);
        }
        public int m_GetVersion(ref SDK_VERSION _pVer)
        {
            return TC_GetVersion(ref _pVer);
        }

        /// <summary>
        /// Takes the same header buffer and length pair as m_CreatePlayerFromStream, with no stream
        /// buffer size.
        /// </summary>
        public int m_CreatePlayerFromVoD(IntPtr _hWnd, byte[] _pucVideoHeadBuf, int _iHeadSize)
        {
            return TC_CreatePlayerFromVoD(_hWnd, _pucVideoHeadBuf, _iHeadSize);
        }
        public int m_SetVoDPlayerOver(int _iID)
        {
            return TC_SetVoDPlayerOver(_iID);
        }
        public int m_SetCleanVoDBuffer(int _iID)
        {
            return TC_SetCleanVoDBuffer(_iID);
        }

        /// <summary>
        /// Passes a window handle and the address of one caller-owned RECT, with _iCount forwarded
        /// unchanged.
        /// </summary>
        public int m_AddEZoom(int _iID, IntPtr _hWnd, ref RECT _rcZoom, int _iCount)
        {
            return TC_AddEZoom(_iID, _hWnd, ref _rcZoom, _iCount);
        }

        /// <summary>
        /// Passes the address of the caller's RECT, with _iCount forwarded unchanged.
        /// </summary>
        public int m_DrawRect(int _iID, ref RECT _rcDraw, int _iCount)
        {
            return TC_DrawRect(_iID, ref _rcDraw, _iCount);
        }
    }
}
