/* Stand-in for the Windows user32.dll entry points that no Windows Forms call replaces. Mono loads
   it as libuser32.so for [DllImport("user32.dll")]; there is no foreground lock to lift here. */
int AllowSetForegroundWindow(int processId)
{
    (void)processId;
    return 1;
}
