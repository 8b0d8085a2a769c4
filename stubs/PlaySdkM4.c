/* PlaySdkM4 stand-in: a plain replacement for the Windows player SDK (a decoder and
   renderer, not rebuilt) so the project's code runs on Linux. Nothing is decoded or
   drawn: a frame is 1024 bytes of input, the video is 352x288 at 25 frames a second,
   and a thread ticks every 40 ms to move the players that play. 0 is success, -1 failure. */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define MAXP 64
#define MAXZ 16
#define FRM 1024
#define W 352
#define H 288
#define FPS 25

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { unsigned short major, minor, build; char *info; } SDK_VERSION;
typedef void (*EndFun)(int);
enum { FREE, FILEP, STREAM, VOD };

typedef struct
{
    int kind, frames, pos, playing, step, every, tick, over, audio, ndraw;
    long bytes, bufsz;
    RECT rect, *draw, zoom[MAXZ];
    int zused[MAXZ];
} Player;

static Player g_p[MAXP];
static pthread_mutex_t g_mu = PTHREAD_MUTEX_INITIALIZER;
static pthread_t g_thread;
static int g_up, g_cpu, g_veState, g_msg;
static unsigned short g_volume;
static void *g_wnd, *g_veCallBack;
static EndFun g_end;

#define LOCK pthread_mutex_lock(&g_mu)
#define RET(_r) do { int r_ = (_r); pthread_mutex_unlock(&g_mu); return r_; } while (0)
/* locks and finds player _id, or returns -1 */
#define PLAYER(_id) Player *p; LOCK; if (_id < 0 || _id >= MAXP || !(p = &g_p[_id])->kind) RET(-1)

/* frames in _bytes of input: a last, partial frame counts */
static int Frames(long _bytes) { return (int)((_bytes + FRM - 1) / FRM); }
static int Last(Player *_p) { return _p->frames > 0 ? _p->frames - 1 : 0; }
static int Clamp(Player *_p, int _f) { return _f < 0 ? 0 : _f > Last(_p) ? Last(_p) : _f; }
static int ValidRect(const RECT *_r) { return _r->right > _r->left && _r->bottom > _r->top; }
static void Move(Player *_p, int _playing, int _step, int _every)
{
    _p->playing = _playing; _p->step = _step; _p->every = _every; _p->tick = 0;
}

static void *TickThread(void *_arg)
{
    int ended[MAXP], n, i;
    (void)_arg;
    for (;;)
    {
        usleep(40000);
        LOCK;
        if (!g_up)
        {
            pthread_mutex_unlock(&g_mu);
            return NULL;
        }
        for (i = n = 0; i < MAXP; i++)
        {
            Player *p = &g_p[i];
            if (!p->kind || !p->playing || ++p->tick < p->every) continue;
            p->tick = 0;
            p->pos = Clamp(p, p->pos + p->step);
            if (p->step < 0 && p->pos == 0) p->playing = 0;
            if (p->step > 0 && p->pos == Last(p) && p->frames > 0 && (p->kind == FILEP || p->over))
            {
                p->playing = 0;
                ended[n++] = i;
            }
        }
        EndFun fn = g_end;
        pthread_mutex_unlock(&g_mu);
        for (i = 0; fn && i < n; i++) fn(ended[i]);
    }
}

static int NewPlayer(int _kind, int _frames, long _bufsz)
{
    int i;
    for (i = 0; i < MAXP && g_p[i].kind; i++);
    if (!g_up || i == MAXP) return -1;
    memset(&g_p[i], 0, sizeof(Player));
    g_p[i].kind = _kind; g_p[i].frames = _frames; g_p[i].bufsz = _bufsz;
    Move(&g_p[i], 0, 1, 1);
    return i;
}

static void FreePlayer(Player *_p) { free(_p->draw); memset(_p, 0, sizeof(Player)); }

