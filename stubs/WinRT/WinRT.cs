// Stand-in for the C#/WinRT runtime (the package is not served here). Only what the projection of
// Brinomex.Native and its ABI glue call. The "native" objects are managed objects: an
// IObjectReference holds one, and its ThisPtr is a stable pointer made from a GCHandle.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace WinRT
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class WindowsRuntimeTypeAttribute(string contractName) : Attribute
    {
        public string ContractName { get; } = contractName;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class WindowsRuntimeHelperTypeAttribute(Type helperType) : Attribute
    {
        public Type HelperType { get; } = helperType;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProjectedRuntimeClassAttribute(Type defaultInterface) : Attribute
    {
        public Type DefaultInterface { get; } = defaultInterface;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WinRTExposedTypeAttribute(Type detailsType) : Attribute
    {
        public Type DetailsType { get; } = detailsType;
    }

    public sealed class EnumTypeDetails<T> where T : struct, Enum
    {
    }

    /// <summary>Base of the attributes that create the wrapper of a runtime class over an object reference.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public abstract class WinRTImplementationTypeRcwFactoryAttribute : Attribute
    {
        public abstract object CreateInstance(IObjectReference objRef);
    }

    public interface IWinRTObject : IDynamicInterfaceCastable, IUnmanagedVirtualMethodTableProvider
    {
        bool HasUnwrappableNativeObject { get; }
        IObjectReference NativeObject { get; }
        ConcurrentDictionary<RuntimeTypeHandle, IObjectReference> QueryInterfaceCache { get; }
        ConcurrentDictionary<RuntimeTypeHandle, object> AdditionalTypeData { get; }

        // No interface is implemented dynamically here: every projected interface is declared on its class.
        bool IDynamicInterfaceCastable.IsInterfaceImplemented(RuntimeTypeHandle interfaceType, bool throwIfNotImplemented) =>
            throwIfNotImplemented ? throw new InvalidCastException($"{GetType()} does not implement {Type.GetTypeFromHandle(interfaceType)}") : false;

        RuntimeTypeHandle IDynamicInterfaceCastable.GetInterfaceImplementation(RuntimeTypeHandle interfaceType) => default;

        VirtualMethodTableInfo IUnmanagedVirtualMethodTableProvider.GetVirtualMethodTableInfoForKey(Type type) =>
            throw new NotSupportedException("The native objects of this host have no virtual method tables.");
    }

    /// <summary>A reference to a native object, seen through one of its interfaces.</summary>
    public sealed class IObjectReference
    {
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private static readonly ConditionalWeakTable<object, StrongBox<IntPtr>> Pointers = new();
        private readonly int _context = CurrentContext();

        internal IObjectReference(object target)
        {
            Target = target;
            ThisPtr = Pointers.GetValue(target, t => new StrongBox<IntPtr>(GCHandle.ToIntPtr(GCHandle.Alloc(t, GCHandleType.Weak)))).Value;
        }

        internal object Target { get; }
        public IntPtr ThisPtr { get; }

        /// <summary>A single-threaded apartment is a context of its own; every other thread shares one.</summary>
        public bool IsInCurrentContext => _context == CurrentContext();

        private static int CurrentContext() =>
            Thread.CurrentThread.GetApartmentState() == ApartmentState.STA ? Environment.CurrentManagedThreadId : 0;

        /// <summary>The object behind a pointer that a ThisPtr gave out.</summary>
        public static object? FromThisPtr(IntPtr thisPtr) => thisPtr == IntPtr.Zero ? null : GCHandle.FromIntPtr(thisPtr).Target;

        public IObjectReference As(Guid iid) =>
            TryAs(iid, out _) >= 0 ? new IObjectReference(Target) : throw new InvalidCastException($"{Target.GetType().Name} does not implement {iid}", E_NOINTERFACE);

        public int TryAs(Guid iid, out IntPtr ppv)
        {
            // Unlike a COM QueryInterface, no reference is added and the same ThisPtr is given for
            // every interface. The match is any interface of the target's type whose Guid equals
            // iid.
            ppv = Target.GetType().GetInterfaces().Any(i => i.GUID == iid) ? ThisPtr : IntPtr.Zero;
            return ppv == IntPtr.Zero ? E_NOINTERFACE : 0;
        }

        public T AsInterface<T>() => Target is T value ? value : throw new InvalidCastException($"{Target.GetType().Name} does not implement {typeof(T)}", E_NOINTERFACE);
    }

    /// <summary>A marshaled managed object handed to native code: a GCHandle that lives until it is disposed.</summary>
    public struct ObjectReferenceValue : IDisposable
    {
        private IntPtr _ptr;

        internal ObjectReferenceValue(object value) => _ptr = GCHandle.ToIntPtr(GCHandle.Alloc(value));

        public readonly IntPtr GetAbi() => _ptr;

        public void Dispose()
        {
            if (_ptr != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(_ptr).Free();
                _ptr = IntPtr.Zero;
            }
        }
    }

    public static class ActivationFactory
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        // The activatable classes this host knows, as an activation manifest would list them.
        private static readonly Dictionary<string, Lazy<object>> Factories = new()
        {
            ["Brinomex.Native.NativeRecorder"] = new(() => new global::Brinomex.Native.Component.NativeRecorderFactory()),
        };

        public static IObjectReference Get(string typeName) =>
            Get(typeName, global::WinRT.Interop.IID.IID_IActivationFactory);

        /// <summary>
        /// Unlike C#/WinRT, which asks the system for the factory, only names in Factories resolve
        /// here. Any other name throws a COMException with REGDB_E_CLASSNOTREG.
        /// </summary>
        public static IObjectReference Get(string typeName, Guid iid) =>
            Factories.TryGetValue(typeName, out var factory)
                ? new IObjectReference(factory.Value).As(iid)
                : throw new COMException($"Class not registered: {typeName}", REGDB_E_CLASSNOTREG);
    }

    public static class ComWrappersSupport
    {
        private static readonly ConcurrentDictionary<IntPtr, WeakReference<object>> Wrappers = new();
        private static readonly ConcurrentDictionary<Assembly, bool> ProjectionAssemblies = new();

        public static void RegisterObjectForInterface(object obj, IntPtr thisPtr) => Wrappers[thisPtr] = new WeakReference<object>(obj);

        public static void RegisterProjectionAssembly(Assembly assembly) => ProjectionAssemblies[assembly] = true;

        internal static bool IsProjected(Type type) => ProjectionAssemblies.ContainsKey(type.Assembly);

        internal static object? FindObject(IntPtr thisPtr) =>
            Wrappers.TryGetValue(thisPtr, out var weak) && weak.TryGetTarget(out var obj) ? obj : null;
    }

    public static class ComWrappersHelper
    {
        /// <summary>
        /// Ties the reference to its wrapper. Native objects here are managed and collected with
        /// their wrapper, so there is no reference tracker to attach and no count to add.
        /// </summary>
        public static void Init(IObjectReference objRef, bool addRefFromTrackerSource = true)
        {
            ArgumentNullException.ThrowIfNull(objRef);
        }
    }

    public static class MarshalInspectable<T> where T : class
    {
        public static T? FromAbi(IntPtr thisPtr)
        {
            if (thisPtr == IntPtr.Zero)
            {
                return null;
            }
            // Unlike C#/WinRT, which builds the wrapper through its ComWrappers, this stub returns
            // only the object registered for the pointer. Otherwise it uses the type's factory
            // attribute, and it throws when the type's assembly was not registered.
            if (ComWrappersSupport.FindObject(thisPtr) is T registered)
            {
                return registered;
            }
            if (!ComWrappersSupport.IsProjected(typeof(T)))
            {
                throw new InvalidOperationException($"{typeof(T)} is not in a registered projection assembly.");
            }
            var factory = typeof(T).GetCustomAttribute<WinRTImplementationTypeRcwFactoryAttribute>()
                ?? throw new InvalidOperationException($"{typeof(T)} has no wrapper factory.");
            var target = IObjectReference.FromThisPtr(thisPtr) ?? throw new ObjectDisposedException(typeof(T).Name);
            return (T)factory.CreateInstance(new IObjectReference(target));
        }
    }
}

namespace WinRT.Interop
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class WinRTExposedTypeAttribute(Type detailsType) : Attribute
    {
        public Type DetailsType { get; } = detailsType;
    }

    public sealed class TypedEventHandlerWinRTTypeDetails
    {
    }

    // Uno declares this class but leaves its members unimplemented; this one takes its place here.
    public static class IID
    {
        public static readonly Guid IID_IInspectable = new("AF86E2E0-B12D-4C6A-9C5A-D7AA65101E90");
        public static readonly Guid IID_IActivationFactory = new("00000035-0000-0000-C000-000000000046");
    }

    [Guid("00000035-0000-0000-C000-000000000046")]
    public interface IActivationFactory
    {
        object ActivateInstance();
    }
}

