// Tests of the engine's messages turned into events by WndProc: a recording session and the
// teardown on WM_DESTROY.
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class MessageTests
	{
		[Fact]
		public void ASessionReportsTheEnginesValuesAndAFailedStopStopsTheRecorderFirst()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				long nSize = -1, nSize64 = -1, nDuration = -1, nDuration64 = -1, nPosition = -1, nPosition64 = -1;
				r.RecordingSize += (sender, e) => nSize = e.nDataSize;
				r.RecordingSize64 += (sender, e) => nSize64 = e.nDataSize;
				r.RecordingDuration += (sender, e) => nDuration = e.nDuration;
				r.RecordingDuration64 += (sender, e) => nDuration64 = e.nDuration;
				r.RecordingPosition += (sender, e) => nPosition = e.nPosition;
				r.RecordingPosition64 += (sender, e) => nPosition64 = e.nPosition;
				r.RecordingFinalizationStarted += (sender, e) => events.Add("finalizing");
				r.RecordingFinalizationDone += (sender, e) => events.Add("finalized " + e.nResult);

				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.StartFromDjStudioPlayer(1, true, Path.GetTempFileName()));
				host.Post((int)AudioSoundRecorder.DjMessages.UM_RECORDING_PAUSED, r.m_nRecorderIndex, 0, () => events.Contains("paused"));
				host.Post((int)AudioSoundRecorder.DjMessages.UM_RECORDING_RESUMED, r.m_nRecorderIndex, 0, () => events.Contains("resumed"));
				Host.Expect(events, "started", "paused", "resumed");
				// The engine reports a failure (lParam 0): the control stops the recorder, which then
				// reports its own successful stop.
				host.Post((int)AudioSoundRecorder.DjMessages.UM_RECORDING_STOP, r.m_nRecorderIndex, 0, () => events.Contains("stopped True"));
				Assert.Equal(new[] { "stopped False", "finalizing", "finalized ERR_NOERROR", "stopped True" }, events);
				Assert.Equal(0, (int)r.Status);
				short i = r.m_nRecorderIndex;
				Assert.Equal(new[] { r.DJ.RecordedSoundGetSizeRealTime64(i), r.DJ.RecordedSoundGetDurationRealTime64(i), r.DJ.RecordedSoundGetPositionRealTime64(i) },
					new[] { nSize64, nDuration64, nPosition64 });
				Assert.Equal(new[] { nSize64, nDuration64, nPosition64 }, new[] { nSize, nDuration, nPosition });
			}
		}

		[Fact]
		public void WmDestroyTearsTheEngineDownOnce()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				host.Post((int)AudioSoundRecorder.DjMessages.WM_DESTROY, 0, 0, () => (int)r.Status < 0);
				// A call on the removed recorder fails; a second WM_DESTROY leaves that error as it is,
				// since the teardown, which clears the last error, does not run again.
				Assert.NotEqual(enumErrorCodes.ERR_NOERROR, r.FilterReset());
				enumErrorCodes nError = r.LastError;
				host.Post((int)AudioSoundRecorder.DjMessages.WM_DESTROY, 0, 0, () => true);
				Host.PumpUntil(() => false);
				Assert.Equal(nError, r.LastError);
			}
		}
	}
}
