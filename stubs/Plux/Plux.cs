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

    public class ExtensionEventArgs
    {
        public ExtensionInfo ExtensionInfo { get; set; }
    }

    public class ExtensionInfo
    {
        public void LogEvent(LogEventArgs args)
        {
            Console.Error.WriteLine(args.Text);
        }
    }

    public class LogEventArgs
    {
        public LogEventArgs(MessageType messageType, VerbosityLevel verbosity, string message)
        {
            this.Text = messageType + ": " + message;
        }

        public string Text { get; }
    }

    public enum MessageType { Error }

    public enum VerbosityLevel { Debug }
}
