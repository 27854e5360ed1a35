// Stand-in for the host program that loads plug-ins, which this repository does not hold: the
// example host. It opens a logged-data database, shows its sites and series in a browse tree,
// loads PrimeCalcInterface, puts the plug-in's menu items and context items in its menus, shows
// the plug-in's forms and routes the plug-in's commands.
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using DalleRex.CommonData;
using DalleRex.DataBaseLibrary;
using DalleRex.PlugIn;
using DalleRex.PrimeCalc;

namespace DalleRex.Host
{
	public class HostForm : Form, IHostBI
	{
		private DataBase m_objDataBase;
		private IPlugBI[] m_objPlugIns;
		private Hashtable m_htForms = new Hashtable();
		private TreeView m_tvwBrowse = new TreeView();

		[STAThread]
		public static void Main(string[] args)
		{
			// As the Windows default does, an error in an event handler is shown and the host goes on
			Application.ThreadException += delegate(object sender, System.Threading.ThreadExceptionEventArgs e) { MessageBox.Show(e.Exception.Message, "Error"); };
			Application.Run(new HostForm(args[0]));
		}

		/// <summary>
		/// Records the database folder where PrimeCalcModule.GetDatabaseDirectory reads it, opens the
		/// database and loads the plug-in.
		/// </summary>
		public HostForm(string a_strDatabaseFolder)
		{
			string strFolder = Path.GetFullPath(a_strDatabaseFolder);
			Registry.CurrentUser.CreateSubKey("Software\\Valmebex\\DalleRex\\Database").SetValue("Location", strFolder);
			m_objDataBase = new DataBase(strFolder);

			Text = "Host - " + strFolder;
			ClientSize = new System.Drawing.Size(320, 480);
			m_tvwBrowse.Dock = DockStyle.Fill;
			m_tvwBrowse.HideSelection = false;
			m_tvwBrowse.ContextMenu = new ContextMenu();
			m_tvwBrowse.ContextMenu.Popup += new EventHandler(BrowseContextMenu_Popup);
			m_tvwBrowse.MouseDown += delegate(object sender, MouseEventArgs e) { m_tvwBrowse.SelectedNode = m_tvwBrowse.GetNodeAt(e.X, e.Y) ?? m_tvwBrowse.SelectedNode; };
			// The node dragged is the one pressed, as the Windows tree names it; Mono's tree names the
			// node under the pointer once it has moved far enough, which may be the next one
			m_tvwBrowse.ItemDrag += delegate { DoDragDrop(SelectedNode, DragDropEffects.Copy); };
			Controls.Add(m_tvwBrowse);
			FillBrowseTree();

			m_objPlugIns = new IPlugBI[] { new PrimeCalcInterface() };
			Menu = new MainMenu();
			foreach (IPlugBI objPlugIn in m_objPlugIns)
			{
				objPlugIn.Host = this;
				objPlugIn.Init();
				foreach (PWMenuItem objItem in objPlugIn.MenuItems)
				{
					Menu.MenuItems.Add(objItem.ParentMenu).MenuItems.Add(objItem);
				}
			}
			FormClosed += delegate
			{
				foreach (IPlugBI objPlugIn in m_objPlugIns)
				{
					objPlugIn.Term();
				}
			};
		}

		private void FillBrowseTree()
		{
			m_tvwBrowse.Nodes.Clear();
			Hashtable htSites = new Hashtable();
			foreach (PWObject objNode in m_objDataBase.Nodes)
			{
				TreeNode tnNode = new TreeNode(objNode.Name);
				tnNode.Tag = objNode;
				if (objNode.Parent == null)
				{
					m_tvwBrowse.Nodes.Add(tnNode);
					htSites[objNode] = tnNode;
				}
				else
				{
					((TreeNode)htSites[objNode.Parent]).Nodes.Add(tnNode);
				}
			}
			m_tvwBrowse.ExpandAll();
		}

		private PWObject SelectedNode
		{
			get { return m_tvwBrowse.SelectedNode == null ? null : (PWObject)m_tvwBrowse.SelectedNode.Tag; }
		}