/* size of a readable file, or -1 */
static long FileSize(const char *_name)
{
    FILE *f = fopen(_name, "rb");
    long n = f && fseek(f, 0, SEEK_END) == 0 ? ftell(f) : -1;
    if (f) fclose(f);
    return n;
}

int TC_CreateSystem(void *_hWnd)
{
    LOCK;
    g_wnd = _hWnd;
    if (!g_up && pthread_create(&g_thread, NULL, TickThread, NULL) != 0) RET(-1);
    g_up = 1;
    RET(0);
}

int TC_DeleteSystem(void)
{
    int i;
    LOCK;
    if (!g_up) RET(-1);
    g_up = g_cpu = 0;
    for (i = 0; i < MAXP; i++) FreePlayer(&g_p[i]);
    pthread_mutex_unlock(&g_mu);
    pthread_join(g_thread, NULL);
    return 0;
}

int TC_CreatePlayerFromFile(void *_hWnd, const char *_name, int _downloadBufSz, int _fileTrueSz,
                            int *_nowSz, int _lastFrmNo, int *_completeFlag)
{
    long n = FileSize(_name), size = _fileTrueSz > 0 ? _fileTrueSz : n;
    LOCK;
    RET(n > 0 ? NewPlayer(FILEP, Frames(size), 0) : -1);
}

int TC_DeletePlayer(int _id) { PLAYER(_id); FreePlayer(p); RET(0); }
void TC_RegisterEventMsg(void *_hWnd, unsigned _msg) { LOCK; g_wnd = _hWnd; g_msg = _msg; pthread_mutex_unlock(&g_mu); }
int TC_RegisterNotifyPlayToEnd(EndFun _fn) { LOCK; g_end = _fn; RET(0); }

int TC_Play(int _id) { PLAYER(_id); Move(p, 1, 1, 1); RET(0); }
int TC_Pause(int _id) { PLAYER(_id); p->playing = 0; RET(0); }
int TC_Stop(int _id) { PLAYER(_id); p->playing = 0; p->pos = 0; RET(0); }
int TC_GoBegin(int _id) { PLAYER(_id); p->pos = 0; RET(0); }
int TC_GoEnd(int _id) { PLAYER(_id); p->pos = Last(p); RET(0); }
int TC_FastForward(int _id, int _n) { PLAYER(_id); Move(p, 1, _n, 1); RET(0); }
int TC_FastBackward(int _id) { PLAYER(_id); Move(p, 1, -1, 1); RET(0); }
int TC_SlowForward(int _id, int _n)
{
    PLAYER(_id);
    if (_n < 1) RET(-1);
    Move(p, 1, 1, _n);
    RET(0);
}
int TC_StepForward(int _id) { PLAYER(_id); p->playing = 0; p->pos = Clamp(p, p->pos + 1); RET(0); }
int TC_StepBackward(int _id) { PLAYER(_id); p->playing = 0; p->pos = Clamp(p, p->pos - 1); RET(0); }

int TC_Seek(int _id, int _frame)
{
    PLAYER(_id);
    if (_frame < 0 || _frame >= p->frames) RET(-1);
    p->pos = _frame;
    RET(0);
}
int TC_SeekEx(int _id, int _frame) { return TC_Seek(_id, _frame); }
int TC_Locate(int _id, int *_frame) { PLAYER(_id); *_frame = p->pos = Clamp(p, *_frame); RET(0); }

int TC_GetFrameCount(int _id) { PLAYER(_id); RET(p->frames); }
int TC_GetFrameRate(int _id) { PLAYER(_id); RET(FPS); }
int TC_GetPlayingFrameNum(int _id) { PLAYER(_id); RET(p->pos); }
int TC_GetPlayTime(int _id) { PLAYER(_id); RET(p->pos * 1000 / FPS); }
int TC_GetBeginEnd(int _id, int *_begin, int *_end) { PLAYER(_id); *_begin = 0; *_end = p->frames - 1; RET(0); }
int TC_GetVideoParam(int _id, int *_w, int *_h, int *_rate) { PLAYER(_id); *_w = W; *_h = H; *_rate = FPS; RET(0); }

