using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace VideoOS.Diagnostics.Tools.Core.Services
{
    /// <summary>
    /// Captures the debug output that processes on this machine write, with the id of the writing
    /// process. It listens as a debug-output viewer does: a process writing debug output waits for
    /// DBWIN_BUFFER_READY, puts its id and text into the shared DBWIN_BUFFER and signals
    /// DBWIN_DATA_READY. The Global\ names are those of session 0, where the services and their
    /// proxy processes run; creating them needs administrator rights. The objects get no access
    /// list (a null DACL) so that processes of any account can write to them.
    /// </summary>
    public static class DebugOutputCollector
    {
        #region Private Fields

        private const int BufferSize = 4096;
        private const uint PageReadWrite = 0x04;
        private const uint FileMapRead = 0x04;
        private const uint WaitObject0 = 0;
        private const uint StopCheckMilliseconds = 100;

        /// <summary>
        /// Each Start begins a new capture; a listener runs while the capture it began is the
        /// current one, so Stop ends it without waiting for it.
        /// </summary>
        private static int _capture;

        #endregion Private Fields

        #region Public Members

        /// <summary>
        /// Raised on the listener's thread with the writing process's id and its text as written.
        /// </summary>
        public static event Action<int, string> OnOutputDebugString;

        /// <summary>
        /// Creates the shared buffer and its events and starts listening on a thread of its own.
        /// Throws when they cannot be created.
        /// </summary>
        public static void Start()
        {
            int capture = Interlocked.Increment(ref _capture);
            IntPtr bufferReady = IntPtr.Zero, dataReady = IntPtr.Zero, buffer = IntPtr.Zero, view = IntPtr.Zero;
            IntPtr descriptor = Marshal.AllocHGlobal(64);
            try
            {
                if (!InitializeSecurityDescriptor(descriptor, 1) || !SetSecurityDescriptorDacl(descriptor, true, IntPtr.Zero, false))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                var attributes = new SecurityAttributes { Length = Marshal.SizeOf(typeof(SecurityAttributes)), SecurityDescriptor = descriptor };

                bufferReady = CreateEvent(ref attributes, false, false, "Global\\DBWIN_BUFFER_READY");
                dataReady = CreateEvent(ref attributes, false, false, "Global\\DBWIN_DATA_READY");
                buffer = CreateFileMapping(new IntPtr(-1), ref attributes, PageReadWrite, 0, BufferSize, "Global\\DBWIN_BUFFER");
                view = buffer == IntPtr.Zero ? IntPtr.Zero : MapViewOfFile(buffer, FileMapRead, 0, 0, new UIntPtr(BufferSize));
                if (bufferReady == IntPtr.Zero || dataReady == IntPtr.Zero || view == IntPtr.Zero)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            catch (Exception)
            {
                Close(bufferReady, dataReady, buffer, view);
                throw;
            }
            finally
            {
                Marshal.FreeHGlobal(descriptor);
            }

            var listener = new Thread(() => Listen(capture, bufferReady, dataReady, buffer, view))
            {
                IsBackground = true,
                Name = "DebugOutputCollector"
            };
            listener.Start();
        }

        /// <summary>
        /// Ends the capture. The listener closes the buffer and events itself within a moment;
        /// this does not wait for it, since a handler may be waiting for the caller's thread.
        /// </summary>
        public static void Stop()
        {
            Interlocked.Increment(ref _capture);
        }

        #endregion Public Members

        #region Private Methods

        private static void Listen(int capture, IntPtr bufferReady, IntPtr dataReady, IntPtr buffer, IntPtr view)
        {
            SetEvent(bufferReady);
            while (Volatile.Read(ref _capture) == capture)
            {
                if (WaitForSingleObject(dataReady, StopCheckMilliseconds) != WaitObject0)
                {
                    continue;
                }

                int processId = Marshal.ReadInt32(view);
                string text = Marshal.PtrToStringAnsi(view + 4);
                try
                {
                    OnOutputDebugString?.Invoke(processId, text);
                }
                catch (Exception ex)
                {
                    Logger.Logger.LogError("Unable to handle debug output of process {0}. Error: {1}", processId, ex);
                }
                SetEvent(bufferReady);
            }
            Close(bufferReady, dataReady, buffer, view);
        }

        private static void Close(IntPtr bufferReady, IntPtr dataReady, IntPtr buffer, IntPtr view)
        {
            if (view != IntPtr.Zero) UnmapViewOfFile(view);
            if (buffer != IntPtr.Zero) CloseHandle(buffer);
            if (dataReady != IntPtr.Zero) CloseHandle(dataReady);
            if (bufferReady != IntPtr.Zero) CloseHandle(bufferReady);
        }

        #endregion Private Methods

        #region Native

        [StructLayout(LayoutKind.Sequential)]
        private struct SecurityAttributes
        {
            public int Length;
            public IntPtr SecurityDescriptor;
            public bool InheritHandle;
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool InitializeSecurityDescriptor(IntPtr securityDescriptor, uint revision);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetSecurityDescriptorDacl(IntPtr securityDescriptor, bool daclPresent, IntPtr dacl, bool daclDefaulted);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateEvent(ref SecurityAttributes attributes, bool manualReset, bool initialState, string name);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateFileMapping(IntPtr file, ref SecurityAttributes attributes, uint protect, uint maximumSizeHigh, uint maximumSizeLow, string name);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr MapViewOfFile(IntPtr fileMapping, uint desiredAccess, uint fileOffsetHigh, uint fileOffsetLow, UIntPtr numberOfBytesToMap);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool UnmapViewOfFile(IntPtr baseAddress);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetEvent(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint WaitForSingleObject(IntPtr handle, uint milliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        #endregion Native
    }
}
