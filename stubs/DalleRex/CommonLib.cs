// Stand-in for the product's library DalleRex.CommonLib: message boxes, form helpers, key checks
// and number formats, with the members the plug-in calls.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
	/// <summary>
	/// A box whose only button is OK is shown without holding the caller up and answers OK; any
	/// other box asks and returns the answer.
	/// </summary>
	public class ModelessMessageBox
	{
		public static DialogResult Show(string a_strText)
		{
			return Show(null, a_strText, "", MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		public static DialogResult Show(Control a_objOwner, string a_strText)
		{
			return Show(a_objOwner, a_strText, "", MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		public static DialogResult Show(string a_strText, string a_strCaption, MessageBoxButtons a_enButtons, MessageBoxIcon a_enIcon)
		{
			return Show(null, a_strText, a_strCaption, a_enButtons, a_enIcon);
		}

		public static DialogResult Show(Control a_objOwner, string a_strText, string a_strCaption, MessageBoxButtons a_enButtons, MessageBoxIcon a_enIcon)
		{
			if (a_enButtons != MessageBoxButtons.OK)
			{
				return MessageBox.Show(a_objOwner, a_strText, a_strCaption, a_enButtons, a_enIcon);
			}
			Form frmBox = new Form();
			frmBox.Text = a_strCaption;
			frmBox.FormBorderStyle = FormBorderStyle.FixedDialog;
			frmBox.StartPosition = FormStartPosition.CenterScreen;
			frmBox.ClientSize = new System.Drawing.Size(360, 110);
			Label lblText = new Label();
			lblText.Text = a_strText;
			lblText.SetBounds(12, 12, 336, 56);
			Button btnOK = new Button();
			btnOK.Text = "OK";
			btnOK.SetBounds(142, 76, 76, 24);
			btnOK.Click += delegate { frmBox.Close(); };
			frmBox.Controls.Add(lblText);
			frmBox.Controls.Add(btnOK);
			frmBox.AcceptButton = btnOK;
			frmBox.Show();
			return DialogResult.OK;
		}
	}

	public class FormUtilities
	{
		/// <summary>
		/// Adds the handler to the named event of the control and of every control below it.
		/// </summary>
		public static void RecursiveEventAssign(Control a_objControl, string a_strEvent, Delegate a_objHandler)
		{
			a_objControl.GetType().GetEvent(a_strEvent).AddEventHandler(a_objControl, a_objHandler);
			foreach (Control objChild in a_objControl.Controls)
			{
				RecursiveEventAssign(objChild, a_strEvent, a_objHandler);
			}
		}

		/// <summary>
		/// Sets the named property on the control and on every control below it.
		/// </summary>
		public static void RecursivePropertyAssign(Control a_objControl, string a_strProperty, object a_objValue)
		{
			a_objControl.GetType().GetProperty(a_strProperty).SetValue(a_objControl, a_objValue, null);
			foreach (Control objChild in a_objControl.Controls)
			{
				RecursivePropertyAssign(objChild, a_strProperty, a_objValue);
			}
		}
	}

	public class PWKeyPress
	{
		/// <summary>
		/// False for a character that no file name may hold; control keys such as Backspace pass.
		/// </summary>
		public static bool ValidateFileName(char a_chrKey)
		{
			return Char.IsControl(a_chrKey) || "\\/:*?\"<>|".IndexOf(a_chrKey) < 0;
		}
	}

	public class LanguageConversion
	{
		/// <summary>
		/// The number format of the current culture, in which readings are written.
		/// </summary>
		public NumberFormatInfo NumberFormat
		{
			get { return CultureInfo.CurrentCulture.NumberFormat; }
		}
	}
}
