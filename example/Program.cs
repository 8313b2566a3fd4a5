// The start: a form hosting the recorder control. It initialises the recording system, lists the
// input devices, records from the input device into the file named on the command line for a
// moment, stops, prints each event the control raises and the error codes, and closes.
using System;
using System.Windows.Forms;

static class Program
{
	[STAThread]
	static int Main(string[] args)
	{
		if (args.Length != 1)
		{
			Console.WriteLine("usage: Example.exe OUTPUT-FILE");
			return 1;
		}
		Form form = new Form { Text = "AudioSoundRecorder example" };
		AudioSoundRecorder.AudioSoundRecorder recorder = new AudioSoundRecorder.AudioSoundRecorder();
		form.Controls.Add(recorder);
		recorder.InputFormatsAvailable += (sender, e) => Console.WriteLine("event: InputFormatsAvailable");
		recorder.RecordingStarted += (sender, e) => Console.WriteLine("event: RecordingStarted");
		recorder.RecordingPaused += (sender, e) => Console.WriteLine("event: RecordingPaused");
		recorder.RecordingResumed += (sender, e) => Console.WriteLine("event: RecordingResumed");
		recorder.RecordingSize64 += (sender, e) => Console.WriteLine("event: RecordingSize64 " + e.nDataSize + " bytes");
		recorder.RecordingDuration64 += (sender, e) => Console.WriteLine("event: RecordingDuration64 " + e.nDuration + " ms");
		recorder.RecordingFinalizationStarted += (sender, e) => Console.WriteLine("event: RecordingFinalizationStarted");
		recorder.RecordingFinalizationDone += (sender, e) => Console.WriteLine("event: RecordingFinalizationDone " + e.nResult);
		recorder.RecordingStopped += (sender, e) =>
		{
			Console.WriteLine("event: RecordingStopped " + (e.bResult ? "success" : "failure"));
			form.BeginInvoke((Action)form.Close);
		};

		Timer timer = new Timer { Interval = 1500 };
		timer.Tick += (sender, e) =>
		{
			timer.Stop();
			Console.WriteLine("Stop: " + recorder.Stop());
		};
		form.Load += (sender, e) =>
		{
			Console.WriteLine("InitRecordingSystem: " + recorder.InitRecordingSystem());
			Console.WriteLine("LastError: " + recorder.LastError);
			for (short i = 0; i < recorder.GetInputDevicesCount(); i++)
				Console.WriteLine("input device " + i + ": " + recorder.GetInputDeviceDesc(i));
			Console.WriteLine("StartFromInputDevice: " + recorder.StartFromInputDevice(args[0]));
			timer.Start();
		};
		Application.Run(form);
		return 0;
	}
}
