// Design-time support: the control's designer, and the About box the About property opens.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

namespace AudioSoundRecorder
{
	/// <summary>The control's designer.</summary>
	public class DesignTime : System.Windows.Forms.Design.ControlDesigner
	{
	}

	/// <summary>The editor of the About property: opens the About box.</summary>
	public class AboutBoxEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (AboutBoxForm form = new AboutBoxForm())
				form.ShowDialog();
			return value;
		}
	}

	/// <summary>Shows the assembly's copyright and product version; closes on OK.</summary>
	public class AboutBoxForm : Form
	{
		public AboutBoxForm()
		{
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

			Label labelAbout = new Label();
			labelAbout.Name = "labelAbout";
			labelAbout.Text = info.LegalCopyright + Environment.NewLine + "Version " + info.ProductVersion;
			labelAbout.SetBounds(12, 12, 296, 60);

			Button buttonOK = new Button();
			buttonOK.Name = "buttonOK";
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.SetBounds(233, 80, 75, 23);

			Text = "About";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 115);
			Controls.Add(labelAbout);
			Controls.Add(buttonOK);
			AcceptButton = buttonOK;
		}
	}
}
