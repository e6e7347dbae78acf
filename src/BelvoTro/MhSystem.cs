namespace BelvoTro
{
    public static class MhSystem
    {
        /// <summary>
        /// Terminates the app process after needed permissions are denied
        /// </summary>
        public static void TerminateProcess()
        {
            // Android-only call that ends this process through its own PID.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
    }
}
