/*
 * Plays every file named on the command line at the same time through one SDK system, and returns
 * only after each player that opened has reported its end. Each player that opens adds one to a
 * CountdownEvent, and the end callback counts it down. After the wait, the opened players are
 * deleted and then the system.
 */
using System;
using System.Threading;
namespace CSharpPlayerDemo
{
    //控制台入口：播放命令行中的文件直到结束
    public class Program
    {
        private static delegatePlayEndFun m_playEndFun;//保存回调，防止被回收
        private static CountdownEvent m_endEvent;//等待所有播放结束

        public static void Main(string[] _args)
        {
            if (_args.Length == 0)
            {
                Console.WriteLine("usage: CSharpPlayerDemo FILE...");
                return;
            }
            CLS_Players players = new CLS_Players(_args.Length);
            players.InitPlayers();
            CLS_PlaySDK playSdk = new CLS_PlaySDK();
            playSdk.m_CreateSystem(IntPtr.Zero);
            // Starts at 1 so the count cannot reach zero while players are still being opened; the
            // Signal after the loop removes this extra count.
            m_endEvent = new CountdownEvent(1);
            m_playEndFun = new delegatePlayEndFun(OnPlayEnd);
            playSdk.m_RegisterNotifyPlayToEnd(m_playEndFun);
            for (int i = 0; i < players.GetPlayerCount(); i++)
            {
                // A failed open stores a negative ID in the slot, so the cleanup loop skips it.
                players.m_iArrID[i] = playSdk.m_CreatePlayerFromFile(IntPtr.Zero, _args[i], 0);
                if (players.m_iArrID[i] < 0)
                {
                    Console.WriteLine(_args[i] + ": cannot open");
                    continue;
                }
                // Added before m_Play, so an end notification never signals a count that has not
                // been added yet.
                m_endEvent.AddCount();
                playSdk.m_Play(players.m_iArrID[i]);
                Console.WriteLine(_args[i] + ": player " + players.m_iArrID[i] + ", " + playSdk.m_GetFrameCount(players.m_iArrID[i]) + " frames, " + playSdk.m_GetFrameRate(players.m_iArrID[i]) + " fps");
            }
            m_endEvent.Signal();
            // If no file opened, the count is already zero here and Wait returns at once.
            m_endEvent.Wait();
            for (int i = 0; i < players.GetPlayerCount(); i++)
            {
                if (players.m_iArrID[i] >= 0)
                {
                    playSdk.m_DeletePlayer(players.m_iArrID[i]);
                }
            }
            playSdk.m_DeleteSystem();
        }

        private static void OnPlayEnd(int _iID)
        {
            Console.WriteLine("player " + _iID + ": end of play");
            m_endEvent.Signal();
        }
    }
}
