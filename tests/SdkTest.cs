/*
 * Test base that gives each test a fresh SDK system and temporary folder. It also provides helpers
 * that make files whose size sets the frame count, a polling wait, and a static list that collects
 * end notifications.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
namespace CSharpPlayerDemo.Tests
{
    //每个测试都在新建的系统上运行，结束时删除系统与临时文件
    public abstract class SdkTest : IDisposable
    {
        protected CLS_PlaySDK m_sdk = new CLS_PlaySDK();
        protected string m_dir = Directory.CreateTempSubdirectory().FullName;
        //播放结束回调记下的播放器
        protected static List<int> m_ended = new List<int>();
        /// <summary>
        /// Kept in a static field so the delegate stays referenced while the SDK may call it;
        /// Dispose unregisters it by passing null.
        /// </summary>
        protected static delegatePlayEndFun m_playEndFun = _iID => { lock (m_ended) m_ended.Add(_iID); };

        protected SdkTest()
        {
            Assert.Equal(0, m_sdk.m_CreateSystem(IntPtr.Zero));
        }

        public void Dispose()
        {
            m_sdk.m_RegisterNotifyPlayToEnd(null);
            m_sdk.m_DeleteSystem();
            Directory.Delete(m_dir, true);
        }

        //写一个_iSize字节的文件，第i个字节为i%251
        protected string NewFile(string _name, int _iSize)
        {
            byte[] data = new byte[_iSize];
            for (int i = 0; i < _iSize; i++)
            {
                data[i] = (byte)(i % 251);
            }
            string path = Path.Combine(m_dir, _name);
            File.WriteAllBytes(path, data);
            return path;
        }

        protected int Open(int _iSize)
        {
            // The size is part of the file name, so equal sizes within one test reuse the same
            // path; the result is the player ID or -1.
            return m_sdk.m_CreatePlayerFromFile(IntPtr.Zero, NewFile("v" + _iSize + ".sdv", _iSize), 0);
        }

        protected static void WaitFor(Func<bool> _done)
        {
            // Polls up to 100 times at 20 ms, about two seconds, and the final assert fails the
            // test if the condition never held.
            for (int i = 0; i < 100 && !_done(); i++)
            {
                Thread.Sleep(20);
            }
            Assert.True(_done());
        }
    }
}
