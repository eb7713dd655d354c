/*
 * Captures the window of a running Android emulator and saves it as a numbered JPEG in the working
 * directory, then captures a bot window, if one is running, under the same number. Main picks the
 * first free number, looks up the processes by name and calls CaptureWindow, which stores the
 * image in the shared static screenShot field. Each save must come right after its capture,
 * because the next capture replaces that field.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.IO;

class ScreenCapture
{
    /// <summary>
    /// Field order mirrors the Win32 RECT that GetWindowRect fills, in screen coordinates.
    /// </summary>
    private struct Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    static Bitmap screenShot;

    [DllImport("user32.dll")]
    private static extern bool GetWindowRect(IntPtr hWnd, out Rect lpRect);

    [DllImport("user32.dll")]
    private static extern bool PrintWindow(IntPtr hWnd, IntPtr hDC, int nFlags);

    private static void Main()
    {
        Console.CursorVisible = false;

        Process[] proc;

        string[] processName = new string[2]
        {
            "Nox",
            "MEmu"
        };

        Process process = null;

        string fileName;

        int counter = 1;

        string fileNameBot;

        // Only the main name is checked for existence: with ss_001.jpg and ss_002.jpg present,
        // counter ends at 3 and both names use 003.
        while (true)
        {
            fileName = "ss_" + counter.ToString("000") + ".jpg";
            fileNameBot = "ss_" + counter.ToString("000") + "_bot.jpg";
            if (File.Exists(fileName)) { counter++; }
            else { break; }
        }

        // The first listed name with any running process wins, and proc[0] is taken from that
        // array.
        foreach (string str in processName)
        {
            proc = Process.GetProcessesByName(str);
            if (proc.Length > 0)
            {
                process = proc[0];
                break;
            }
        }

        if (process == null)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Emulator is not running...");
            // ExitCountdown calls Environment.Exit, so the bot capture below never runs when no
            // emulator was found.
            ExitCountdown();
        }
        else if (!CaptureWindow(process.MainWindowHandle, PixelFormat.Format24bppRgb))
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine("Emulator window was not found...");
        }
        else
        {
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.Write("Screenshot has been saved as ");
            Console.ForegroundColor = ConsoleColor.Green;
            Console.Write(fileName);
            Console.ForegroundColor = ConsoleColor.Gray;
            Console.WriteLine(" in the same directory...");
            Console.WriteLine("If the screenshot is blank, please try to run this exe as an administrator...");
            screenShot.Save(fileName, ImageFormat.Jpeg);
        }

        // Cleared so that, if no bot process is found, the emulator process is not captured a
        // second time as the bot.
        process = null;

        string[] processBot = new string[2]
        {
            "HustleCastleBOT",
            "ZeroCityBOT",
        };

        foreach (string str in processBot)
        {
            proc = Process.GetProcessesByName(str);
            if (proc.Length > 0)
            {
                process = proc[0];
                break;
            }
        }

        if (process != null && CaptureWindow(process.MainWindowHandle, PixelFormat.Format24bppRgb))
        {
            screenShot.Save(fileNameBot, ImageFormat.Jpeg);
        }

        ExitCountdown();
    }


    public static bool CaptureWindow(IntPtr hWnd, PixelFormat format)
    {
        Rect rect;
        // A process with no main window (hidden or still starting) has no rectangle to capture.
        if (!GetWindowRect(hWnd, out rect)) { return false; }
        // Size comes from the window edges; Left 100 and Right 900 give a width of 800 pixels.
        screenShot = new Bitmap(rect.Right - rect.Left, rect.Bottom - rect.Top, format);
        Graphics gfxBmp = Graphics.FromImage(screenShot);
        IntPtr hdcBitmap = gfxBmp.GetHdc();

        // Flags 0 asks the window to paint itself into the bitmap's device context; the return
        // value is not checked.
        PrintWindow(hWnd, hdcBitmap, 0);

        // The HDC is released before Graphics is disposed and before the bitmap is saved.
        gfxBmp.ReleaseHdc(hdcBitmap);
        gfxBmp.Dispose();
        return true;
    }

    public static void ExitCountdown()
    {
        Console.ForegroundColor = ConsoleColor.Gray;
        Console.WriteLine();
        for (int i = 5; i > 0; i--)
        {
            // Moving the cursor back to column 0 rewrites the same line each second, counting 5
            // down to 1.
            Console.CursorLeft = 0;
            Console.Write("Exiting in {0} sec...", i);
            Thread.Sleep(1000);
        }
        Environment.Exit(0);
    }
}
