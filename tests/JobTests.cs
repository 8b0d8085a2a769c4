/*
 * Checks the SDK's side features on small generated files: audio and volume, display and zoom
 * rectangles, snapshots, stream and VoD players, file editing, CPU monitoring and message posting.
 * Most tests open a player through the base helper. As the assertions show, each 1024 bytes of
 * file makes one frame of a 352x288 picture. Success reads as 0 and failure as -1.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CSharpPlayerDemo.Tests
{
    public class JobTests : SdkTest
    {
        private static RECT Rect(int _left, int _top, int _right, int _bottom)
        {
            return new RECT { left = _left, top = _top, right = _right, bottom = _bottom };
        }

        [Fact]
        public void AudioSwitchesAndVolumeNeedPlayerAndSystem()
        {
            int id = Open(10);
            Assert.Equal(0, m_sdk.m_PlayAudio(id));
            Assert.Equal(0, m_sdk.m_StopAudio(id));
            // id + 1 names no player, because only one player was opened on this fresh system.
            Assert.Equal(-1, m_sdk.m_PlayAudio(id + 1));
            Assert.Equal(0, m_sdk.m_SetAudioVolumn(50));
            m_sdk.m_DeleteSystem();
            Assert.Equal(-1, m_sdk.m_SetAudioVolumn(50));
        }

        [Fact]
        public void DisplayRectsMustBeNonEmpty()
        {
            int id = Open(10);
            // flat has top equal to bottom, so its height is 0.
            RECT good = Rect(0, 0, 100, 80), flat = Rect(0, 10, 100, 10);
            Assert.Equal(0, m_sdk.m_SetPlayRect(id, ref good));
            Assert.Equal(0, m_sdk.m_SetPlayRectEx(id, ref good, 1));
            Assert.Equal(-1, m_sdk.m_SetPlayRect(id, ref flat));
            Assert.Equal(0, m_sdk.m_DrawRect(id, ref good, 1));
            Assert.Equal(-1, m_sdk.m_DrawRect(id, ref flat, 1));
            // With a last argument of 0, DrawRect accepts even the flat rectangle.
            Assert.Equal(0, m_sdk.m_DrawRect(id, ref flat, 0));
        }

        [Fact]
        public void SnapshotsAreBlackPictures()
        {
            int id = Open(10);
            string bmp = Path.Combine(m_dir, "shot.bmp");
            Assert.Equal(0, m_sdk.m_CaptureBmpPic(id, bmp));
            byte[] data = File.ReadAllBytes(bmp);
            // A 24-bit BMP of 352x288 is a 54-byte header plus 352*288*3 = 304128 pixel bytes; the
            // asserts read the width at offset 18 and the bit count at offset 28 of that header.
            Assert.Equal(54 + 352 * 288 * 3, data.Length);
            Assert.Equal((byte)'B', data[0]);
            Assert.Equal(352, BitConverter.ToInt32(data, 18));
            Assert.Equal(24, data[28]);
            Assert.All(data.Skip(54), _b => Assert.Equal(0, _b));
            // Saving into a directory that does not exist fails.
            Assert.Equal(-1, m_sdk.m_CaptureBmpPic(id, Path.Combine(m_dir, "no", "shot.bmp")));
            // 352*288*3/2 = 152064 bytes holds a full-size luma plane followed by two quarter-size
            // chroma planes, so index 352*288 - 1 is the last luma byte and 352*288 the first
            // chroma byte.
            byte[] yuv = new byte[352 * 288 * 3 / 2];
            Assert.Equal(0, m_sdk.m_CapturePic(id, yuv));
            Assert.Equal(16, yuv[352 * 288 - 1]);
            Assert.Equal(128, yuv[352 * 288]);
        }

        [Fact]
        public void StreamGrowsWithDataAndNeverPlaysPastIt()
        {
            byte[] head = new byte[40], data = new byte[3 * 1024];
            // A header length of 0 is refused.
            Assert.Equal(-1, m_sdk.m_CreatePlayerFromStream(IntPtr.Zero, head, 0));
            int id = m_sdk.m_CreatePlayerFromStream(IntPtr.Zero, head, head.Length);
            Assert.Equal(0, m_sdk.m_PutStreamToPlayer(id, data, data.Length));
            // 3 KB of data gives 3 frames, numbered 0 to 2.
            Assert.Equal(3, m_sdk.m_GetFrameCount(id));
            m_sdk.m_Play(id);
            // Playback halts on frame 2, the last frame received, until more data arrives.
            WaitFor(() => m_sdk.m_GetPlayingFrameNum(id) == 2);
            // Another 3 KB makes 6 frames, so play continues up to frame 5.
            m_sdk.m_PutStreamToPlayer(id, data, data.Length);
            WaitFor(() => m_sdk.m_GetPlayingFrameNum(id) == 5);
            m_sdk.m_Pause(id);
            m_sdk.m_SeekEx(id, 1);
            // With the position at frame 1, cleaning leaves a count of 2, one more than the
            // current index; the VoD test below shows the same at frame 0.
            Assert.Equal(0, m_sdk.m_CleanStreamBuffer(id));
            Assert.Equal(2, m_sdk.m_GetFrameCount(id));
            // This player takes a limit of 4 KB: the first 3 KB fits, but a second 3 KB would make
            // 6 KB and is refused.
            int ex = m_sdk.m_CreatePlayerFromStreamEx(IntPtr.Zero, head, head.Length, 4 * 1024);
            Assert.Equal(0, m_sdk.m_PutStreamToPlayer(ex, data, data.Length));
            Assert.Equal(-1, m_sdk.m_PutStreamToPlayer(ex, data, data.Length));
        }

        [Fact]
        public void VoDEndsOnlyWhenOver()
        {
            // Registering the callback and clearing the shared list first makes m_ended hold only
            // this test's notifications.
            m_sdk.m_RegisterNotifyPlayToEnd(m_playEndFun);
            m_ended.Clear();
            byte[] head = new byte[40], data = new byte[2 * 1024];
            int id = m_sdk.m_CreatePlayerFromVoD(IntPtr.Zero, head, head.Length);
            m_sdk.m_PutStreamToPlayer(id, data, data.Length);
            m_sdk.m_Play(id);
            WaitFor(() => m_sdk.m_GetPlayingFrameNum(id) == 1);
            // Two 2 KB puts make 4 frames, 0 to 3; once the player is marked over, further data is
            // refused and playback runs to frame 3 and ends.
            m_sdk.m_PutStreamToPlayer(id, data, data.Length);
            Assert.Equal(0, m_sdk.m_SetVoDPlayerOver(id));
            Assert.Equal(-1, m_sdk.m_PutStreamToPlayer(id, data, data.Length));
            WaitFor(() => m_ended.Contains(id));
            Assert.Equal(3, m_sdk.m_GetPlayingFrameNum(id));
            m_sdk.m_Seek(id, 0);
            Assert.Equal(0, m_sdk.m_SetCleanVoDBuffer(id));
            // After the seek to frame 0, the clean leaves a count of 1.
            Assert.Equal(1, m_sdk.m_GetFrameCount(id));
        }

        [Fact]
        public void ZoomWindowsShowPartsWithinPicture()
        {
            int id = Open(10);
            // part lies inside the 352x288 picture, while outside reaches x = 400, past the width
            // of 352.
            RECT zoom = Rect(0, 0, 100, 100), part = Rect(10, 10, 176, 144), outside = Rect(200, 100, 400, 200);
            Assert.Equal(0, m_sdk.m_AddEZoom(id, IntPtr.Zero, ref zoom, 1));
            // Each add returns the next zoom index, 0 and then 1.
            Assert.Equal(1, m_sdk.m_AddEZoom(id, IntPtr.Zero, ref zoom, 1));
            Assert.Equal(0, m_sdk.m_SetEZoom(id, 1, part));
            Assert.Equal(-1, m_sdk.m_SetEZoom(id, 1, outside));
            Assert.Equal(0, m_sdk.m_ResetEZoom(id, 1));
            Assert.Equal(0, m_sdk.m_RemoveEZoom(id, 0));
            Assert.Equal(-1, m_sdk.m_ResetEZoom(id, 0));
            // Index 7 was never added.
            Assert.Equal(-1, m_sdk.m_SetEZoom(id, 7, part));
            // After index 0 was removed, a new add gets index 0 again.
            Assert.Equal(0, m_sdk.m_AddEZoom(id, IntPtr.Zero, ref zoom, 1));
        }

        [Fact]
        public void EditingWritesChosenFrames()
        {
            // 5000 bytes make frames 0 to 4, the last one only 904 bytes long.
            string src = NewFile("src.sdv", 5000), save = Path.Combine(m_dir, "out.sdv");
            byte[] source = File.ReadAllBytes(src);
            int state = -1, progress = -1;
            m_sdk.m_VECleanup();
            m_sdk.m_GetVEState(ref state, ref progress);
            Assert.Equal((0, 0), (state, progress));
            // Frames 1 to 4 inclusive, so the copy is everything after the first 1024 bytes.
            Assert.Equal(0, m_sdk.m_SegmentToFile(save, src, 1, 4));
            Assert.Equal(source.Skip(1024), File.ReadAllBytes(save));
            m_sdk.m_GetVEState(ref state, ref progress);
            // After a finished job the state reads 1 with progress 100, against 0 and 0 after
            // VECleanup.
            Assert.Equal((1, 100), (state, progress));
            Assert.Equal(0, m_sdk.m_RemoveAudio(save, src, 0, 0));
            Assert.Equal(source.Take(1024), File.ReadAllBytes(save));
            // The output is frame 4 of the first source followed by frames 0 and 1 of the second,
            // which here is the same file.
            Assert.Equal(0, m_sdk.m_Combine(save, src, 4, 4, src, 0, 1));
            Assert.Equal(source.Skip(4096).Concat(source.Take(2048)), File.ReadAllBytes(save));
            // Fails for a reversed range, and next for frame 5, past the last frame 4.
            Assert.Equal(-1, m_sdk.m_SegmentToFile(save, src, 3, 2));
            Assert.Equal(-1, m_sdk.m_SegmentToFile(save, src, 0, 5));
            Assert.Equal(-1, m_sdk.m_Combine(save, src, 0, 0, Path.Combine(m_dir, "none.sdv"), 0, 0));
            Assert.Equal(-1, m_sdk.m_SegmentToFile(Path.Combine(m_dir, "no", "out.sdv"), src, 0, 0));
            Assert.Equal(0, m_sdk.m_VEAbort());
            Assert.Equal(0, m_sdk.m_RegisterVECallBack(IntPtr.Zero));
        }

        [Fact]
        public void CpuMonitorNeedsSystem()
        {
            Assert.Equal(0, m_sdk.m_StartMonitorCPU());
            Assert.Equal(0, m_sdk.m_StopMonitorCPU());
            m_sdk.m_DeleteSystem();
            Assert.Equal(-1, m_sdk.m_StartMonitorCPU());
            Assert.Equal(-1, m_sdk.m_StopMonitorCPU());
        }

        [Fact]
        public void PostMessageNeedsWindow()
        {
            // With the same message and parameters, a nonzero handle is accepted and IntPtr.Zero
            // is refused.
            Assert.True(m_sdk.m_MyPostMessage(new IntPtr(1), 0x400, 0, 0));
            Assert.False(m_sdk.m_MyPostMessage(IntPtr.Zero, 0x400, 0, 0));
        }
    }
}
