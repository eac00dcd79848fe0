/*
 * Stops a second copy of the program from running. The static field builds an instance when the
 * class is first used. That instance creates a named system-wide mutex and takes ownership of it.
 * If the mutex already exists, it shows a message box and ends the process with code 0.
 */
using UnityEngine;

using System.Runtime.InteropServices;
using System.Threading;

public class SingleProcess
{
    [DllImport("Kernel32.dll", EntryPoint = "ExitProcess")]
    public static extern int ExitProcess(uint code);

    [DllImport("User32.dll", EntryPoint = "MessageBoxW", CharSet = CharSet.Unicode)]
    public static extern int MessageBoxW(int hwnd, string text, string title, uint uType);

    private Mutex m_mutex;

    public SingleProcess()
    {
        SingleFilter();
    }

    void SingleFilter()
    {
        bool createNew = false;
        m_mutex = new Mutex(true, "RobomasterClient", out createNew);
        if(!createNew)
        {
            MessageBoxW(0, "Client Already Exist", "Warning", 0);
            ExitProcess(0);
        }
    }

    public static SingleProcess singleProcess = new SingleProcess();
}
