// Stand-in for Ninject and Ninject.Web.Common, which no registry here serves: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Ninject.Activation;

namespace Ninject.Modules { }

namespace Ninject.Activation
{
    public interface IContext { }
}

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        BindingToSyntax<T> Bind<T>();
        object TryGet(Type type);
    }

    public class BindingToSyntax<T>
    {
        private readonly StandardKernel kernel;

        public BindingToSyntax(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            kernel.Bindings[typeof(T)] = () => kernel.TryGet(typeof(TImplementation));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            kernel.Bindings[typeof(T)] = () => method(kernel);
        }
    }

    // Builds a bound type through its binding, and any other class through its longest constructor, whose
    // parameters it builds the same way; an unbound interface or abstract class gives null.
    public class StandardKernel : IKernel, IContext
    {
        internal readonly Dictionary<Type, Func<object>> Bindings = new Dictionary<Type, Func<object>>();

        public BindingToSyntax<T> Bind<T>()
        {
            return new BindingToSyntax<T>(this);
        }

        public object TryGet(Type type)
        {
            Func<object> binding;
            if (Bindings.TryGetValue(type, out binding))
                return binding();
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (type.IsAbstract || type.ContainsGenericParameters || constructor == null)
                return null;
            var arguments = constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
            return arguments.Contains(null) ? null : constructor.Invoke(arguments);
        }

        public void Dispose()
        {
            Bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    // Holds the application's kernel and hands it to MVC, which asks it for each controller.
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel { get { return kernel; } }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(kernel.TryGet, type => new[] { kernel.TryGet(type) }.Where(s => s != null));
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    // Starts the kernel's IHttpModule for each HttpApplication.
    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            ((IHttpModule)new Bootstrapper().Kernel.TryGet(typeof(IHttpModule))).Init(context);
        }

        public void Dispose() { }
    }

    // This kernel keeps nothing per request and injects no properties, so these two modules have nothing to do.
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }

    public class HttpApplicationInitializationHttpModule : OnePerRequestHttpModule { }
}
