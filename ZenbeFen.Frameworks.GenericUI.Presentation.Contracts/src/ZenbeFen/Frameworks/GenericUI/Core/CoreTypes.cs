using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using global::CoDIA.Infrastructure.Logging;

// GenericUI Core: the small shared types of the generic user interface (the Core assembly is not in the
// repository; written from the callers in 001, 007, 011 and 012).
namespace ZenbeFen.Frameworks.GenericUI.Core
{
	/// <summary>A method without arguments that is marshalled to the user interface thread.</summary>
	public delegate void GuiMethodInvoker();

	/// <summary>An object that tells whether it has been disposed.</summary>
	public interface IDisposedProperty
	{
		bool IsDisposed { get; }
	}

	/// <summary>An object whose disposal may be started from any thread.</summary>
	public interface IAsyncDisposable
	{
		void BeginDispose();
	}

	/// <summary>
	/// ISynchronizeInvoke with typed BeginInvoke overloads and a signal raised when no queued call is left.
	/// </summary>
	public interface ISynchronizeInvoke2 : ISynchronizeInvoke
	{
		IAsyncResult BeginInvoke(GuiMethodInvoker d);
		IAsyncResult BeginInvoke(GuiMethodInvoker d, object[] args);
		IAsyncResult BeginInvoke(MethodInvoker d);
		IAsyncResult BeginInvoke(MethodInvoker d, object[] args);
		IAsyncResult BeginInvoke(EventHandler d);
		IAsyncResult BeginInvoke(EventHandler d, object[] args);
		event EventHandler SignalEmpty;
		int QueuedBeginInvokes { get; }
	}

	/// <summary>An operation that is not valid in the current state of a GUI object.</summary>
	public class GuiInvalidOperationException : InvalidOperationException
	{
		public GuiInvalidOperationException(string message) : base(message) { }
		public GuiInvalidOperationException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>A wrong argument given to a GUI object.</summary>
	public class GuiArgumentException : ArgumentException
	{
		public GuiArgumentException(string message) : base(message) { }
		public GuiArgumentException(string message, string paramName) : base(message, paramName) { }
	}

	/// <summary>Reports errors the user interface cannot recover from.</summary>
	public static class ErrorHelper
	{
		public static void UnrecoverableError(object sender, Exception exception)
		{
			Log.Critical(sender, "Unrecoverable error in the user interface: " + (exception == null ? "" : exception.Message), exception);
		}
	}

	/// <summary>
	/// A class named in the configuration (assembly and type name) that is created when it is needed.
	/// </summary>
	public class DynamicReference
	{
		private readonly string _AssemblyName;
		private readonly string _TypeName;

		public DynamicReference(string assemblyName, string typeName)
		{
			_AssemblyName = assemblyName;
			_TypeName = typeName;
		}

		public object CreateInstance()
		{
			Assembly assembly = Assembly.Load(_AssemblyName);
			return Activator.CreateInstance(assembly.GetType(_TypeName, true));
		}
	}
}
