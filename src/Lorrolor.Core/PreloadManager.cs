/*
 * Finds every loaded type assignable to IPreload the first time Default is touched, and records
 * for each one whether its PreloadAttribute asks for the UI thread. Load walks that list. For each
 * item it creates the implementation through its parameterless constructor, then schedules the
 * object's own Load in one of two ways: on the IDispatcher resolved from Resolver.Default at
 * background priority, or on a thread-pool task. Load only schedules this work and returns without
 * waiting for any preload to finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lorrolor.Utils;
namespace Lorrolor.Core
{
    /// <summary>
    /// Preload管理器
    /// </summary>
    public class PreloadManager
    {
        #region Nested Classes

        /// <summary>
        /// Preload元素
        /// </summary>
        class PreloadItem
        {
            /// <summary>
            /// Created on the first Load and kept, so calling Load on the manager again reuses the
            /// same instance and runs its Load a second time.
            /// </summary>
            private IPreload m_preload;
            private bool m_useUIThread;

            #region Properties

            /// <summary>
            /// 是否使用UI线程
            /// </summary>
            public bool UseUIThread
            {
                get { return m_useUIThread; }
                private set { m_useUIThread = value; }
            }

            private Type m_type;

            /// <summary>
            /// 类型
            /// </summary>
            public Type Type
            {
                get { return m_type; }
                private set { m_type = value; }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// 初始化PreloadItem
            /// </summary>
            /// <param name="type">Preload类型</param>
            /// <param name="useUIThread">是否使用UI线程.</param>
            public PreloadItem(Type type, bool useUIThread)
            {
                UseUIThread = useUIThread;
                Type = type;
            }

            #endregion

            #region Methods

            /// <summary>
            /// 加载
            /// </summary>
            public void Load()
            {
                if (m_preload == null)
                {
                    // Activator needs a public parameterless constructor on the type; the cached
                    // result is used by every later Load.
                    m_preload = Activator.CreateInstance(Type) as IPreload;
                }

                if (m_preload == null)
                    return;

                if (UseUIThread)
                {
                    // Requires that an IDispatcher was registered in Resolver.Default before this
                    // runs, because Resolve returns null for an unregistered type.
                    Resolver.Default.Resolve<IDispatcher>().BeginInvoke(DispatcherPriority.Background, new Action(LoadPreload));
                }
                else
                {
                    // The task is not stored, so this method neither waits for it nor observes its
                    // exceptions.
                    Task.Factory.StartNew(LoadPreload);
                }

            }

            private void LoadPreload()
            {
                m_preload.Load();
            }

            #endregion
        }
        #endregion

        #region Fields

        static PreloadManager @default;
        readonly List<PreloadItem> items;

        #endregion

        #region Properties

        /// <summary>
        /// 获取默认的PreloadManager
        /// </summary>
        public static PreloadManager Default
        {
            get { return @default; }
        }

        #endregion

        #region Constructors

        static PreloadManager()
        {
            @default = new PreloadManager();
        }

        private PreloadManager()
        {
            var componentType = typeof(IPreload);
            var componentAttributeType = typeof(PreloadAttribute);

            // Runs only once per process, from the static constructor. AsParallel is applied
            // without AsOrdered, so the list order, and the order in which Load schedules items,
            // is not guaranteed to match the order LoadTypes returns.
            items = Lorrolor.Utils.AssemblyManager.Default.LoadTypes()
                .Where(u => componentType.IsAssignableFrom(u))
                .Select(u =>
                {
                    // Inherited attributes count, so a subclass of an attributed preload takes the
                    // base's UseUIThread setting; a type with no attribute runs on a background
                    // task.
                    var attr = u.GetCustomAttributes(componentAttributeType, true).FirstOrDefault() as PreloadAttribute;
                    if (attr != null)
                    {
                        return new PreloadItem(u, attr.UseUIThread);
                    }
                    return new PreloadItem(u, false);
                }).AsParallel().ToList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// 加载
        /// </summary>
        public void Load()
        {
            // Scheduling happens one item at a time on the calling thread, but the preloads may
            // then run concurrently and finish in any order.
            this.items.ForEach(u => u.Load());
        }

        #endregion
    }
}
