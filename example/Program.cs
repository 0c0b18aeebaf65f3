// Example host: does the host's part, creating the plug-in and using it.
using System;
using System.Collections.Generic;
using System.Reflection;
using Plux;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// The plug-in must carry ExtensionAttribute with OnCreated naming one of its public
        /// methods that takes a sender and an ExtensionEventArgs. Otherwise GetCustomAttribute or
        /// GetMethod returns null, and this method throws instead of returning a persistor.
        /// </summary>
        public static IPersistor CreatePersistor()
        {
            IPersistor persistor = new IsolatedStoragePersistor.IsolatedStoragePersistor();
            Type type = persistor.GetType();
            string onCreated = type.GetCustomAttribute<ExtensionAttribute>().OnCreated;
            // The ExtensionInfo passed in is how the plug-in reports to the host. The tests catch
            // "Error on ..." messages through it on standard error.
            type.GetMethod(onCreated).Invoke(persistor, new object[] { null, new ExtensionEventArgs { ExtensionInfo = new ExtensionInfo() } });
            return persistor;
        }

        public static void Main(string[] args)
        {
            using (IPersistor persistor = CreatePersistor())
            {
                // Any arguments are saved first, so "Program a b" prints a and b, while a run with
                // no arguments prints whatever was saved last.
                if (args.Length > 0)
                {
                    persistor.Save(new LinkedList<string>(args));
                }

                LinkedList<string> settings = persistor.Retrieve<LinkedList<string>>();
                // A null result covers both cases the tests show: nothing saved yet, and a data
                // file that fails to deserialize.
                if (settings == null)
                {
                    Console.WriteLine("No settings saved.");
                    return;
                }

                foreach (string setting in settings)
                {
                    Console.WriteLine(setting);
                }
            }
        }
    }
}
