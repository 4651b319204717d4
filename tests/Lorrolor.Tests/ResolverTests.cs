/*
 * Exercises Resolver.Default: instance and type registrations, with and without a name, resolving
 * back the same or a new object, and refusing a second registration for the same type and name.
 * Unknown types and names resolve to null. Two tests cover resolving from inside a constructor and
 * two threads resolving a singleton for the first time at once, where the Slow class holds its
 * constructor open to force the overlap.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lorrolor.Core;
using Xunit;

namespace Lorrolor.Tests
{
    /// <summary>
    /// Resolver.Default lives for the whole run, so every test registers types of its own.
    /// </summary>
    public class ResolverTests
    {
        interface IGreeter { }
        class Greeter : IGreeter { }
        class Counter { }
        interface IRefused { }
        class Refused : IRefused { }
        interface IUnknown { }
        interface INamedByType { }
        class NamedByType : INamedByType { }
        class Inner { }
        class Outer
        {
            /// <summary>
            /// Resolving from inside a constructor that the resolver is itself running checks that
            /// resolving can nest.
            /// </summary>
            public Outer() { this.Inner = Resolver.Default.Resolve<Inner>(); }
            public Inner Inner { get; }
        }
        class Slow
        {
            public static readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
            /// <summary>
            /// With only one constructor running, SignalAndWait times out after 500 ms and the
            /// constructor returns anyway; two overlapping constructors pass the barrier at once
            /// and give two instances.
            /// </summary>
            static readonly Barrier SecondConstructor = new Barrier(2);
            public Slow()
            {
                Entered.Set();
                // A second constructor running at the same time meets this one here at once.
                SecondConstructor.SignalAndWait(TimeSpan.FromMilliseconds(500));
            }
        }

        [Fact]
        public void RegisteredInstanceResolvesBackUnnamedAndNamedApart()
        {
            var unnamed = new Greeter();
            var named = new Greeter();
            Resolver.Default.Register<IGreeter>(unnamed);
            Resolver.Default.Register<IGreeter>(named, "second");

            Assert.Same(unnamed, Resolver.Default.Resolve<IGreeter>());
            Assert.Same(named, Resolver.Default.Resolve<IGreeter>("second"));
        }

        [Fact]
        public void TypeRegistrationSharesOneInstanceOrCreatesOneEachTime()
        {
            Resolver.Default.Register<Counter>(typeof(Counter));
            // The third argument false asks for a new instance on each resolve; the unnamed
            // registration above shares one instance.
            Resolver.Default.Register<Counter>(typeof(Counter), "each", false);

            Assert.Same(Resolver.Default.Resolve<Counter>(), Resolver.Default.Resolve<Counter>());
            Assert.NotSame(Resolver.Default.Resolve<Counter>("each"), Resolver.Default.Resolve<Counter>("each"));
        }

        [Fact]
        public void SecondRegistrationIsRefusedAndUnknownResolvesToNull()
        {
            Resolver.Default.Register<IRefused>(new Refused());
            Resolver.Default.Register<IRefused>(new Refused(), "name");

            // A type registration for a type and name that already hold an instance is refused in
            // the same way.
            Assert.Throws<ArgumentException>(() => Resolver.Default.Register<IRefused>(typeof(Refused)));
            Assert.Throws<ArgumentException>(() => Resolver.Default.Register<IRefused>(typeof(Refused), "name"));
            Assert.Null(Resolver.Default.Resolve<IUnknown>());
            Assert.Null(Resolver.Default.Resolve<IRefused>("missing"));
        }

        [Fact]
        public void RegistersByTypeName()
        {
            // The concrete type is given as an assembly-qualified name string and is loaded when
            // the name is resolved.
            Resolver.Default.Register<INamedByType>(typeof(NamedByType).AssemblyQualifiedName, "byName");

            Assert.IsType<NamedByType>(Resolver.Default.Resolve<INamedByType>("byName"));
        }

        [Fact]
        public void ResolvedClassMayResolveAnotherInItsConstructor()
        {
            Resolver.Default.Register<Inner>(typeof(Inner));
            Resolver.Default.Register<Outer>(typeof(Outer));

            Assert.Same(Resolver.Default.Resolve<Inner>(), Resolver.Default.Resolve<Outer>().Inner);
        }

        [Fact]
        public void ConcurrentFirstResolvesOfASingletonShareOneInstance()
        {
            Resolver.Default.Register<Slow>(typeof(Slow));

            // LongRunning gives each resolve its own thread, so the second one can start while the
            // first is still blocked in the Slow constructor.
            Func<Task<Slow>> resolve = () => Task.Factory.StartNew(() => Resolver.Default.Resolve<Slow>(), TaskCreationOptions.LongRunning);
            var first = resolve();
            // The second resolve starts only after the first has entered the constructor, so both
            // are first resolves that overlap in time.
            Assert.True(Slow.Entered.Wait(TimeSpan.FromSeconds(5)));
            var second = resolve();

            // Result blocks until both resolves finish; the test passes only if the second one
            // returned the instance that the first one built.
            Assert.Same(first.Result, second.Result);
        }
    }
}
