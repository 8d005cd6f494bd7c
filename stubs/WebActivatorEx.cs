// Stand-in for WebActivatorEx, which no registry here serves: its two attributes and what runs their methods.
using System;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class MethodAttribute : Attribute
    {
        private readonly Type type;
        private readonly string methodName;

        protected MethodAttribute(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        public void InvokeMethod()
        {
            // Looks up only a public method here, whereas WebActivatorEx also finds non-public
            // static ones.
            type.GetMethod(methodName).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : MethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : MethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    /// <summary>Runs this assembly's start methods before the application starts, and its shutdown methods when it unloads.</summary>
    public static class ActivationManager
    {
        public static void Run()
        {
            InvokeMethods<PreApplicationStartMethodAttribute>();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => InvokeMethods<ApplicationShutdownMethodAttribute>();
        }

        private static void InvokeMethods<T>() where T : MethodAttribute
        {
            // Reads attributes from this assembly alone, whereas WebActivatorEx also scans the
            // application's other assemblies.
            foreach (T attribute in typeof(ActivationManager).Assembly.GetCustomAttributes(typeof(T), false))
                attribute.InvokeMethod();
        }
    }
}
