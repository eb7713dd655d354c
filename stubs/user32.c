/* Stand-in for Windows' user32.dll, with only the two functions ScreenCapture calls. Under Mono
   every MainWindowHandle is 0, so there is one window, whatever the handle: its rectangle comes
   from WINDOW_RECT ("left,top,right,bottom", screen coordinates), and it is blank. */
#include <stdio.h>
#include <stdlib.h>

typedef struct { int left, top, right, bottom; } RECT;

int GetWindowRect(void *hWnd, RECT *lpRect)
{
    const char *rect = getenv("WINDOW_RECT");
    return rect != NULL && sscanf(rect, "%d,%d,%d,%d", &lpRect->left, &lpRect->top,
                                  &lpRect->right, &lpRect->bottom) == 4;
}

int PrintWindow(void *hWnd, void *hDC, int nFlags)
{
    return 1;
}
