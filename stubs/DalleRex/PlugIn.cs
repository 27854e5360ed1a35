// Stand-in for the product's plug-in API (DalleRex.PlugIn), which this repository does not hold:
// the interfaces and types through which the host and a plug-in talk, with the members that
// PrimeCalcInterface, frmPrimeCalc and the example host use.
using System;
using System.Collections;
using System.Windows.Forms;
using DalleRex.CommonData;

namespace DalleRex.PlugIn
{
	public interface IPlugBI
	{
		string PlugID { get; }
		string Name { get; }
		string Version { get; }
		IHostBI Host { get; set; }
		bool Support(string strAction);
		void Init();
		void Term();
		IPlugInForm CreateForm(int iPlugInFormID, object objData);
		bool Exec(PlugCmd objPlugCommand);
		void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
		PWStatusBarPanel[] StatusBarPanels { get; }
		PWToolBar[] ToolBars { get; }
		PWMenuItem[] MenuItems { get; }
		PWContextMenuItem[] ContextMenuItems(string a_strLoggerFamily, PWObject objPWObject);
		PWTabPage[] PropertyPages { get; }
	}

	public interface IPlugInForm
	{
		IPlugBI SourcePlugIn { get; }
		bool CloseAfterCreate { get; }
		PWStatusBarPanel[] StatusBarPanels { get; }
		PWToolBar[] ToolBars { get; }
		PWTabPage[] PropertyPages { get; }
		void ApplyProperties(object sender, PlugInPropertiesEventArgs e);
	}

	public interface IHostBI
	{
		IPlugInForm GetPlugInForm(IPlugBI a_objPlugIn, int a_intFormID);
		IPlugInForm CreatePlugInForm(IPlugBI a_objPlugIn, int a_intFormID, object a_objData, PlugInFormFlags a_enFlags);
		bool Execute(PlugCmd a_objCommand);
		bool ExecuteReturn(PlugCmd a_objCommand, out ArrayList a_arlReturned);
	}

	/// <summary>
	/// A command from a plug-in (Source) to a target: the host's "DataBase" or "BrowseWindow", or
	/// another plug-in's ID. ArgOut carries the answer of ExecuteReturn.
	/// </summary>
	public class PlugCmd
	{
		public IPlugBI Source;
		public string Target;
		public string Cmd;
		public object ArgIn;
		public object ArgOut;

		public PlugCmd(IPlugBI a_objSource, string a_strTarget, string a_strCmd, object a_objArgIn)
		{
			Source = a_objSource;
			Target = a_strTarget;
			Cmd = a_strCmd;
			ArgIn = a_objArgIn;
		}
	}

	public enum PlugInFormFlags
	{
		None
	}

	public class PlugInPropertiesEventArgs : EventArgs
	{
	}

	/// <summary>
	/// A host menu item of a plug-in, shown under the top menu named ParentMenu.
	/// </summary>
	public class PWMenuItem : MenuItem
	{
		public string ParentMenu;
		public IPlugBI PlugIn;

		public PWMenuItem(string a_strText, string a_strParentMenu, IPlugBI a_objPlugIn) : base(a_strText)
		{
			ParentMenu = a_strParentMenu;
			PlugIn = a_objPlugIn;
		}
	}

	/// <summary>
	/// An item a plug-in adds to the browse tree's context menu; its click sends the plug-in
	/// "sentpwobject" with the node.
	/// </summary>
	public class PWContextMenuItem : MenuItem
	{
		public ObjectType ObjectType;
		public IPlugBI PlugIn;

		public PWContextMenuItem(string a_strText, ObjectType a_enObjectType, IPlugBI a_objPlugIn) : base(a_strText)
		{
			ObjectType = a_enObjectType;
			PlugIn = a_objPlugIn;
		}
	}

	public class PWToolBar : ToolBar
	{
	}

	public class PWStatusBarPanel : StatusBarPanel
	{
	}

	public class PWTabPage : TabPage
	{
	}
}
