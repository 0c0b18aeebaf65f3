/*
 * Tests the isolated-storage persistor as the example host creates it. xUnit builds a new instance
 * for each test, and the constructor deletes the persistor's data file and redirects standard
 * error into a StringWriter. That lets tests assert both the stored file and the messages the
 * plug-in logs through ExtensionInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Security.Policy;
using Plux;
using Xunit;

namespace Tests
{
    public class PersistorTests
    {
        private const string FileName = "PluxIsolatedStoragePersistor.dat";
        /// <summary>
        /// The store is keyed by user and by the plug-in assembly's CodeBase, so the file checks
        /// assume the plug-in writes FileName into this same store.
        /// </summary>
        private readonly IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, new Url(typeof(IsolatedStoragePersistor.IsolatedStoragePersistor).Assembly.CodeBase));
        private readonly StringWriter log = new StringWriter();
        /// <summary>
        /// Field initializers run before the constructor body, so the persistor is created before
        /// the file is deleted and before standard error is redirected.
        /// </summary>
        private readonly IPersistor persistor = Example.Program.CreatePersistor();

        public PersistorTests()
        {
            if (store.FileExists(FileName)) store.DeleteFile(FileName);
            Console.SetError(log);
        }

        [Fact]
        public void RetrievesTheLastSavedSettings()
        {
            // With no file, Retrieve gives null and creates no file.
            Assert.Null(persistor.Retrieve<LinkedList<string>>());
            Assert.False(store.FileExists(FileName));
            persistor.Save(new LinkedList<string>(new[] { "old" }));
            // The second save replaces the first, so "old" must not come back.
            persistor.Save(new LinkedList<string>(new[] { "red", "big box" }));
            Assert.Equal(new[] { "red", "big box" }, persistor.Retrieve<LinkedList<string>>());
        }

        [Fact]
        public void LogsFailuresToTheHost()
        {
            persistor.Save(new LinkedList<string>(new[] { "red" }));
            // GetObjectData throws here; the failure is logged and the earlier "red" file stays
            // readable.
            persistor.Save(new Unserializable());
            Assert.Contains("Error on serializing data.", log.ToString());
            Assert.Equal(new[] { "red" }, persistor.Retrieve<LinkedList<string>>());
            // An empty file makes deserialization fail, giving null and a log message.
            store.CreateFile(FileName).Close();
            Assert.Null(persistor.Retrieve<LinkedList<string>>());
            Assert.Contains("Error on deserializing data.", log.ToString());
        }

        [Serializable]
        private class Unserializable : ISerializable
        {
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                throw new InvalidOperationException();
            }
        }
    }
}