int TC_GetVersion(SDK_VERSION *_ver)
{
    _ver->major = 1; _ver->minor = 0; _ver->build = 0;
    _ver->info = strdup("PlaySdkM4 stand-in (nothing is decoded or drawn)");
    return 0;
}

int TC_PlayAudio(int _id) { PLAYER(_id); p->audio = 1; RET(0); }
int TC_StopAudio(int _id) { PLAYER(_id); p->audio = 0; RET(0); }
int TC_SetAudioVolumn(unsigned short _volume) { LOCK; if (!g_up) RET(-1); g_volume = _volume; RET(0); }

int TC_SetPlayRect(int _id, RECT *_rect)
{
    PLAYER(_id);
    if (!ValidRect(_rect)) RET(-1);
    p->rect = *_rect;
    RET(0);
}
int TC_SetPlayRectEx(int _id, RECT *_rect, int _mask) { return TC_SetPlayRect(_id, _rect); }
int TC_DrawRect(int _id, RECT *_rects, int _count)
{
    int i;
    PLAYER(_id);
    for (i = 0; i < _count; i++) if (!ValidRect(&_rects[i])) RET(-1);
    if (_count < 0 || (_count && !(p->draw = realloc(p->draw, _count * sizeof(RECT))))) RET(-1);
    memcpy(p->draw, _rects, _count * sizeof(RECT));
    p->ndraw = _count;
    RET(0);
}

int TC_CaptureBmpPic(int _id, const char *_file)
{
    unsigned char head[54] = { 'B', 'M' };
    unsigned int v[] = { 54 + W * H * 3, 0, 54, 40, W, H };
    char *pixels;
    FILE *f;
    int ok;
    PLAYER(_id);
    pthread_mutex_unlock(&g_mu);
    memcpy(head + 2, v, sizeof(v));
    head[26] = 1; head[28] = 24;
    pixels = calloc(W * H, 3);
    f = fopen(_file, "wb");
    ok = f && pixels && fwrite(head, 54, 1, f) == 1 && fwrite(pixels, W * H * 3, 1, f) == 1;
    if (f && fclose(f) != 0) ok = 0;
    free(pixels);
    return ok ? 0 : -1;
}
int TC_CapturePic(int _id, unsigned char *_yuv)
{
    PLAYER(_id);
    memset(_yuv, 16, W * H);
    memset(_yuv + W * H, 128, W * H / 2);
    RET(0);
}

int TC_CreatePlayerFromStreamEx(void *_hWnd, unsigned char *_head, int _headSize, int _bufSize)
{
    LOCK;
    RET(_headSize > 0 ? NewPlayer(STREAM, 0, _bufSize) : -1);
}
int TC_CreatePlayerFromStream(void *_hWnd, unsigned char *_head, int _headSize) { return TC_CreatePlayerFromStreamEx(_hWnd, _head, _headSize, 0); }
int TC_CreatePlayerFromVoD(void *_hWnd, unsigned char *_head, int _headSize)
{
    LOCK;
    RET(_headSize > 0 ? NewPlayer(VOD, 0, 0) : -1);
}
/* bytes up to and including the frame on show */
static long Played(Player *_p) { long n = (_p->pos + 1L) * FRM; return _p->frames == 0 ? 0 : n < _p->bytes ? n : _p->bytes; }
int TC_PutStreamToPlayer(int _id, unsigned char *_data, int _size)
{
    PLAYER(_id);
    if (p->kind == FILEP || p->over || _size < 0 || (p->bufsz > 0 && p->bytes - Played(p) + _size > p->bufsz)) RET(-1);
    p->bytes += _size;
    p->frames = Frames(p->bytes);
    RET(0);
}
int TC_CleanStreamBuffer(int _id)
{
    PLAYER(_id);
    if (p->kind == FILEP) RET(-1);
    p->bytes = Played(p);
    p->frames = Frames(p->bytes);
    RET(0);
}
int TC_SetCleanVoDBuffer(int _id) { return TC_CleanStreamBuffer(_id); }
int TC_SetVoDPlayerOver(int _id)
{
    PLAYER(_id);
    if (p->kind != VOD) RET(-1);
    p->over = 1;
    RET(0);
}

