using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using global::CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation
{
	/// <summary>
	/// Builds the areas of a DTM user interface from a layout (missing from the repo; written from its users:
	/// 011's DtmUserInterfaceBase, 014's DtmUserInterfaceLogic and the builders of 004, 015 and 019, which
	/// add their own embedded layouts by name). A layout is an XML document
	/// <c>&lt;UserInterfaceLayout&gt;</c> whose <c>&lt;Area Type=".." Dock=".." [Width] [Height]&gt;</c> elements
	/// name the control factory's <c>Create&lt;Type&gt;</c> method (or, with <c>Class</c>, a control class of the
	/// module's own); each area joins the user interface's
	/// message exchange and is docked in the order given. The stock layouts are the names of
	/// <see cref="DtmUserInterfaceLayoutType"/>, embedded beside this class.
	/// </summary>
	public class DtmUserInterfaceBuilder : IDtmUserInterfaceBuilder
	{
		public DtmUserInterfaceBuilder()
		{
		}

		/// <summary>Builds the layout the GUI configuration names (PresentationSettings.DtmUserInterfaceLayout).</summary>
		public void InitializeUserInterface(IDtmBridge dtmBridge)
		{
			DbC.RequireParameterNotNull(this, dtmBridge);
			string layoutName = dtmBridge.GuiConfiguration.PresentationSettings.DtmUserInterfaceLayout;
			InitializeUserInterface(dtmBridge, string.IsNullOrEmpty(layoutName) ? DtmUserInterfaceLayoutType.Standard.ToString() : layoutName);
		}

		public void InitializeUserInterface(IDtmBridge dtmBridge, string userInterfaceLayout)
		{
			DbC.RequireParameterNotNull(this, dtmBridge);
			string layout = GetUserInterfaceLayout(userInterfaceLayout);
			DbC.Require(this, layout != null, "Unknown user interface layout: " + userInterfaceLayout);
			IDtmUserInterface userInterface = dtmBridge.DtmUserInterface;
			IGuiControlFactory factory = dtmBridge.GuiControlFactory;
			XmlDocument document = new XmlDocument();
			document.LoadXml(layout);
			foreach (XmlElement area in document.DocumentElement.SelectNodes("Area"))
			{
				string type = area.GetAttribute("Type");
				// An area of the module's own names its control class instead ("type, assembly").
				IGuiControl control = area.HasAttribute("Class")
					? (IGuiControl)Activator.CreateInstance(Type.GetType(area.GetAttribute("Class"), true))
					: (IGuiControl)typeof(IGuiControlFactory).GetMethod("Create" + type).Invoke(factory, null);
				if (type.Length > 0) control.Name = type;
				Control winFormsControl = (Control)control;
				winFormsControl.Dock = (DockStyle)Enum.Parse(typeof(DockStyle), area.GetAttribute("Dock"));
				if (area.HasAttribute("Width")) winFormsControl.Width = int.Parse(area.GetAttribute("Width"));
				if (area.HasAttribute("Height")) winFormsControl.Height = int.Parse(area.GetAttribute("Height"));
				IGuiInteractionClient client = control as IGuiInteractionClient;
				if (client != null) client.Initialize(userInterface);
				userInterface.AddControl(control);
			}
		}

		/// <summary>The layout of the given name: a stock layout (<see cref="DtmUserInterfaceLayoutType"/>), or null.</summary>
		protected virtual string GetUserInterfaceLayout(string layoutName)
		{
			foreach (string stockLayout in Enum.GetNames(typeof(DtmUserInterfaceLayoutType)))
			{
				if (string.Compare(layoutName, stockLayout, true) == 0)
				{
					return GetEmbeddedResourceString(typeof(DtmUserInterfaceBuilder), stockLayout + ".xml");
				}
			}
			return null;
		}

		/// <summary>The text of a resource embedded in the type's assembly under the type's namespace.</summary>
		protected string GetEmbeddedResourceString(Type type, string resourceName)
		{
			using (Stream stream = type.Assembly.GetManifestResourceStream(type.Namespace + "." + resourceName))
			{
				DbC.Require(this, stream != null, "No embedded resource " + resourceName + " beside " + type.FullName);
				using (StreamReader reader = new StreamReader(stream))
				{
					return reader.ReadToEnd();
				}
			}
		}
	}
}
