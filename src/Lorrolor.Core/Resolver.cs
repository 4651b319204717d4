/*
 * Keeps a process-wide registry, reached through Default, that maps a requested type T to a way of
 * producing an object: either one cached object per registration or a new object on every Resolve.
 * Registrations live in two independent tables. The unnamed one is keyed by T, and the named one
 * is keyed by T and then by name, so an unnamed registration is never found by a named Resolve and
 * the reverse also holds. Register methods change the tables inside WriteInvoke and Resolve
 * methods read them inside ReadInvoke, both inherited from LockableObject. Registering an existing
 * key throws ArgumentException instead of replacing the earlier entry.
 */
using System;
using System.Collections.Generic;
using Lorrolor.Utils;
namespace Lorrolor.Core
{
    /// <summary>
    /// 对象定位器
    /// </summary>
    public class Resolver : LockableObject
    {
        #region Nested Classes

        /// <summary>
        /// 对象解析器
        /// </summary>
        class ObjectResolver
        {
            /// <summary>
            /// The concrete type to build; the base Resolve makes a new instance through its public
            /// parameterless constructor on every call.
            /// </summary>
            Type type;

            #region Properties

            /// <summary>
            /// 获取类型
            /// </summary>
            public Type Type
            {
                get { return type; }
                private set { type = value; }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// 初始化新的ObjectResolver
            /// </summary>
            /// <param name="type">类型</param>
            public ObjectResolver(Type type) 
            {
                this.type = type;
            }

            #endregion

            #region Methods

            /// <summary>
            /// 解析对象
            /// </summary>
            /// <returns>解析后的对象</returns>
            public virtual object Resolve()
            {
                return Activator.CreateInstance(Type);
            }

            #endregion
        }
        /// <summary>
        /// Hands back one cached object on every Resolve, either supplied up front or created from
        /// Type on first use.
        /// </summary>
        class SingletonResolver : ObjectResolver
        {
            object instance;
            #region Constructors

            /// <summary>
            /// 初始化新的SingletonResolver
            /// </summary>
            /// <param name="type">类型</param>
            public SingletonResolver(Type type)
                : base(type)
            {

            }

            /// <summary>
            /// Type stays null here, and Register rejects a null instance before reaching this
            /// constructor, so Resolve returns the given object without creating one.
            /// </summary>
            public SingletonResolver(object instance)
                : base(null)
            {
                this.instance = instance;
            }

            #endregion

            #region Methods

            /// <summary>
            /// 解析对象
            /// </summary>
            /// <returns>解析后的对象</returns>
            public override object Resolve()
            {
                // The instance is created lazily on the first call, and later calls return that
                // same object. Resolve runs under the shared read lock, so concurrent first calls
                // are serialized here and only one of them creates it.
                lock (this)
                {
                    if (instance == null)
                    {
                        instance = Activator.CreateInstance(Type);
                    }
                    return instance;
                }
            }

            #endregion
        }
        #endregion

        #region Fields

        static readonly Resolver @default;
        /// <summary>
        /// Named registrations, looked up first by requested type and then by registration name;
        /// the inner dictionary for a type is created by the first named Register for that type.
        /// </summary>
        readonly Dictionary<Type, Dictionary<string, ObjectResolver>> resolvers;
        /// <summary>
        /// Unnamed registrations, at most one per requested type.
        /// </summary>
        readonly Dictionary<Type, ObjectResolver> defaultResolvers;

        #endregion

        #region Properties

        /// <summary>
        /// 获取默认的Resolver
        /// </summary>
        public static Resolver Default
        {
            get { return @default; }
        }

        #endregion

        #region Constructors

        static Resolver()
        {
            @default = new Resolver();
        }

        private Resolver()
        {
            resolvers = new Dictionary<Type, Dictionary<string, ObjectResolver>>();
            defaultResolvers = new Dictionary<Type, ObjectResolver>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// 解析对象
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <returns>解析后的对象</returns>
        public T Resolve<T>()
        {
            return ReadInvoke(() =>
            {
                ObjectResolver item;
                // An unregistered T yields default(T) rather than an exception: null for reference
                // types, 0 for int.
                if (!defaultResolvers.TryGetValue(typeof(T), out item))
                    return default(T);
                // The cast throws InvalidCastException if the registered type does not derive from
                // or implement T, because no Register overload checks this.
                return (T)item.Resolve();
            });
        }

        /// <summary>
        /// 解析对象
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="name">注册的名称</param>
        /// <returns>解析后的对象</returns>
        public T Resolve<T>(string name)
        {
            // An empty name is rejected with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            return ReadInvoke(() =>
            {
                Dictionary<string, ObjectResolver> r = null;
                // A type with no named registrations and an unknown name under a known type both
                // fall back to default(T).
                if (!resolvers.TryGetValue(typeof(T), out r))
                    return default(T);
                ObjectResolver item;
                if (!r.TryGetValue(name, out item))
                    return default(T);
                return (T)item.Resolve();
            });
        }

