// Stand-in for the plug-in host's contract types: only the members that the plug-in uses.
using System;
using System.Runtime.Serialization;

namespace Plux
{
    public class PlugAttribute : Attribute
    {
        public PlugAttribute(string slot) { }
    }

    public class ExtensionAttribute : Attribute
    {
        public ExtensionAttribute(string name) { }

        public string OnCreated { get; set; }
    }

    public interface IPersistor : IDisposable
    {
        T Retrieve<T>() where T : ISerializable;

        void Save(ISerializable data);
    }

    public class ExtensionEventArgs : EventArgs
    {
        public ExtensionInfo ExtensionInfo { get; set; }
    }

    public class ExtensionInfo
    {
        // The host's log: writes the message type and text to standard error.
        public void LogEvent(LogEventArgs args)
        {
            Console.Error.WriteLine(args.MessageType + ": " + args.Message);
        }
    }

    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(MessageType messageType, VerbosityLevel verbosity, string message)
        {
            this.MessageType = messageType;
            this.Message = message;
        }

        public MessageType MessageType { get; }

        public string Message { get; }
    }

    public enum MessageType { Error }

    public enum VerbosityLevel { Debug }
}
