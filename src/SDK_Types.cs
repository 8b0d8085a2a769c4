/*
 * Interop types for the SDK: a rectangle and a version record, both laid out sequentially for
 * native code, and the cdecl callback that receives a player ID when playback ends.
 */
using System.Runtime.InteropServices;
namespace CSharpPlayerDemo
{
    //矩形区域
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
    //SDK版本信息
    [StructLayout(LayoutKind.Sequential)]
    public struct SDK_VERSION
    {
        public ushort m_usMajorVersion;
        public ushort m_usMinorVersion;
        public ushort m_usBuilder;
        public string m_cVerInfo;
    }
    //播放结束回调
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void delegatePlayEndFun(int _iID);
}
