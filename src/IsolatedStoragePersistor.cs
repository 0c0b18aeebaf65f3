/*
 * Persists one serializable object per user and assembly in isolated storage, as a Plux
 * "Persistor" plug. Save binary-serializes the object and overwrites a single fixed-name file.
 * Retrieve deserializes that file back. Both methods swallow failures, log them through the
 * extension info captured in OnCreated, and in Retrieve's case return default(T).
 */
using System;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using Plux;

namespace IsolatedStoragePersistor
{
    [Plug("Persistor")]
    [Extension("IsolatedStorage", OnCreated = "OnCreated")]
    public class IsolatedStoragePersistor : IPersistor
    {
        /// <summary>
        /// Save and Retrieve both use this one file, so each Save replaces whatever was stored
        /// before, whatever its type.
        /// </summary>
        private const string settingsFileName = "PluxIsolatedStoragePersistor.dat";
        /// <summary>
        /// Assigned only in OnCreated, and used only inside the catch blocks to log errors.
        /// </summary>
        private ExtensionInfo ei;

        #region Events handlers

        public void OnCreated(object sender, ExtensionEventArgs args)
        {
            this.ei = args.ExtensionInfo;
        }

        #endregion

        public T Retrieve<T>()
            where T : ISerializable
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
            // With no stored file, this returns default(T) (null for reference types) without
            // opening a stream.
            if (isoStore.GetFileNames(settingsFileName).Length == 0) { isoStore.Close(); return default(T); }
            Stream isoStream = new IsolatedStorageFileStream(settingsFileName, FileMode.OpenOrCreate, isoStore);
            try
            {
                IFormatter formatter = new BinaryFormatter();
                // A stored object that is not a T makes the cast throw; that is logged like any
                // deserialization error, and default(T) is returned.
                return (T)formatter.Deserialize(isoStream);
            }
            catch (Exception)
            {
                ei.LogEvent(new LogEventArgs(MessageType.Error, VerbosityLevel.Debug, "Error on deserializing data."));
            }
            finally
            {
                isoStream.Close();
                isoStore.Close();
            }

            return default(T);
        }

        public void Save(ISerializable data)
        {
            IsolatedStorageFile isoStore = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, null);
            // Serializing into memory first means a serializer exception is thrown before
            // FileMode.Create truncates the existing file, so the previous data survives.
            MemoryStream buffer = new MemoryStream();
            try
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(buffer, data);
                using (Stream isoStream = new IsolatedStorageFileStream(settingsFileName, FileMode.Create, isoStore))
                {
                    buffer.WriteTo(isoStream);
                }
            }
            catch (Exception)
            {
                ei.LogEvent(new LogEventArgs(MessageType.Error, VerbosityLevel.Debug, "Error on serializing data."));
            }
            finally
            {
                isoStore.Close();
            }
        }

        /// <summary>
        /// Holds nothing to release, because each call opens and closes its own store.
        /// </summary>
        public void Dispose() { }
    }
}
