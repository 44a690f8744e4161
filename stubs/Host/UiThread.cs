// Part of the stand-in for the phone: its one UI thread. Work that the app dispatches or awaits is
// queued here and run on the thread that runs the host's commands.
using Microsoft.Maui.Dispatching;

namespace Host;

/// <summary>The UI thread's queue; it also counts the app's async void methods still running.</summary>
sealed class UiThread : SynchronizationContext
{
    readonly Queue<(SendOrPostCallback Work, object? State)> queue = new();
    readonly Thread thread = Thread.CurrentThread;
    int running;

    public bool IsCurrent => Thread.CurrentThread == thread;

    public override SynchronizationContext CreateCopy() => this;

    public override void Post(SendOrPostCallback d, object? state)
    {
        lock (queue)
        {
            queue.Enqueue((d, state));
            Monitor.PulseAll(queue);
        }
    }

    public override void Send(SendOrPostCallback d, object? state)
    {
        if (IsCurrent) d(state);
        else base.Send(d, state);
    }

    public override void OperationStarted() => Interlocked.Increment(ref running);

    public override void OperationCompleted()
    {
        lock (queue)
        {
            Interlocked.Decrement(ref running);
            Monitor.PulseAll(queue);
        }
    }

    public void Delayed(TimeSpan delay, Action action)
    {
        OperationStarted();
        Task.Delay(delay).ContinueWith(_ => Post(_ =>
        {
            OperationCompleted();
            action();
        }, null));
    }

    /// <summary>
    /// Runs the queued work until the queue is empty and no async work of the app is running (or
    /// it waits for the phone's speech to end), or until nothing has happened for the time given.
    /// </summary>
    public void RunUntilIdle(TimeSpan quiet)
    {
        while (true)
        {
            (SendOrPostCallback Work, object? State) item;
            lock (queue)
            {
                while (queue.Count == 0)
                {
                    if (Volatile.Read(ref running) <= 0 || PrintedSpeech.IsSpeaking || !Monitor.Wait(queue, quiet)) return;
                }
                item = queue.Dequeue();
            }
            item.Work(item.State);
        }
    }
}

sealed class UiDispatcher(UiThread ui) : IDispatcher, IDispatcherProvider
{
    public bool IsDispatchRequired => !ui.IsCurrent;

    public bool Dispatch(Action action)
    {
        ui.Post(_ => action(), null);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        ui.Delayed(delay, action);
        return true;
    }

    public IDispatcherTimer CreateTimer() => new UiTimer(this);

    public IDispatcher? GetForCurrentThread() => this;

    sealed class UiTimer(UiDispatcher dispatcher) : IDispatcherTimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning { get; private set; }
        public event EventHandler? Tick;

        public void Start()
        {
            if (IsRunning) return;
            IsRunning = true;
            Next();
        }

        public void Stop() => IsRunning = false;

        void Next() => dispatcher.DispatchDelayed(Interval, () =>
        {
            if (!IsRunning) return;
            Tick?.Invoke(this, EventArgs.Empty);
            if (IsRepeating) Next(); else IsRunning = false;
        });
    }
}
