/*
 * Checks file playback from end to end: the console program, the player slot table, opening and
 * deleting players, the end-of-play notice, transport and speed controls, seeking, and the facts a
 * player reports. Files come from the base helper. The expected numbers follow from one frame per
 * 1024 bytes, rounded up, at 25 frames per second.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace CSharpPlayerDemo.Tests
{
    public class PlaybackTests : SdkTest
    {
        [Fact]
        public void StartPlaysFilesToEndAndReportsMissing()
        {
            // 3000 and 5000 bytes round up to 3 and 5 frames, and the third path is never created.
            string[] files = { NewFile("a.sdv", 3000), NewFile("b.sdv", 5000), Path.Combine(m_dir, "none.sdv") };
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output goes into a StringWriter so the text that Main prints can be checked;
            // it is restored before the asserts.
            Console.SetOut(output);
            // Main blocks until every opened player has ended, so the 10 second limit catches a
            // lost end notification.
            Assert.True(Task.Run(() => Program.Main(files)).Wait(10000));
            // The empty argument list runs last, which is why the usage line must end the output.
            Program.Main(new string[0]);
            Console.SetOut(console);
            string text = output.ToString();
            Assert.Contains("a.sdv: player 0, 3 frames, 25 fps", text);
            Assert.Contains("b.sdv: player 1, 5 frames, 25 fps", text);
            Assert.Contains("none.sdv: cannot open", text);
            Assert.Contains("player 0: end of play", text);
            Assert.Contains("player 1: end of play", text);
            Assert.EndsWith("usage: CSharpPlayerDemo FILE..." + Environment.NewLine, text);
        }

        [Fact]
        public void InitPlayersEmptiesEverySlot()
        {
            CLS_Players players = new CLS_Players(2);
            players.InitPlayers();
            Assert.Equal(2, players.GetPlayerCount());
            Assert.Equal(new[] { -1, -1 }, players.m_iArrID);
            Assert.Equal(new[] { -1, -1 }, players.m_iAudioArr);
            // Each slot also gets a file buffer of 100 KB.
            Assert.Equal(1024 * 100, players.m_fileDataBuff[1].Length);
        }

        [Fact]
        public void FilePlayerOpensAndCloses()
        {
            // 2049 bytes is just over two frames, so it counts as 3.
            Assert.Equal(0, Open(2049));
            Assert.Equal(3, m_sdk.m_GetFrameCount(0));
            int nowSz = 0, complete = 0;
            // This overload takes a total size of 10240 bytes, and the frame count of 10 follows
            // that size rather than the 100 bytes written.
            int id = m_sdk.m_CreatePlayerFromFile(IntPtr.Zero, NewFile("part.sdv", 100), 0, 10240, ref nowSz, 0, ref complete);
            Assert.Equal(1, id);
            Assert.Equal(10, m_sdk.m_GetFrameCount(id));
            Assert.Equal(0, m_sdk.m_DeletePlayer(0));
            // Once deleted, ID 0 answers no queries and cannot be deleted twice; the next open
            // reuses 0.
            Assert.Equal(-1, m_sdk.m_GetFrameCount(0));
            Assert.Equal(-1, m_sdk.m_DeletePlayer(0));
            Assert.Equal(0, Open(10));
        }

        [Fact]
        public void FilePlayerRefusesMissingOrEmptyFileOrNoSystem()
        {
            Assert.Equal(-1, m_sdk.m_CreatePlayerFromFile(IntPtr.Zero, Path.Combine(m_dir, "none.sdv"), 0));
            // A file of 0 bytes is refused, as a missing one is.
            Assert.Equal(-1, Open(0));
            m_sdk.m_DeleteSystem();
            Assert.Equal(-1, Open(10));
            // Without a system, even the ID that an open would have returned is refused.
            Assert.Equal(-1, m_sdk.m_Play(0));
        }

        [Fact]
        public void PlayToEndStopsOnLastFrameAndNotifiesOnce()
        {
            m_sdk.m_TC_RegisterEventMsg(IntPtr.Zero, 0x400);
            m_sdk.m_RegisterNotifyPlayToEnd(m_playEndFun);
            m_ended.Clear();
            // 3 KB gives frames 0 to 2.
            int id = Open(3 * 1024);
            m_sdk.m_Play(id);
            WaitFor(() => m_ended.Count > 0);
            // The extra 200 ms after the first notification leaves time for a duplicate to arrive,
            // so the exact list proves a single notification.
            Thread.Sleep(200);
            Assert.Equal(new[] { id }, m_ended);
            Assert.Equal(2, m_sdk.m_GetPlayingFrameNum(id));
        }

        [Fact]
        public void TransportMovesPlayPosition()
        {
            // 1000 frames, numbered 0 to 999, so playback cannot reach the end during the test.
            int id = Open(1024 * 1000);
            m_sdk.m_Play(id);
            WaitFor(() => m_sdk.m_GetPlayingFrameNum(id) > 0);
            m_sdk.m_Pause(id);
            int paused = m_sdk.m_GetPlayingFrameNum(id);
            Thread.Sleep(100);
            // The position must not move during 100 ms of pause.
            Assert.Equal(paused, m_sdk.m_GetPlayingFrameNum(id));
            m_sdk.m_Play(id);
            WaitFor(() => m_sdk.m_GetPlayingFrameNum(id) > paused);
            // Stop also rewinds to frame 0.
            Assert.Equal(0, m_sdk.m_Stop(id));
            Assert.Equal(0, m_sdk.m_GetPlayingFrameNum(id));
            m_sdk.m_GoEnd(id);
            Assert.Equal(999, m_sdk.m_GetPlayingFrameNum(id));
            m_sdk.m_GoBegin(id);
            Assert.Equal(0, m_sdk.m_GetPlayingFrameNum(id));
        }

        [Fact]
        public void SpeedAndStepping()
        {
            int id = Open(1024 * 1000);
            m_sdk.m_FastForward(id, 10);
            WaitFor(() => m_sdk.m_GetPlayingFrameNum(id) >= 20);
            m_sdk.m_Pause(id);
            // At speed 10 the position moves in steps of 10, so after the pause it is a multiple
            // of 10.
            Assert.Equal(0, m_sdk.m_GetPlayingFrameNum(id) % 10);
            m_sdk.m_FastBackward(id);
            WaitFor(() => m_sdk.m_GetPlayingFrameNum(id) == 0);
            Thread.Sleep(100);
            Assert.Equal(0, m_sdk.m_StepForward(id));
            Assert.Equal(1, m_sdk.m_GetPlayingFrameNum(id));
            m_sdk.m_StepBackward(id);
            // Two steps back from frame 1 stop at 0 instead of going below it.
            m_sdk.m_StepBackward(id);
            Assert.Equal(0, m_sdk.m_GetPlayingFrameNum(id));
            // A slow factor of 0 is refused.
            Assert.Equal(-1, m_sdk.m_SlowForward(id, 0));
            Assert.Equal(0, m_sdk.m_SlowForward(id, 5));
            Thread.Sleep(400);
            // Normal speed would cover 10 frames in 400 ms at 25 fps; a factor of 5 gives about 2,
            // and the range allows for timing slack.
            Assert.InRange(m_sdk.m_GetPlayingFrameNum(id), 1, 3);
        }

        [Fact]
        public void SeekAndLocateStayWithinFile()
        {
            int id = Open(10 * 1024);
            Assert.Equal(0, m_sdk.m_Seek(id, 9));
            Assert.Equal(9, m_sdk.m_GetPlayingFrameNum(id));
            Assert.Equal(0, m_sdk.m_SeekEx(id, 4));
            Assert.Equal(4, m_sdk.m_GetPlayingFrameNum(id));
            // Ten frames are numbered 0 to 9, so frame 10 is out of range for Seek and -1 is out
            // of range for SeekEx.
            Assert.Equal(-1, m_sdk.m_Seek(id, 10));
            Assert.Equal(-1, m_sdk.m_SeekEx(id, -1));
            int frame = 50;
            // Locate clamps the frame number into range and writes it back: 50 becomes 9 and -3
            // becomes 0.
            Assert.Equal(0, m_sdk.m_Locate(id, ref frame));
            Assert.Equal(9, frame);
            frame = -3;
            m_sdk.m_Locate(id, ref frame);
            Assert.Equal(0, frame);
        }

        [Fact]
        public void FactsOfFilePlayer()
        {
            int id = Open(10 * 1024);
            m_sdk.m_Seek(id, 5);
            Assert.Equal(25, m_sdk.m_GetFrameRate(id));
            // At frame 5 and 25 fps, 5 x 40 ms = 200.
            Assert.Equal(200, m_sdk.m_GetPlayTime(id));
            int begin = -1, end = -1, width = 0, height = 0, rate = 0;
            Assert.Equal(0, m_sdk.m_GetBeginEnd(id, ref begin, ref end));
            Assert.Equal((0, 9), (begin, end));
            Assert.Equal(0, m_sdk.m_GetVideoParam(id, ref width, ref height, ref rate));
            Assert.Equal((352, 288, 25), (width, height, rate));
            // Both queries fail for IDs that name no player.
            Assert.Equal(-1, m_sdk.m_GetPlayTime(id + 1));
            Assert.Equal(-1, m_sdk.m_GetVideoParam(-1, ref width, ref height, ref rate));
        }

        [Fact]
        public void VersionNamesStandIn()
        {
            SDK_VERSION version = new SDK_VERSION();
            Assert.Equal(0, m_sdk.m_GetVersion(ref version));
            Assert.Equal(1, version.m_usMajorVersion);
            Assert.Contains("stand-in", version.m_cVerInfo);
        }
    }
}
