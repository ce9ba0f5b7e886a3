using System;
using System.Drawing;

// GenericUI GenericInterfaces.Common: a DTM function that the user interface offers (toolbar, methods).
namespace ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common
{
	public interface IDtmFunction
	{
		string Id { get; }
		bool IsEnabled { get; }
		bool IsVisible { get; }
		string Text { get; }
		Image Image { get; }
		event EventHandler FunctionChanged;
	}
}
