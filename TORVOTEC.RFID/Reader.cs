/*
 * Owns the native reader session: the constructor opens the API and reader port 1, gives the
 * handle to Actions and RFIDParams, and registers a trigger callback. The native callback and
 * Actions.Read do not raise events themselves. They post messages to a hidden message window,
 * whose WndProc calls TriggerCallback or ReaderCallback, and these raise TriggerNotify and
 * ReadNotify. Releasing the trigger posts both a trigger message and a read message. The Info busy
 * flag is shared with Actions, and GetNextReaderData returns the ReaderData used by the last
 * Actions.Read.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;
using TORVOTEC.Exceptions;

namespace TORVOTEC.RFID
{
    public class Reader
    {
        internal struct SystemTime
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        public delegate void TriggerEventHandler(Object sender, TriggerEventArgs e);

        public event System.EventHandler ReadNotify;

        public event TriggerEventHandler TriggerNotify;

        /// <summary>
        /// Hidden message window that receives the messages posted by TRIGGER_MSG and READ_MSG;
        /// the two ids below must match the values those methods post.
        /// </summary>
        internal class ReaderMessageWindow : MessageWindow
        {
            public const int WM_DOTNET_READ = 0x3046;
            public const int WM_DOTNET_TRIGGER = 0x3047;

            Reader CurrentReader;

            public ReaderMessageWindow(Reader r)
            {
                CurrentReader = r;
            }

            /// <summary>
            /// Handles the two ids and then passes every message, these included, on to the base
            /// handler.
            /// </summary>
            protected override void WndProc(ref Message msg)
            {


                switch (msg.Msg)
                {
                    case WM_DOTNET_READ:
                        {
                            CurrentReader.ReaderCallback();
                            break;
                        }
                    case WM_DOTNET_TRIGGER:
                        {
                            CurrentReader.TriggerCallback();
                            break;
                        }
                    default:
                        break;
                }


                base.WndProc(ref msg);
            }
        }

        private ReaderMessageWindow PrvMessageWindow;

        private Actions prvActions;
        internal Info pInfo;
        private RFIDParams pParameters;
        private Version pVersion;

        /// <summary>
        /// Written by RFID_EnableTriggerCallback through a pinned pointer.
        /// </summary>
        private int phTrigger;
        /// <summary>
        /// Native reader handle written by RFID_Open and RFID_OpenReader through a pinned pointer;
        /// Actions and RFIDParams receive copies of it.
        /// </summary>
        internal int hReader;

        private delegate int TriggerCallbackHandler(int lParam);

        Tag PrvGetTmpConfig;
        /// <summary>
        /// Keeps the delegate passed to native code referenced for the life of the Reader, so the
        /// garbage collector cannot reclaim it while the native side may still call it.
        /// </summary>
        TriggerCallbackHandler PrvTriggerButtonHandler;

        /// <summary>
        /// Trigger state from the last callback: true after a press (lParam 1) and false after a
        /// release.
        /// </summary>
        internal bool Pressed_Flag;

        [DllImport("RFIDAPI32.dll")]
        private static extern unsafe int RFID_Open(int* hReader);

        [DllImport("RFIDAPI32.dll")]
        private static extern unsafe int RFID_Close(int* hReader);

        [DllImport("RFIDAPI32.dll")]
        private static extern unsafe int RFID_CloseReader(int* hReader);

        [DllImport("RFIDAPI32.dll")]
        private static extern unsafe int RFID_OpenReader(int* hReader, int i);

        [DllImport("RFIDAPI32.dll")]
        private static extern unsafe int RFID_EnableTriggerCallback(int* phTrigger, int hReader, bool bFlag, TriggerCallbackHandler pTr, int dwTriggerMask);

        [DllImport("coredll.dll")]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        char[] szFlashFileNameParam = new char[260];

        /// <summary>
        /// Builds the helper objects and the message window first, so the Dispose on the error path
        /// has a window to destroy, and then opens the device. Any nonzero native result ends in an
        /// OperationFailureException that carries that code.
        /// </summary>
        public Reader()
        {
            //Try to create an instance of the ReaderMessageWindow
            if (PrvMessageWindow == null)
            {
                PrvMessageWindow = new ReaderMessageWindow(this); 
            }
            
            //Create an instance of the Actions instances
            if (prvActions == null)
            {
                prvActions = new Actions(this);
            }

            //Create an instance of the Info instances
            if (pInfo == null)
            {
                pInfo = new Info(this);
            }

            //Create an instance of the Parameters instances
            if (pParameters == null)
            {
                pParameters = new RFIDParams(this);
            }

            //Create an instance of the Version instances
            if (pVersion == null)
            {
                pVersion = new Version();
            }

            
            // Opening takes two steps: port 1 is opened only if RFID_Open returned 0.
            int result = RFID_Open();
                        
            if (result == 0)
                result = OpenReader(1);

            // Without an open reader no call can work: release what was opened and the window, and
            // report the failure.
            if (result != 0)
            {
                Dispose();
                throw new OperationFailureException("RFID: the reader could not be opened, result " + result, result);
            }

            // The Actions and Parameters objects make their native calls on the open reader.
            prvActions.hReader = hReader;
            pParameters.hReader = hReader;

            // Must be set before registration, because RFID_EnableTriggerCallback hands this field
            // to native code.
            PrvTriggerButtonHandler = TriggerButtonCallbackFnc;

            //Enable Trigger Callback
            RFID_EnableTriggerCallback();

            prvActions.PrvWin32Tag = new Actions.TYPE_TAG();
            PrvGetTmpConfig = new Tag();
        }


        /// <summary>
        /// Closes the API and the reader through hReader and destroys the message window;
        /// Actions.Dispose also reaches this method.
        /// </summary>
        public void Dispose()
        {
            RFID_Close();

            RFID_CloseReader();

            PrvMessageWindow.Dispose();
        }

        public Actions Actions
        {
            get
            {
                return prvActions;
            }
        }

        public Info Info
        {
            get
            {
                return pInfo;
            }
        }

        public RFIDParams Parameters
        {
            get
            {
                return pParameters;
            }
        }

        public Version Version
        {
            get
            {
                return pVersion;
            }
        }

        /// <summary>
        /// Clears the busy flag and returns the ReaderData passed to the last Actions.Read, or null
        /// if Read has not run yet. It is the caller's own object, not a copy.
        /// </summary>
        public ReaderData GetNextReaderData()
        {
            pInfo.PrvIsBusy = false;
            return prvActions.CurrentReaderData;
        }

        private int OpenReader(int port)
        {
            return RFID_OpenReaderWrapper(port);
        }

        #region Wrapper Stubs .NET <=> Native

        /// <summary>
        /// Each of these wrappers pins hReader so the native call can write the handle into it.
        /// </summary>
        private unsafe int RFID_Open()
        {
            fixed (int* i = &hReader)
            {
                return RFID_Open(i);
            }
        }

        private unsafe void RFID_Close()
        {
            fixed (int* i = &hReader)
            {
                RFID_Close(i);
            }
        }

        private unsafe void RFID_CloseReader()
        {
            fixed (int* i = &hReader)
            {
                RFID_CloseReader(i);
            }
        }

        private unsafe int RFID_OpenReaderWrapper(int port)
        {
            fixed (int* i = &hReader)
            {
                return RFID_OpenReader(i, port);
            }
        }

        private unsafe void RFID_EnableTriggerCallback()
        {
            fixed (int* i = &phTrigger)
            {
                RFID_EnableTriggerCallback(i, hReader, true, PrvTriggerButtonHandler, 1);
            }
        }
        #endregion //API Wrapper Stubs .NET <=> Native


        #region EVENT_HANDLER
        /// <summary>
        /// PostMessage returns at once; the event is raised later, when the window processes the
        /// message.
        /// </summary>
        internal void TRIGGER_MSG()
        {
            PostMessage(PrvMessageWindow.Hwnd, ReaderMessageWindow.WM_DOTNET_TRIGGER, 0, 0);
        }

        internal void READ_MSG()
        {
             PostMessage(PrvMessageWindow.Hwnd, ReaderMessageWindow.WM_DOTNET_READ, 0, 0);
        }

        /// <summary>
        /// Native trigger callback: lParam 1 marks a press and any other value a release. On a
        /// release the trigger message is posted before the read message, so TriggerNotify handlers
        /// run before ReadNotify handlers. It returns 0 in every case.
        /// </summary>
        int TriggerButtonCallbackFnc(int lParam)
        {
            if (lParam == 1)
            {
                Pressed_Flag = true;
                TRIGGER_MSG();
            }
            else
            {
                Pressed_Flag = false;
                TRIGGER_MSG();
                READ_MSG();
            }

            return (0);
        }
        #endregion //EVENT_HANDLER

        /// <summary>
        /// Only the last delegate in the invocation list is invoked, and the event is then set to
        /// that single delegate, which removes any earlier subscribers. The arguments follow
        /// Pressed_Flag: a press gives new state STAGE2 and previous state RELEASED, and a release
        /// gives the reverse.
        /// </summary>
        private void TriggerCallback()
        {
            TriggerEventHandler HandlerTmp = null;

            if (TriggerNotify != null)
            {

                Delegate[] delegateArray = TriggerNotify.GetInvocationList();
                foreach (TriggerEventHandler delegateMethod in delegateArray)
                {
                    HandlerTmp = delegateMethod;
                }

                TriggerEventArgs args;

                if (Pressed_Flag)
                {
                    args = new TriggerEventArgs(TriggerState.STAGE2, TriggerState.RELEASED);
                }
                else
                {
                    args = new TriggerEventArgs(TriggerState.RELEASED, TriggerState.STAGE2);
                }

                if (HandlerTmp != null)
                    HandlerTmp(this, args);

                TriggerNotify = HandlerTmp;
            }

        }

        /// <summary>
        /// Follows the pattern of TriggerCallback: only the most recently added ReadNotify handler
        /// runs, with EventArgs.Empty, and afterwards the event holds only that handler.
        /// </summary>
        private void ReaderCallback()
        {
            EventHandler HandlerTmp = null;

            if (ReadNotify != null)
            {

                Delegate[] delegateArray = ReadNotify.GetInvocationList();
                foreach (EventHandler delegateMethod in delegateArray)
                {
                    HandlerTmp = delegateMethod;
                }

                if (HandlerTmp != null)
                    HandlerTmp(this, EventArgs.Empty);

                ReadNotify = HandlerTmp;
            }

        }

    }
}
