/*
 * Exercises the recorder's start-up paths through a Host fixture: initialising the recording
 * system once and waiting for the input-format event, opening an input device and channel, and
 * showing the about box. Each test builds and disposes its own Host.
 */
using System.Linq;
using System.Windows.Forms;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class StartTests
	{
		[Fact]
		public void InitRecordingSystemInitialisesOnceAndEnumeratesTheInputFormats()
		{
			using (Host host = new Host(false))
			{
				AudioSoundRecorder r = host.Recorder;
				bool bAvailable = false;
				r.InputFormatsAvailable += (sender, e) => bAvailable = true;
				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.InitRecordingSystem());
				Assert.Equal(0, (int)r.Status);
				// The flag is waited for rather than checked at once, since the event need not be
				// raised before InitRecordingSystem returns.
				Assert.True(Host.PumpUntil(() => bAvailable));
				// A second initialisation must be refused with ERR_ALREADY_INITIALIZED.
				Host.Refused(r, (int)enumErrorCodes.ERR_ALREADY_INITIALIZED, r.InitRecordingSystem());
			}
		}

		[Fact]
		public void InitRecorderOpensTheGivenInputAndRefusesAChannelItDoesNotHave()
		{
			using (Host host = new Host(false))
			{
				Assert.Equal(enumErrorCodes.ERR_NOERROR, host.Recorder.InitRecorder(1, 1));
				Assert.Equal(1, host.Engine.nInputDevice);
				Assert.Equal(1, host.Recorder.DJ.GetInputDeviceChannelDefault(1));
			}
			// A fresh Host keeps the refused channel 9 on input 0 apart from the device opened
			// above.
			using (Host host = new Host(false))
				Assert.Equal((enumErrorCodes)djWrapper.ERR_INVALID_INDEX, host.Recorder.InitRecorder(0, 9));
		}

		[Fact]
		public void AboutBoxShowsTheVersionInformationAndClosesOnOk()
		{
			using (Host host = new Host(false))
			{
				string strShown = null;
				int nTicks = 0;
				Timer timer = new Timer { Interval = 50 };
				// The timer polls open forms so the about box can be read and closed by its OK
				// button while AboutBox runs.
				timer.Tick += (sender, e) =>
				{
					foreach (Form form in Application.OpenForms)
					{
						if (form is AboutBoxForm)
						{
							timer.Stop();
							strShown = form.Controls["labelAbout"].Text;
							((Button)form.Controls["buttonOK"]).PerformClick();
							return;
						}
						// Closes a dialog that is not the about box, so the test fails instead of hanging.
						if (++nTicks > 40 && form != host.Form)
							form.Close();
					}
				};
				timer.Start();
				host.Recorder.AboutBox();
				timer.Dispose();
				Assert.NotNull(strShown);
				Assert.Contains(host.Recorder.About, strShown);
				Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is AboutBoxForm);
			}
		}
	}
}
