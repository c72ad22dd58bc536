/* Stand-in for user32.dll's PostMessage, which Mono lacks: it reports success and posts nothing,
   so nothing scrolls. Built into libuser32.so; skinLibrary.dll.config maps user32.dll to it. */
int PostMessage(void *hWnd, unsigned int msg, int wParam, int lParam)
{
    return 1;
}
