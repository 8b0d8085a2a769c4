/*
 * Holds per-slot player state in parallel arrays indexed by slot number. The constructor only
 * sizes the arrays, and InitPlayers then resets every slot and gives each one its own read buffer.
 */
using System.IO;
namespace CSharpPlayerDemo
{
    //声明播放器类
    public class CLS_Players
    {
        private const int MAX_READBUFFER = (1024 * 100);//渐进式下载每次读取的数据大小
        private int m_iPlayerNum;//可同时播放的视频数量
        public int[] m_iArrID;//保存播放句柄
        public int[] m_iSpeed;//保存快进、慢进速度
        public FileStream[] m_fsArr;//保存打开的文件流
        public int[] m_iAudioArr;//保存声音状态
        public byte[][] m_fileDataBuff;//保存从文件中读到的数据

        public CLS_Players(int _pnum)
        {
            m_iPlayerNum = _pnum;
            m_iArrID = new int[_pnum];
            m_iSpeed = new int[_pnum];
            m_fsArr = new FileStream[_pnum];
            m_iAudioArr = new int[_pnum];
            m_fileDataBuff = new byte[_pnum][];
        }
        //初始化保存了播放相关信息的数组
        public void InitPlayers()
        {
            for (int i = 0; i < m_iPlayerNum; i++)
            {
                // Slot IDs start at -1 rather than 0 until a handle is stored.
                m_iArrID[i] = -1;
                m_iSpeed[i] = 0;
                m_fsArr[i] = null;
                // Each slot gets 1024 * 100 = 102400 bytes. Calling InitPlayers again replaces the
                // buffer.
                m_fileDataBuff[i] = new byte[MAX_READBUFFER];
                m_iAudioArr[i] = -1;
            }
        }
        public int GetPlayerCount()
        {
            return m_iPlayerNum;
        }
    }
}
