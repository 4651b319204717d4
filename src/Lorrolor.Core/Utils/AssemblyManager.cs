using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lorrolor.Utils
{
    /// <summary>
    /// 程序集管理器
    /// </summary>
    public class AssemblyManager
    {
        static readonly AssemblyManager @default = new AssemblyManager();

        /// <summary>
        /// 获取默认的AssemblyManager
        /// </summary>
        public static AssemblyManager Default
        {
            get { return @default; }
        }

        private AssemblyManager()
        {
        }

        /// <summary>
        /// 获取应用程序已加载程序集中可以创建的类（非接口、非抽象）
        /// </summary>
        /// <returns>类型集合</returns>
        public IEnumerable<Type> LoadTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(GetTypes)
                .Where(u => u.IsClass && !u.IsAbstract && !u.ContainsGenericParameters);
        }

        /// <summary>
        /// An assembly whose types cannot all be loaded gives the ones that it can.
        /// </summary>
        private static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(u => u != null);
            }
        }
    }
}
