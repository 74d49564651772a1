// Part of the phone stand-in: counts the HTTP requests in flight in this process, so that the
// Host can tell when the app's pending work (server calls, downloads) is done.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace LMS.Host.Platform
{
    /// <summary>
    /// Listens to HttpClient's diagnostic events (request sent, response or failure).
    /// </summary>
    public sealed class HttpActivity : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private static HttpActivity _instance;

        private int _inFlight;

        private HttpActivity()
        {
        }

        public static HttpActivity Instance
        {
            get
            {
                if (_instance == null && Interlocked.CompareExchange(ref _instance, new HttpActivity(), null) == null)
                    DiagnosticListener.AllListeners.Subscribe(_instance);
                return _instance;
            }
        }

        public int InFlight => Math.Max(0, Volatile.Read(ref _inFlight));

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this);
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> value)
        {
            if (value.Key == "System.Net.Http.Request")
                Interlocked.Increment(ref _inFlight);
            else if (value.Key == "System.Net.Http.Response")
                Interlocked.Decrement(ref _inFlight);
        }

        void IObserver<DiagnosticListener>.OnCompleted()
        {
        }

        void IObserver<DiagnosticListener>.OnError(Exception error)
        {
        }

        void IObserver<KeyValuePair<string, object>>.OnCompleted()
        {
        }

        void IObserver<KeyValuePair<string, object>>.OnError(Exception error)
        {
        }
    }
}