		private void BrowseContextMenu_Popup(object sender, EventArgs e)
		{
			m_tvwBrowse.ContextMenu.MenuItems.Clear();
			PWObject objNode = SelectedNode;
			if (objNode == null)
			{
				return;
			}
			foreach (IPlugBI objPlugIn in m_objPlugIns)
			{
				foreach (PWContextMenuItem objItem in objPlugIn.ContextMenuItems("", objNode))
				{
					objItem.Click += delegate { objItem.PlugIn.Exec(new PlugCmd(null, objItem.PlugIn.PlugID, "sentpwobject", objNode)); };
					m_tvwBrowse.ContextMenu.MenuItems.Add(objItem);
				}
			}
		}

		#region IHostBI

		public IPlugInForm GetPlugInForm(IPlugBI a_objPlugIn, int a_intFormID)
		{
			Form frmPlugIn = (Form)m_htForms[a_objPlugIn.PlugID + a_intFormID];
			return frmPlugIn == null || frmPlugIn.IsDisposed ? null : (IPlugInForm)frmPlugIn;
		}

		public IPlugInForm CreatePlugInForm(IPlugBI a_objPlugIn, int a_intFormID, object a_objData, PlugInFormFlags a_enFlags)
		{
			IPlugInForm objForm = GetPlugInForm(a_objPlugIn, a_intFormID);
			if (objForm == null)
			{
				objForm = a_objPlugIn.CreateForm(a_intFormID, a_objData);
				m_htForms[a_objPlugIn.PlugID + a_intFormID] = objForm;
			}
			((Form)objForm).Show();
			((Form)objForm).Activate();
			return objForm;
		}

		/// <summary>
		/// "DataBase" "saveloggeddata" saves the series and shows it in the tree; a command to a
		/// plug-in's ID goes to that plug-in.
		/// </summary>
		public bool Execute(PlugCmd a_objCommand)
		{
			if (a_objCommand.Target == "DataBase" && a_objCommand.Cmd == "saveloggeddata")
			{
				m_objDataBase.Save((LoggingFunction)a_objCommand.ArgIn);
				FillBrowseTree();
				return true;
			}
			foreach (IPlugBI objPlugIn in m_objPlugIns)
			{
				if (objPlugIn.PlugID == a_objCommand.Target)
				{
					return objPlugIn.Exec(a_objCommand);
				}
			}
			return false;
		}

		/// <summary>
		/// Answers the "BrowseWindow" commands in the command's ArgOut: findpwobject [site, name]
		/// gives [node, series], getselectedpwobject [node] and getselectedloggeddata [node, series,
		/// ...] for the series at or below the selected node.
		/// </summary>
		public bool ExecuteReturn(PlugCmd a_objCommand, out ArrayList a_arlReturned)
		{
			a_arlReturned = new ArrayList();
			if (a_objCommand.Target != "BrowseWindow")
			{
				return false;
			}
			ArrayList arlOut = new ArrayList();
			if (a_objCommand.Cmd == "findpwobject")
			{
				ArrayList arlIn = (ArrayList)a_objCommand.ArgIn;
				PWObject objNode = m_objDataBase.Find((string)arlIn[0], (string)arlIn[1]);
				if (objNode != null)
				{
					arlOut.Add(objNode);
					arlOut.Add(m_objDataBase.GetLoggingFunction(objNode));
				}
			}
			else if (a_objCommand.Cmd == "getselectedpwobject" && SelectedNode != null)
			{
				arlOut.Add(SelectedNode);
			}
			else if (a_objCommand.Cmd == "getselectedloggeddata")
			{
				foreach (PWObject objNode in m_objDataBase.Nodes)
				{
					if (objNode.Parent != null && (objNode == SelectedNode || objNode.Parent == SelectedNode))
					{
						arlOut.Add(objNode);
						arlOut.Add(m_objDataBase.GetLoggingFunction(objNode));
					}
				}
			}
			a_objCommand.ArgOut = arlOut.Count > 0 ? arlOut : null;
			a_arlReturned.Add(a_objCommand);
			return true;
		}

		#endregion
	}
}