        /// <summary>
        /// 注册实例
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="instance">对象实例</param>
        public void Register<T>(T instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            var resolveType = typeof(T);
            this.WriteInvoke(() =>
            {
                // This check makes a second unnamed registration for the same T throw, whether the
                // earlier one was an instance or a type.
                if (defaultResolvers.ContainsKey(resolveType))
                    throw new ArgumentException();
                // Resolving T returns this exact object every time.
                defaultResolvers[resolveType] = new SingletonResolver(instance);
            });

        }

        /// <summary>
        /// 注册实例
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="type">实例类型</param>
        /// <param name="isSingleton">是否单例</param>
        public void Register<T>(Type type, bool isSingleton=true)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            var resolveType = typeof(T);
            this.WriteInvoke(() =>
            {
                if (defaultResolvers.ContainsKey(resolveType))
                    throw new ArgumentException();
                // With isSingleton true, which is the default, the first Resolve creates one
                // object and caches it; with false, every Resolve builds a fresh object.
                if (isSingleton)
                {
                    defaultResolvers[resolveType] = new SingletonResolver(type);
                }
                else
                {
                    defaultResolvers[resolveType] = new ObjectResolver(type);
                }
            });

        }

        /// <summary>
        /// 注册实例
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="typeName">实例类型</param>
        /// <param name="isSingleton">是否单例</param>
        public void Register<T>(string typeName, bool isSingleton = true)
        {
            if (string.IsNullOrEmpty(typeName))
                throw new ArgumentNullException("typeName");

            // Type.GetType returns null for a name it cannot find, such as a type in another
            // assembly given without its assembly name. That null then surfaces as an
            // ArgumentNullException for "type" from the overload called here.
            Register<T>(Type.GetType(typeName), isSingleton);
        }
        /// <summary>
        /// 注册实例
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="instance">对象实例</param>
        /// <param name="name">注册名称</param>
        public void Register<T>(T instance, string name)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            var resolveType = typeof(T);
            this.WriteInvoke(() =>
            {
                Dictionary<string, ObjectResolver> r = null;
                // The first named registration for a requested type creates its inner dictionary.
                if (resolvers.TryGetValue(resolveType, out r) == false)
                {
                    r = new Dictionary<string, ObjectResolver>();
                    resolvers[resolveType] = r;
                }
                // Duplicates are judged per type and name, so the same name may be used under two
                // different T.
                if (r.ContainsKey(name))
                    throw new ArgumentException();
                // Resolving T with this name returns this exact object every time.
                r[name] = new SingletonResolver(instance);
            });

        }

        /// <summary>
        /// 注册实例
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="type">实例类型</param>
        /// <param name="name">注册名称</param>
        /// <param name="isSingleton">是否单例</param>
        public void Register<T>(Type type, string name, bool isSingleton = true)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            var resolveType = typeof(T);
            this.WriteInvoke(() =>
            {
                Dictionary<string, ObjectResolver> r = null;
                if (resolvers.TryGetValue(resolveType, out r) == false)
                {
                    r = new Dictionary<string, ObjectResolver>();
                    resolvers[resolveType] = r;
                }
                if (r.ContainsKey(name))
                    throw new ArgumentException();

                // Same rule as the unnamed overload: a singleton is created on the first Resolve
                // and cached, otherwise a new object is built per call.
                if (isSingleton)
                {
                    r[name] = new SingletonResolver(type);
                }
                else
                {
                    r[name] = new ObjectResolver(type);
                }
            });

        }
        /// <summary>
        /// 注册实例
        /// </summary>
        /// <typeparam name="T">目标类型</typeparam>
        /// <param name="typeName">实例类型</param>
        /// <param name="name">注册名称</param>
        /// <param name="isSingleton">是否单例</param>
        public void Register<T>(string typeName, string name, bool isSingleton = true)
        {
            if (string.IsNullOrEmpty(typeName))
                throw new ArgumentNullException("typeName");
            
            // An unresolvable typeName turns into null here and is reported as an
            // ArgumentNullException for "type".
            Register<T>(Type.GetType(typeName), name, isSingleton);
        }
        #endregion
    }
}
