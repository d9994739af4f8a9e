/*
 * Creates an object from a type name and calls its public methods by name through reflection. The
 * constructor resolves the type and builds one instance with its parameterless constructor. If
 * either step fails, it throws a new exception that names the class and wraps the cause. Both
 * InvokeMethod overloads look the method up on every call and run it on that one instance. They
 * log and swallow failures, so a caller gets null or default(T) whether the method is missing, the
 * call throws, or it simply returned that value.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Quant.Core.Utils;

namespace Quant.Core.Assembly
{
    /// <summary>
    /// 动态代理类
    /// </summary>
    public class DynamicProxy
    {
        private object _instance = null;
        private Type _classType = null;

        /// <summary>
        /// 由类名构造一个动态代理
        /// </summary>
        public DynamicProxy(string className)
        {
            try
            {
                // For an unknown name GetType returns null, so CreateInstance then throws and the
                // catch below wraps it.
                _classType = Type.GetType(className);
                _instance = Activator.CreateInstance(_classType);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Failed to create instance for class \"{0}\"", className), e);
            }
        }

        public object InvokeMethod(string name, object[] parameters)
        {
            object obj = null;
            try
            {
                MethodInfo method = _classType.GetMethod(name);
                if (method != null)
                {
                    obj = method.Invoke(_instance, parameters);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(string.Format("Execute method \"{0}\" failed, parameters: {1}", name, string.Join(", ", parameters)), e);
            }
            return obj;
        }

        public T InvokeMethod<T>(string name, object[] parameters)
        {
            T obj = default(T);
            try
            {
                // GetMethod throws if the name has overloads, and that is logged like any other
                // failure.
                MethodInfo method = _classType.GetMethod(name);
                if (method != null)
                {
                    // A result that cannot be cast to T throws here, and the caller receives
                    // default(T).
                    obj = (T)method.Invoke(_instance, parameters);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error(string.Format("Execute method \"{0}\" failed, parameters: {1}", name, string.Join(", ", parameters)), e);
            }
            return obj;
        }
    }
}
