// Stand-in for the maker's Z-Wave library: the result and token of an operation run on a device.
using System;
using System.Threading;
using ZWave.Devices;

namespace ZWave
{
    public interface IActionItem
    {
    }

    public class ActionResult
    {
        public ActionStates State { get; set; } = ActionStates.None;
        public bool IsStateCompleted { get { return State == ActionStates.Completed; } }
        public string TraceLog { get; set; } = "";

        public static implicit operator bool(ActionResult result)
        {
            return result != null && result.IsStateCompleted;
        }
    }

    /// <summary>
    /// An operation that runs in the background: it ends with a state (completed, failed, expired, cancelled) and its result.
    /// </summary>
    public class ActionToken : IActionItem
    {
        private readonly ManualResetEventSlim _done = new ManualResetEventSlim(false);
        private readonly Action<IActionItem> _completedCallback;
        public ActionStates State { get; private set; } = ActionStates.Running;
        public ActionResult Result { get; protected set; }
        public object CustomObject { get; set; }
        public bool IsStateActive { get { return State == ActionStates.Running; } }

        public ActionToken(ActionResult result, Action<IActionItem> completedCallback = null)
        {
            Result = result;
            Result.State = ActionStates.Running;
            _completedCallback = completedCallback;
        }

        /// <summary>
        /// Ends the operation with the given state; later calls change nothing.
        /// </summary>
        public bool SetCompleted(ActionStates state)
        {
            lock (_done)
            {
                if (_done.IsSet)
                {
                    return false;
                }
                State = state;
                Result.State = state;
                _done.Set();
            }
            _completedCallback?.Invoke(this);
            return true;
        }

        public void Complete()
        {
            SetCompleted(ActionStates.Completed);
        }

        public ActionResult WaitCompletedSignal()
        {
            _done.Wait();
            return Result;
        }

        public bool WaitCompletedSignal(int timeoutMs)
        {
            return _done.Wait(timeoutMs);
        }

        /// <summary>
        /// Runs work in the background; it returns the state the operation ends in. A timeout of 0 or less waits
        /// for the work alone, else the operation expires when the time is up.
        /// </summary>
        public static CustomToken Start(ActionResult result, Func<CustomToken, ActionStates> work, int timeoutMs = 0, Action<IActionItem> completedCallback = null)
        {
            CustomToken token = new CustomToken(result, completedCallback);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                ActionStates state;
                try
                {
                    state = work(token);
                }
                catch (Exception ex)
                {
                    token.Result.TraceLog += ex.Message;
                    state = ActionStates.Failed;
                }
                token.SetCompleted(state);
            });
            if (timeoutMs > 0)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    if (!token.WaitCompletedSignal(timeoutMs))
                    {
                        token.SetCompleted(ActionStates.Expired);
                    }
                });
            }
            return token;
        }

        /// <summary>
        /// An operation that has ended already.
        /// </summary>
        public static CustomToken Done(ActionResult result, bool isCompleted)
        {
            CustomToken token = new CustomToken(result);
            token.SetCompleted(isCompleted ? ActionStates.Completed : ActionStates.Failed);
            return token;
        }
    }

    public class CustomToken : ActionToken
    {
        public CustomToken(ActionResult result, Action<IActionItem> completedCallback = null)
            : base(result, completedCallback)
        {
        }
    }
}