namespace ABI.WinRT.Interop
{
    using global::WinRT;

    public struct EventRegistrationToken
    {
        public long Value;
    }

    public static class IActivationFactoryMethods
    {
        public static IObjectReference ActivateInstanceUnsafe(IObjectReference factory, Guid iid) =>
            new IObjectReference(factory.AsInterface<global::WinRT.Interop.IActivationFactory>().ActivateInstance()).As(iid);
    }

    /// <summary>
    /// One event of one native object. The first handler registers the state's invoke delegate with
    /// the native add entry; when the last one is gone it is removed through the remove entry. The
    /// state is kept per native pointer and event index, so every wrapper of the object shares it.
    /// </summary>
    public abstract unsafe class EventSource<TDelegate> where TDelegate : class, Delegate
    {
        private static readonly Dictionary<(IntPtr, int), EventSourceState<TDelegate>> States = new();
        private readonly delegate* unmanaged[Stdcall]<IntPtr, IntPtr, EventRegistrationToken*, int> _addHandler;
        private readonly delegate* unmanaged[Stdcall]<IntPtr, EventRegistrationToken, int> _removeHandler;

        protected EventSource(IObjectReference obj, delegate* unmanaged[Stdcall]<IntPtr, IntPtr, EventRegistrationToken*, int> addHandler, delegate* unmanaged[Stdcall]<IntPtr, EventRegistrationToken, int> removeHandler, int index)
        {
            ObjectReference = obj;
            _addHandler = addHandler;
            _removeHandler = removeHandler;
            Index = index;
        }

