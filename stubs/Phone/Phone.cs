// Stand-in for the phone: the part of a phone the app needs and no more. It starts the app through
// MauiProgram.CreateMauiApp(), gives its elements headless handlers, shows each page as text and
// reads typing, taps, back and alert answers from its input. It holds no logic of the app.
using System.Collections.Concurrent;
using HRMSMobAapp;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

public static class Phone
{
    public static void Main() => Run(Console.In, Console.Out);

    // Commands: "Name=text" types into an Entry, "tap Name" taps a button, "back" presses back;
    // while an alert shows, the next line answers it.
    public static void Run(TextReader input, TextWriter output)
    {
        var looper = new Looper();
        SynchronizationContext.SetSynchronizationContext(looper);
        DispatcherProvider.SetCurrent(new PhoneDispatcher(looper));

        (AlertArguments Args, TaskCompletionSource<bool> Answer)? alert = null;
        var services = new PhoneServices(MauiProgram.CreateMauiApp().Services, (page, args) =>
        {
            output.WriteLine($"Alert: {args.Title}: {args.Message} [{string.Join("] [", new[] { args.Accept, args.Cancel }.OfType<string>())}]");
            alert = (args, new TaskCompletionSource<bool>());
            return alert.Value.Answer.Task;
        });
        var context = new MauiContext(services);
        var app = services.GetRequiredService<IApplication>();
        Attach(context, app, new ElementStub<IApplication>());
        var window = (Window)app.CreateWindow(null);
        Attach(context, window, new ElementStub<IWindow>());

        string? line = "";
        do
        {
            foreach (var element in Tree(window.Page!).Where(e => e.Handler == null))
                Attach(context, element, new ViewStub());
            if (alert is var (args, answer))
            {
                alert = null;
                answer.SetResult(line == args.Accept);
            }
            else if (line == "back")
            {
                if (!window.Page!.SendBackButtonPressed())
                    break;
            }
            else if (line.StartsWith("tap ") && Find(window, line[4..]) is IButton button)
                button.Clicked();
            else if (line.Split('=', 2) is [var name, var text] && Find(window, name) is Entry entry)
                entry.Text = text;
            else if (line != "")
                output.WriteLine($"Unknown command: {line}");

            looper.Settle(() => alert != null);
            if (alert == null)
                Show(output, CurrentPage(window));
        }
        while ((line = input.ReadLine()) != null);
    }

    static Page CurrentPage(Window window) => window.Page is NavigationPage navigation ? navigation.CurrentPage : window.Page!;

    static Element? Find(Window window, string name) => Tree(CurrentPage(window)).FirstOrDefault(e => e.StyleId == name);

    static IEnumerable<VisualElement> Tree(VisualElement element, bool visibleOnly = false) =>
        visibleOnly && !element.IsVisible ? [] : ((IVisualTreeElement)element).GetVisualChildren()
            .OfType<VisualElement>().SelectMany(child => Tree(child, visibleOnly)).Prepend(element);

    static void Show(TextWriter output, Page page)
    {
        output.WriteLine($"== {page.GetType().Name}");
        foreach (var element in Tree(page, true))
        {
            var shown = element switch
            {
                Label label => label.Text,
                Entry entry => $"{entry.StyleId}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}",
                Button button => $"[{button.StyleId}] {button.Text}",
                ImageButton imageButton => $"[{imageButton.StyleId}] {(imageButton.Source as FileImageSource)?.File}",
                _ => null
            };
            if (shown != null)
                output.WriteLine(shown);
        }
    }

    static void Attach(IMauiContext context, IElement element, IElementHandler handler)
    {
        handler.SetMauiContext(context);
        element.Handler = handler;
    }
}

// Runs posted work on the phone's one UI thread and counts the async void handlers still running.
sealed class Looper : SynchronizationContext
{
    readonly BlockingCollection<Action> _work = new();
    int _running;

    public override void Post(SendOrPostCallback callback, object? state) => _work.Add(() => callback(state));

    public override void OperationStarted() => Interlocked.Increment(ref _running);

    public override void OperationCompleted()
    {
        Interlocked.Decrement(ref _running);
        Post(_ => { }, null);
    }

    // Runs work until nothing is queued and no handler is still running, or one waits on an alert.
    public void Settle(Func<bool> alertShown)
    {
        while (_work.Count > 0 || (_running > 0 && !alertShown()))
            _work.Take()();
    }
}

sealed class PhoneDispatcher(Looper looper) : IDispatcher, IDispatcherProvider
{
    public bool IsDispatchRequired => SynchronizationContext.Current != looper;

    public bool Dispatch(Action action)
    {
        looper.Post(_ => action(), null);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => Dispatch(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => throw new NotSupportedException();

    public IDispatcher GetForCurrentThread() => this;
}

// The app's services, plus the phone's alert dialog under the key that Page.DisplayAlert looks up.
sealed class PhoneServices(IServiceProvider services, Func<Page, AlertArguments, Task<bool>> alert) : IKeyedServiceProvider
{
    public object? GetService(Type serviceType) => services.GetService(serviceType);

    public object? GetKeyedService(Type serviceType, object? serviceKey) =>
        Equals(serviceKey, "Microsoft.Maui.Controls.DisplayAlert") ? alert : ((IKeyedServiceProvider)services).GetKeyedService(serviceType, serviceKey);

    public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
        GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType}");
}

sealed class ElementStub<T>() : ElementHandler<T, object>(new PropertyMapper<T, ElementStub<T>>()) where T : class, IElement
{
    protected override object CreatePlatformElement() => new();
}

// Serves every page and control; as a NavigationPage's handler it finishes each navigation at once.
sealed class ViewStub() : ViewHandler<IView, object>(new PropertyMapper<IView, ViewStub>(), Commands)
{
    static readonly CommandMapper<IView, ViewStub> Commands = new()
    {
        ["RequestNavigation"] = (handler, view, request) =>
            ((IStackNavigation)view).NavigationFinished(((NavigationRequest)request!).NavigationStack)
    };

    protected override object CreatePlatformView() => new();
}
