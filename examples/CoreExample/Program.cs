using System;
using System.Threading;
using Lorrolor.Core;

namespace CoreExample
{
    /// <summary>
    /// A service that the example registers and resolves back.
    /// </summary>
    public class Greeting
    {
        public string Text => "hello from a resolved service";
    }

    /// <summary>
    /// Found and run by PreloadManager.Default.Load().
    /// </summary>
    public class ExamplePreload : IPreload
    {
        public void Load()
        {
            Console.WriteLine("Preload: ExamplePreload.Load ran");
            Program.Pending.Signal();
        }
    }

    /// <summary>
    /// Does the caller's part: registers a dispatcher, then uses the Resolver, the MessageBus, the
    /// PreloadManager and a DelayTimer, and waits until the message, the preload and the timer
    /// have printed.
    /// </summary>
    public static class Program
    {
        public static readonly CountdownEvent Pending = new CountdownEvent(3);

        public static void Main()
        {
            Resolver.Default.Register<IDispatcher>(new ConsoleDispatcher());

            Resolver.Default.Register<Greeting>(typeof(Greeting));
            Console.WriteLine("Resolver: " + Resolver.Default.Resolve<Greeting>().Text);

            MessageBus.Default.AddListener("example", OnMessage);
            MessageBus.Default.SendMessage("example", "greeting", "hello", 42);

            PreloadManager.Default.Load();

            using (var timer = new DelayTimer(() =>
            {
                Console.WriteLine("DelayTimer: the action ran once, 500 ms after the last of three resets");
                Pending.Signal();
            }))
            {
                timer.Reset();
                timer.Reset();
                timer.Reset();
                Pending.Wait(TimeSpan.FromSeconds(10));
            }
        }

        static void OnMessage(object sender, MessageEventArgs e)
        {
            Console.WriteLine($"MessageBus: key={e.Key} message={e.Message} data={e.Data}");
            Pending.Signal();
        }
    }
}
