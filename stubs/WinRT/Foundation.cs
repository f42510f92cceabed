// Stand-in for the C#/WinRT runtime's marshalers of Windows.Foundation generics (the package is not
// served here). A generic instantiation registers its entries once (see WinRT.GenericTypeInstantiations);
// these marshalers call them.
using Windows.Foundation;
using WinRT;

namespace ABI.Windows.Foundation
{
    public static unsafe class TypedEventHandler<TSender, TResult>
    {
        private static delegate*<IntPtr, IntPtr, TResult, int> _invoke;

        /// <summary>Registers the instantiation's invoke entry: (handler pointer, sender pointer, args).</summary>
        internal static void InitRcwHelper(delegate*<IntPtr, IntPtr, TResult, int> invoke) => _invoke = invoke;

        public static ObjectReferenceValue CreateMarshaler2(global::Windows.Foundation.TypedEventHandler<TSender, TResult> handler) =>
            handler is null ? default : new ObjectReferenceValue(handler);

        /// <summary>What the native side calls to raise a marshaled handler.</summary>
        internal static int Invoke(IntPtr handler, IntPtr sender, TResult args) =>
            _invoke != null ? _invoke(handler, sender, args) : throw new InvalidOperationException($"TypedEventHandler<{typeof(TSender).Name}, {typeof(TResult).Name}> was not initialized.");
    }

    public static unsafe class IAsyncOperationMethods<T, TAbi>
    {
        private static delegate*<IObjectReference, AsyncOperationCompletedHandler<T>?, void> _putCompleted;
        private static delegate*<IObjectReference, AsyncOperationCompletedHandler<T>?> _getCompleted;
        private static delegate*<IObjectReference, T> _getResults;

        public static void InitRcwHelper(
            delegate*<IObjectReference, AsyncOperationCompletedHandler<T>?, void> putCompleted,
            delegate*<IObjectReference, AsyncOperationCompletedHandler<T>?> getCompleted,
            delegate*<IObjectReference, T> getResults)
        {
            _putCompleted = putCompleted;
            _getCompleted = getCompleted;
            _getResults = getResults;
        }

        /// <summary>
        /// The wrapper of an operation the native side returned: an operation of this runtime that
        /// completes when the native one reports completion through its Completed entry.
        /// </summary>
        internal static IAsyncOperation<T> FromAbi(IObjectReference objRef)
        {
            if (_getResults == null)
            {
                throw new InvalidOperationException($"IAsyncOperation<{typeof(T).Name}> was not initialized.");
            }
            if (_getCompleted(objRef) is not null)
            {
                throw new InvalidOperationException("The operation's completion is already handled elsewhere.");
            }
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            var info = objRef.AsInterface<IAsyncInfo>();
            void Complete(AsyncStatus status)
            {
                switch (status)
                {
                    case AsyncStatus.Completed:
                        // Read off the reporting thread: an operation may report before it stores its result.
                        Task.Run(() => result.TrySetResult(_getResults(objRef)));
                        break;
                    case AsyncStatus.Canceled:
                        result.TrySetCanceled();
                        break;
                    case AsyncStatus.Error:
                        result.TrySetException(info.ErrorCode);
                        break;
                }
            }
            _putCompleted(objRef, (_, status) => Complete(status));
            // An operation that finished before its handler was set does not call it.
            Complete(info.Status);
            return System.Runtime.InteropServices.WindowsRuntime.AsyncInfo.Run(cancellation =>
            {
                cancellation.Register(info.Cancel);
                return result.Task;
            });
        }
    }
}
