// Plain stand-in for the maker's transport library (WDTransport), which opens sessions to network
// and cloud backup targets through its transport plugins; here a session connects to nothing.
using System;

namespace WDTransport.Factories
{
    public static class SessionFactory
    {
        public static IDisposable GetSession2(string user, string credentialsPath, string pluginsPath)
        {
            return new Session();
        }

        private class Session : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
