using System;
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
            public Outer() { this.Inner = Resolver.Default.Resolve<Inner>(); }
            public Inner Inner { get; }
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
            Resolver.Default.Register<Counter>(typeof(Counter), "each", false);

            Assert.Same(Resolver.Default.Resolve<Counter>(), Resolver.Default.Resolve<Counter>());
            Assert.NotSame(Resolver.Default.Resolve<Counter>("each"), Resolver.Default.Resolve<Counter>("each"));
        }

        [Fact]
        public void SecondRegistrationIsRefusedAndUnknownResolvesToNull()
        {
            Resolver.Default.Register<IRefused>(new Refused());
            Resolver.Default.Register<IRefused>(new Refused(), "name");

            Assert.Throws<ArgumentException>(() => Resolver.Default.Register<IRefused>(typeof(Refused)));
            Assert.Throws<ArgumentException>(() => Resolver.Default.Register<IRefused>(typeof(Refused), "name"));
            Assert.Null(Resolver.Default.Resolve<IUnknown>());
            Assert.Null(Resolver.Default.Resolve<IRefused>("missing"));
        }

        [Fact]
        public void RegistersByTypeName()
        {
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
    }
}