int TC_AddEZoom(int _id, void *_hWnd, RECT *_rects, int _count)
{
    int z;
    PLAYER(_id);
    for (z = 0; z < MAXZ && p->zused[z]; z++);
    if (z == MAXZ) RET(-1);
    p->zused[z] = 1;
    p->zoom[z] = (RECT){ 0, 0, W, H };
    RET(z);
}
#define ZOOM(_id, _z) PLAYER(_id); if (_z < 0 || _z >= MAXZ || !p->zused[_z]) RET(-1)
int TC_SetEZoom(int _id, int _z, RECT *_rect)
{
    ZOOM(_id, _z);
    if (!ValidRect(_rect) || _rect->left < 0 || _rect->top < 0 || _rect->right > W || _rect->bottom > H) RET(-1);
    p->zoom[_z] = *_rect;
    RET(0);
}
int TC_ResetEZoom(int _id, int _z) { ZOOM(_id, _z); p->zoom[_z] = (RECT){ 0, 0, W, H }; RET(0); }
int TC_RemoveEZoom(int _id, int _z) { ZOOM(_id, _z); p->zused[_z] = 0; RET(0); }

int TC_StartMonitorCPU(void) { LOCK; if (!g_up) RET(-1); g_cpu = 1; RET(0); }
int TC_StopMonitorCPU(void) { LOCK; if (!g_up) RET(-1); g_cpu = 0; RET(0); }

/* appends frames _b to _e of _src to _out */
static int CopyFrames(FILE *_out, const char *_src, int _b, int _e)
{
    long size = FileSize(_src), len;
    char *buf;
    FILE *f;
    int ok;
    if (size <= 0 || _b < 0 || _b > _e || _e >= Frames(size) || !(f = fopen(_src, "rb"))) return -1;
    len = ((_e + 1L) * FRM < size ? (_e + 1L) * FRM : size) - _b * (long)FRM;
    buf = malloc(len);
    ok = buf && fseek(f, _b * (long)FRM, SEEK_SET) == 0 && fread(buf, len, 1, f) == 1 && fwrite(buf, len, 1, _out) == 1;
    free(buf);
    fclose(f);
    return ok ? 0 : -1;
}
int TC_Combine(const char *_save, const char *_src1, int _b1, int _e1, const char *_src2, int _b2, int _e2)
{
    FILE *f = fopen(_save, "wb");
    int r = f && CopyFrames(f, _src1, _b1, _e1) == 0 && (!_src2 || CopyFrames(f, _src2, _b2, _e2) == 0);
    if (f && fclose(f) != 0) r = 0;
    if (!r) remove(_save);
    LOCK;
    if (r) g_veState = 1;
    RET(r ? 0 : -1);
}
int TC_SegmentToFile(const char *_save, const char *_src, int _b, int _e) { return TC_Combine(_save, _src, _b, _e, NULL, 0, 0); }
int TC_RemoveAudio(const char *_save, const char *_src, int _b, int _e) { return TC_SegmentToFile(_save, _src, _b, _e); }
int TC_GetVEState(int *_state, int *_progress) { LOCK; *_state = g_veState; *_progress = g_veState * 100; RET(0); }
int TC_VECleanup(void) { LOCK; g_veState = 0; RET(0); }
int TC_VEAbort(void) { return 0; }
int TC_RegisterVECallBack(void *_fn) { LOCK; g_veCallBack = _fn; RET(0); }
