using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class StartTests
	{
		[Fact]
		public void InitialisesOnceAndTearsTheEngineDownWhenTheFormCloses()
		{
			Host host = new Host(false);
			Assert.Equal(host.Recorder.Handle, host.Recorder.m_hCtrlHandle);
			Assert.Equal(enumErrorCodes.ERR_NOERROR, host.Recorder.InitRecordingSystem());
			Assert.Equal(enumErrorCodes.ERR_ALREADY_INITIALIZED, host.Recorder.InitRecordingSystem());
			Assert.Equal(enumErrorCodes.ERR_ALREADY_INITIALIZED, host.Recorder.LastError);
			Assert.Equal(0, (int)host.Recorder.Status);

			host.Dispose();
			// The engine no longer holds the recorder.
			Assert.True((int)host.Recorder.Status < 0);
		}

		[Fact]
		public void InitRecorderStartsOnTheGivenInput()
		{
			using (Host host = new Host(false))
			{
				Assert.Equal(enumErrorCodes.ERR_NOERROR, host.Recorder.InitRecorder(1, 1));
				Assert.Equal(1, host.Engine.nInputDevice);
				Assert.Equal(1, host.Recorder.DJ.GetInputDeviceChannelDefault(1));
			}
		}

		[Fact]
		public void InitRecorderRefusesAChannelTheInputDoesNotHave()
		{
			using (Host host = new Host(false))
				Assert.True(host.Recorder.InitRecorder(0, 9) < 0);
		}

		[Fact]
		public void AboutBoxShowsTheVersionInformationAndClosesOnOk()
		{
			using (Host host = new Host(false))
			{
				string strShown = null;
				int nTicks = 0;
				Timer timer = new Timer { Interval = 50 };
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
