// Stand-in for PostSharp's aspect base types (PostSharp is not served here). Only the members that this program's
// aspects call or override. There is no weaving: an aspect attribute on a method compiles and does nothing on its own.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace PostSharp.Extensibility
{
    [Flags]
    public enum MulticastTargets
    {
        Default = 0,
        Class = 1,
        Method = 64,
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class MulticastAttributeUsageAttribute : Attribute
    {
        public MulticastAttributeUsageAttribute(MulticastTargets validOn)
        {
            ValidOn = validOn;
        }

        public MulticastTargets ValidOn { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
    public sealed class HasInheritedAttributeAttribute : Attribute
    {
    }

    public class InvalidAnnotationException : Exception
    {
        public InvalidAnnotationException(string message) : base(message)
        {
        }
    }
}

namespace PostSharp.Aspects
{
    public class AspectInfo
    {
    }

    /// <summary>Arguments of the intercepted call, by position.</summary>
    public class Arguments : IEnumerable<object>
    {
        private readonly object[] m_values;

        public Arguments(params object[] values)
        {
            m_values = values ?? new object[0];
        }

        public int Count => m_values.Length;

        public object this[int index]
        {
            get => m_values[index];
            set => m_values[index] = value;
        }

        public IEnumerator<object> GetEnumerator() => ((IEnumerable<object>)m_values).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => m_values.GetEnumerator();
    }

    public class MethodExecutionArgs
    {
        public MethodExecutionArgs(object instance, Arguments arguments)
        {
            Instance = instance;
            Arguments = arguments;
        }

        public object Instance { get; set; }
        public MethodBase Method { get; set; }
        public Arguments Arguments { get; }
        public object ReturnValue { get; set; }
        public Exception Exception { get; set; }
        public object MethodExecutionTag { get; set; }
    }

    [Serializable]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public abstract class OnMethodBoundaryAspect : Attribute
    {
        public bool ApplyToStateMachine { get; set; }

        /// <summary>
        /// PostSharp calls this while building, once for each target method. This stub has no build
        /// step that calls it.
        /// </summary>
        public virtual void CompileTimeInitialize(MethodBase method, AspectInfo aspectInfo)
        {
        }

        /// <summary>
        /// In PostSharp, false at build time leaves that method without the aspect. This stub runs
        /// no such check.
        /// </summary>
        public virtual bool CompileTimeValidate(MethodBase method) => true;

        /// <summary>
        /// PostSharp calls this once at run time, before the aspect's first advice runs. This stub
        /// never calls it.
        /// </summary>
        public virtual void RuntimeInitialize(MethodBase method)
        {
        }

        public virtual void OnEntry(MethodExecutionArgs args)
        {
        }

        public virtual void OnSuccess(MethodExecutionArgs args)
        {
        }

        public virtual void OnException(MethodExecutionArgs args)
        {
        }

        public virtual void OnExit(MethodExecutionArgs args)
        {
        }
    }
}

namespace PostSharp.Aspects.Internals
{
    [Flags]
    public enum MethodExecutionAdviceOptimizations
    {
        None = 0,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MethodExecutionAdviceOptimizationAttribute : Attribute
    {
        public MethodExecutionAdviceOptimizationAttribute(MethodExecutionAdviceOptimizations optimizations)
        {
        }
    }
}

namespace PostSharp.Serialization
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public sealed class PSerializableAttribute : Attribute
    {
    }
}
