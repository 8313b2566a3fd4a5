// The start: a form hosting the recorder control, which initialises the recording system,
// prints the result and the last error, and closes.
using System;
using System.Windows.Forms;
using AudioSoundRecorder;

static class Program
{
	[STAThread]
	static void Main()
	{
		Form form = new Form { Text = "AudioSoundRecorder example" };
		AudioSoundRecorder.AudioSoundRecorder recorder = new AudioSoundRecorder.AudioSoundRecorder();
		form.Controls.Add(recorder);
		form.Load += (sender, e) =>
		{
			Console.WriteLine("InitRecordingSystem: " + recorder.InitRecordingSystem());
			Console.WriteLine("LastError: " + recorder.LastError);
			form.BeginInvoke((Action)form.Close);
		};
		Application.Run(form);
	}
}
