// Stand-in of Android's main thread (Android.OS.Looper): one thread that runs what is posted to
// it in order, and is the synchronization context of the code it runs, so awaits come back to it.
// When its queue runs empty it calls its idle handlers, as Android's MessageQueue does. It counts the
// async void methods started on it that have not finished, such as a page's load awaiting the server.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public sealed class Looper : SynchronizationContext
    {
        public static Looper MainLooper { get; } = new Looper();

        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly List<Action> idleHandlers = new List<Action>();
        List<TaskCompletionSource<bool>> idleWaiters = new List<TaskCompletionSource<bool>>();
        readonly Thread thread;
        int operations;

        Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsCurrentThread => Thread.CurrentThread == thread;

        public void Post(Action action) => queue.Add(action);

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Run(() => { d(state); return true; }).Wait();

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        /// <summary>
        /// Whether async void methods started on the main thread are still running.
        /// </summary>
        public bool HasPendingOperations => Volatile.Read(ref operations) > 0;

        public void AddIdleHandler(Action handler) => Post(() => idleHandlers.Add(handler));

        /// <summary>
        /// Completes the next time the queue has run empty and the idle handlers have run.
        /// </summary>
        public Task WhenIdle()
        {
            var waiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() => idleWaiters.Add(waiter));
            return waiter.Task;
        }

        public Task<T> Run<T>(Func<T> function)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try { result.SetResult(function()); }
                catch (Exception e) { result.SetException(e); }
            });
            return result.Task;
        }

        public Task Run(Func<Task> function) => Run<Task>(function).Unwrap();

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                if (!queue.TryTake(out var action))
                {
                    foreach (var handler in idleHandlers)
                        Execute(handler);
                    var waiters = idleWaiters;
                    idleWaiters = new List<TaskCompletionSource<bool>>();
                    waiters.ForEach(waiter => waiter.SetResult(true));
                    action = queue.Take();
                }
                Execute(action);
            }
        }

        static void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
            }
        }
    }

    public class Bundle
    {
    }
}
