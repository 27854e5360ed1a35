/*
 * Lets the host load PrimeCalc as a plug-in: it offers one menu item and one context menu item,
 * and it builds the frmPrimeCalc form when the host asks for form ID 0. Exec handles two commands.
 * "sentpwobject" opens the form and hands the object to DataBase.RecurseLoggedData, and
 * "sentloggeddata" passes a logging function and its object to the form's CalcData. The host is
 * stored once and used for every form request.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DalleRex.CommonData;
using DalleRex.PlugIn;
using DalleRex.DataBaseLibrary;

namespace DalleRex.PrimeCalc
{
  /// <summary>
  /// Interface to PrimeCalc
  /// </summary>
  public class PrimeCalcInterface : System.ComponentModel.Component, IPlugBI
  {
    #region Fields

    /// <summary>
    /// The only member, PrimeCalc, has value 0 and serves as the form ID in every host call.
    /// </summary>
    private enum FormID
    {
      PrimeCalc
    }

    private System.ComponentModel.Container components = null;
    private IHostBI m_objHost;  // the host through which we will send and receive data

    #endregion
    #region Properties

    /// <summary>
    /// The host is asked for the form on each access. The result is null if the form has not been
    /// created or is not a frmPrimeCalc.
    /// </summary>
    private frmPrimeCalc m_frmPrimeCalc
    {
      get
      {
        return ((IPlugBI)this).Host.GetPlugInForm(this, (int)FormID.PrimeCalc) as frmPrimeCalc;
      }
    }
    #endregion

    #region Constructors

    public PrimeCalcInterface(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
    }

    public PrimeCalcInterface()
    {
      InitializeComponent();
    }
    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    #endregion
    #endregion
    #region Interface Methods and Properties

    #region IPlugBI : Properties

    string IPlugBI.PlugID
    {
      get { return "PrimeCalc"; }
    }

    string IPlugBI.Name
    {
      get { return "(DalleRex PrimeCalc Plug-in)"; }
    }

    string IPlugBI.Version
    {
      get { return "1.0.0.0"; }
    }

    /// <summary>
    /// Must be set before Exec or the menu handler runs, since both call the stored host.
    /// </summary>
    IHostBI IPlugBI.Host
    {
      get { return m_objHost; }
      set { m_objHost = value; }
    }

    #endregion

    #region IPlugBI : Methods

    /// <summary>
    /// Every action is reported as unsupported.
    /// </summary>
    bool IPlugBI.Support(string strAction)
    {
      switch (strAction)
      {
        default:
          return false;
      }
    }

    void IPlugBI.Init()
    {
    }

    void IPlugBI.Term()
    {
    }

    IPlugInForm IPlugBI.CreateForm(int iPlugInFormID, object objData)
    {
      IPlugInForm objPlugInForm = null;
      // Any ID other than PrimeCalc returns null.
      switch ((FormID)iPlugInFormID)
      {
        case FormID.PrimeCalc:
          objPlugInForm = new frmPrimeCalc(this); 
          break;
      }
      return objPlugInForm;
    }

    bool IPlugBI.Exec(PlugCmd objPlugCommand)
    {
      bool blnExec = false;

      switch (objPlugCommand.Cmd)
      {
        case "sentpwobject":
          // The form is created before the object is walked, so m_frmPrimeCalc can find it for any
          // later sentloggeddata command.
          m_objHost.CreatePlugInForm(this, (int)FormID.PrimeCalc, null, PlugInFormFlags.None);
          if (objPlugCommand.ArgIn != null)
          {
            DataBase.RecurseLoggedData(m_objHost, (PWObject)objPlugCommand.ArgIn, "PrimeCalc");
          }
          blnExec = true;
          break;

        case "sentloggeddata":
          // ArgIn must be an ArrayList holding the LoggingFunction at index 0 and the PWObject at
          // index 1, the reverse of CalcData's argument order. The form must already exist.
          ArrayList list = (ArrayList)objPlugCommand.ArgIn;
          m_frmPrimeCalc.CalcData((PWObject)list[1], (LoggingFunction)list[0]);
          blnExec = true;
          break;
      }
      // Unrecognised commands return false.
      return blnExec;
    }

    void IPlugBI.ApplyProperties(object sender, 
      PlugInPropertiesEventArgs e)
    {
      // Not supported
    }

    PWStatusBarPanel[] IPlugBI.StatusBarPanels
    {
      get
      {
        // Not supported
        return null;
      }
    }

    PWToolBar[] IPlugBI.ToolBars
    {
      get
      {
        // Not supported
        return null;
      }
    }

    PWMenuItem[] IPlugBI.MenuItems
    {
      get
      {
        // Each read of this property builds a new menu item with its own click handler.
        PWMenuItem plugInMenu = new PWMenuItem("PrimeCalc...", "PrimeCalc", this);
        plugInMenu.Click += new EventHandler(mniPrimeCalc_Click);
        return new PWMenuItem[] { plugInMenu };
      }
    }

    PWContextMenuItem[] IPlugBI.ContextMenuItems(string a_strLoggerFamily, 
      PWObject objPWObject)
    {
      // The same single item is returned whatever the logger family or object.
      PWContextMenuItem cmi = new PWContextMenuItem("PrimeCalc", ObjectType.LoggingFunction, this);
      return new PWContextMenuItem[] { cmi };
    }

    PWTabPage[] IPlugBI.PropertyPages
    {
      get
      {
        // Not supported
        return null;
      }
    }
    #endregion

    #region Event Handlers
    private void mniPrimeCalc_Click(object sender, EventArgs e)
    {
      try
      {
        if (sender != null)
        {
          m_objHost.CreatePlugInForm(this, (int)FormID.PrimeCalc, null, PlugInFormFlags.None);
        }
      }
      catch (Exception ex)
      {
        // Any failure is rethrown with a fixed message and the original exception as the inner
        // exception.
        throw new Exception("Error initialising PrimeCalc dialog", ex);
      }
    }
    #endregion
    #endregion
  }
}