        protected IObjectReference ObjectReference { get; }
        protected int Index { get; }

        protected abstract ObjectReferenceValue CreateMarshaler(TDelegate handler);
        protected abstract EventSourceState<TDelegate> CreateEventSourceState();

        public void Subscribe(TDelegate handler)
        {
            lock (States)
            {
                var key = (ObjectReference.ThisPtr, Index);
                if (!States.TryGetValue(key, out var state))
                {
                    state = CreateEventSourceState();
                    States[(state.ThisPtr, state.Index)] = state;
                }
                var first = state.TargetDelegate is null;
                state.TargetDelegate = (TDelegate?)Delegate.Combine(state.TargetDelegate, handler);
                if (!first)
                {
                    return;
                }
                state.Marshaler = CreateMarshaler(state.EventInvoke);
                EventRegistrationToken token;
                Marshal.ThrowExceptionForHR(_addHandler(ObjectReference.ThisPtr, state.Marshaler.GetAbi(), &token));
                state.Token = token;
            }
        }

        public void Unsubscribe(TDelegate handler)
        {
            lock (States)
            {
                var key = (ObjectReference.ThisPtr, Index);
                if (!States.TryGetValue(key, out var state) || state.TargetDelegate is null)
                {
                    return;
                }
                state.TargetDelegate = (TDelegate?)Delegate.Remove(state.TargetDelegate, handler);
                if (state.TargetDelegate is not null)
                {
                    return;
                }
                States.Remove((state.ThisPtr, state.Index));
                Marshal.ThrowExceptionForHR(_removeHandler(ObjectReference.ThisPtr, state.Token));
                state.Marshaler.Dispose();
            }
        }
    }

    public abstract class EventSourceState<TDelegate> where TDelegate : class, Delegate
    {
        private TDelegate? _eventInvoke;

        protected EventSourceState(IntPtr obj, int index)
        {
            ThisPtr = obj;
            Index = index;
        }

        internal IntPtr ThisPtr { get; }
        internal int Index { get; }
        protected internal TDelegate? TargetDelegate { get; internal set; }
        internal TDelegate EventInvoke => _eventInvoke ??= GetEventInvoke();
        internal ObjectReferenceValue Marshaler;
        internal EventRegistrationToken Token;

        protected abstract TDelegate GetEventInvoke();
    }
}
