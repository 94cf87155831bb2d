// Stand-in for the XNA Framework 3.1: Guide, the Xbox Live guide; boxes and the marketplace print a line.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static bool _simulateTrialMode = true;

        /// <summary>
        /// Stand-in switch: true (the default) plays as an unpaid trial. Only a test sets it false.
        /// </summary>
        public static bool SimulateTrialMode
        {
            get { return _simulateTrialMode; }
            set { _simulateTrialMode = value; }
        }

        public static bool IsTrialMode
        {
            get { return _simulateTrialMode; }
        }

        /// <summary>
        /// Prints "message box: title: text". Nobody answers, so the box is closed at once: the
        /// callback, if any, is called before this returns.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("message box: " + title + ": " + text);

            MessageBoxResult result = new MessageBoxResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        /// <summary>
        /// Prints "marketplace: " and the player.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("marketplace: " + player);
        }

        /// <summary>
        /// A message box that has already closed.
        /// </summary>
        class MessageBoxResult : IAsyncResult
        {
            object _state;
            ManualResetEvent _waitHandle;

            public MessageBoxResult(object state)
            {
                _state = state;
            }

            public object AsyncState
            {
                get { return _state; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    if (_waitHandle == null)
                        _waitHandle = new ManualResetEvent(true);
                    return _waitHandle;
                }
            }

            public bool CompletedSynchronously
            {
                get { return true; }
            }

            public bool IsCompleted
            {
                get { return true; }
            }
        }
    }
}
