// Stand-in for Zenject (Extenject) dependency injection: bindings, [Inject] filling, MonoInstaller and SceneContext, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    public class ConcreteIdBinder
    {
        internal readonly List<Type> Contracts;
        internal Type Concrete;
        internal object Instance;
        internal bool HasInstance;

        internal ConcreteIdBinder(Type concrete, IEnumerable<Type> contracts) { Concrete = concrete; Contracts = contracts.ToList(); }

        public ConcreteIdBinder FromInstance(object instance) { Instance = instance; HasInstance = true; return this; }
        /// <summary>
        /// Scope is ignored here. TryResolve stores the first instance it creates for any binding,
        /// so a Bind without AsSingle also yields one shared object, whereas Zenject's default
        /// scope is transient and creates a new one per resolve.
        /// </summary>
        public ConcreteIdBinder AsSingle() => this;
    }

    public class DiContainer
    {
        readonly List<ConcreteIdBinder> _bindings = new List<ConcreteIdBinder>();
        static readonly Dictionary<Type, MemberInfo[]> Members = new Dictionary<Type, MemberInfo[]>();

        ConcreteIdBinder Add(ConcreteIdBinder b) { _bindings.Add(b); return b; }

        public ConcreteIdBinder Bind<T>() => Add(new ConcreteIdBinder(typeof(T), new[] { typeof(T) }));
        public ConcreteIdBinder BindInterfacesAndSelfTo<T>() => Add(new ConcreteIdBinder(typeof(T), typeof(T).GetInterfaces().Prepend(typeof(T))));

        public object TryResolve(Type type)
        {
            if (type == typeof(DiContainer)) return this;
            var found = _bindings.Where(b => b.Contracts.Contains(type)).ToList();
            if (found.Count > 1) throw new ZenjectException($"Found multiple matches when only one was expected for type '{type.Name}'");
            if (found.Count == 0) return null;
            var b = found[0];
            if (b.HasInstance) return b.Instance;
            var obj = Instantiate(b.Concrete);
            b.FromInstance(obj);
            return obj;
        }

        public object Instantiate(Type type)
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
                throw new ZenjectException($"Cannot create '{type.Name}' with new: bind it with FromInstance.");
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            var obj = ctor == null ? Activator.CreateInstance(type) : ctor.Invoke(ctor.GetParameters().Select(p => Get(p.ParameterType, type)).ToArray());
            Inject(obj);
            return obj;
        }

        object Get(Type type, Type owner)
        {
            var value = TryResolve(type);
            if (value == null)
                throw new ZenjectException($"Unable to resolve '{type.Name}' while injecting into '{owner.Name}'. No bindings found for this type.");
            return value;
        }

        static MemberInfo[] InjectMembers(Type type)
        {
            if (Members.TryGetValue(type, out var members)) return members;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var fieldsAndProps = chain.SelectMany(t => t.GetFields(flags).Cast<MemberInfo>().Concat(t.GetProperties(flags)));
            var methods = chain.SelectMany(t => t.GetMethods(flags));
            return Members[type] = fieldsAndProps.Concat(methods).Where(m => m.IsDefined(typeof(InjectAttribute), false)).ToArray();
        }

        public void Inject(object injectable)
        {
            var type = injectable.GetType();
            foreach (var m in InjectMembers(type))
            {
                switch (m)
                {
                    case FieldInfo f:
                        var fv = Get(f.FieldType, type);
                        if (fv != null) f.SetValue(injectable, fv);
                        break;
                    case PropertyInfo p:
                        var pv = Get(p.PropertyType, type);
                        if (pv != null) p.SetValue(injectable, pv);
                        break;
                    case MethodInfo mi:
                        mi.Invoke(injectable, mi.GetParameters().Select(pa => Get(pa.ParameterType, type)).ToArray());
                        break;
                }
            }
        }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        internal DiContainer container;
        protected DiContainer Container => container;

        public virtual void InstallBindings() => throw new NotImplementedException();
    }

    [DefaultExecutionOrder(-9999)]
    public class SceneContext : MonoBehaviour
    {
        [SerializeField] List<MonoInstaller> _monoInstallers = new List<MonoInstaller>();

        public DiContainer Container { get; } = new DiContainer();

        void Awake()
        {
            var installers = _monoInstallers.Where(i => i != null).ToList();
            if (installers.Count == 0) installers = UnityEngine.Object.FindObjectsOfType<MonoInstaller>(true).ToList();
            foreach (var installer in installers)
            {
                installer.container = Container;
                installer.InstallBindings();
            }
            foreach (var mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true)) Container.Inject(mb);
        }
    }
}
