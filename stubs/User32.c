/* User32 stand-in: PostMessage for Linux, where there are no windows to post to.
   A message for a non-zero window handle is accepted (1); a zero handle is refused (0). */
int PostMessage(void *_hWnd, int _msg, int _wParam, int _lParam)
{
    return _hWnd != 0;
}
