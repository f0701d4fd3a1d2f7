// Stand-in for the device's compact framework assembly Microsoft.WindowsCE.Forms: a MessageWindow
// that receives the messages which coredll's PostMessage posts to its Hwnd, and the Message that
// carries them. It keeps only the members that the SDK calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public int Msg { get; set; }
    }

    /// <summary>
    /// A window that only receives messages. Each message posted to Hwnd is queued and handed to
    /// WndProc on the window's own pump thread, one at a time, in the order posted, never inside
    /// PostMessage itself. Dispose stops the pump.
    /// </summary>
    public class MessageWindow : IDisposable
    {
        private delegate void WindowQueue(uint msg);

        // The registration calls are the coredll stand-in's own, not the device's.
        [DllImport("coredll.dll")]
        private static extern IntPtr CoreStub_RegisterWindow(WindowQueue queue);

        [DllImport("coredll.dll")]
        private static extern void CoreStub_UnregisterWindow(IntPtr hWnd);

        private readonly Queue<Message> messages = new Queue<Message>();
        // Kept in a field so that the delegate lives as long as native code may call it.
        private readonly WindowQueue queue;
        private readonly IntPtr hwnd;
        private bool disposed;

        public MessageWindow()
        {
            queue = Enqueue;
            hwnd = CoreStub_RegisterWindow(queue);

            Thread pump = new Thread(Pump);
            pump.IsBackground = true;
            pump.Start();
        }

        public IntPtr Hwnd
        {
            get
            {
                return hwnd;
            }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        public void Dispose()
        {
            CoreStub_UnregisterWindow(hwnd);
            lock (messages)
            {
                disposed = true;
                Monitor.Pulse(messages);
            }
        }

        private void Enqueue(uint msg)
        {
            lock (messages)
            {
                messages.Enqueue(new Message { Msg = (int)msg });
                Monitor.Pulse(messages);
            }
        }

        private void Pump()
        {
            while (true)
            {
                Message m;
                lock (messages)
                {
                    while (messages.Count == 0 && !disposed)
                    {
                        Monitor.Wait(messages);
                    }
                    if (disposed)
                    {
                        return;
                    }
                    m = messages.Dequeue();
                }
                WndProc(ref m);
            }
        }
    }
}
