// Tests of the engine's messages turned into events by WndProc: the deferred input-formats
// enumeration, a recording session, an analysis and the teardown on WM_DESTROY.
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class MessageTests
	{
		[Fact]
		public void InputFormatsAreEnumeratedAfterTheRecordingSystemStarts()
		{
			using (Host host = new Host(false))
			{
				bool bAvailable = false;
				host.Recorder.InputFormatsAvailable += (sender, e) => bAvailable = true;
				Assert.Equal(enumErrorCodes.ERR_NOERROR, host.Recorder.InitRecordingSystem());
				Assert.True(Host.PumpUntil(() => bAvailable));
			}
		}

		[Fact]
		public void AZipStartRaisesTheSessionEventsWithTheEnginesValues()
		{
			string strZip = Host.TempSound(1000);
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = new List<string>();
				long nSize = -1, nSize64 = -1, nDuration = -1, nDuration64 = -1, nPosition = -1, nPosition64 = -1;
				r.RecordingStarted += (sender, e) => events.Add("started");
				r.RecordingSize += (sender, e) => nSize = e.nDataSize;
				r.RecordingSize64 += (sender, e) => nSize64 = e.nDataSize;
				r.RecordingDuration += (sender, e) => nDuration = e.nDuration;
				r.RecordingDuration64 += (sender, e) => nDuration64 = e.nDuration;
				r.RecordingPosition += (sender, e) => nPosition = e.nPosition;
				r.RecordingPosition64 += (sender, e) => nPosition64 = e.nPosition;
				r.RecordingFinalizationStarted += (sender, e) => events.Add("finalizing");
				r.RecordingFinalizationDone += (sender, e) => events.Add("finalized " + e.nResult);
				r.RecordingStopped += (sender, e) => events.Add("stopped " + e.bResult);
				r.RecordingPaused += (sender, e) => events.Add("paused");
				r.RecordingResumed += (sender, e) => events.Add("resumed");

				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.StartFromZipFile(Path.GetTempFileName(), strZip, "", "track.wav"));
				Assert.True(Host.PumpUntil(() => events.Contains("stopped True")));
				Assert.Equal(new[] { "started", "finalizing", "finalized ERR_NOERROR", "stopped True" }, events);
				Assert.Equal(r.DJ.RecordedSoundGetDurationRealTime64(r.m_nRecorderIndex), nDuration);
				Assert.True(nDuration >= 1000);
				Assert.Equal(nDuration, nDuration64);
				Assert.Equal(nDuration, nPosition);
				Assert.Equal(nPosition, nPosition64);
				Assert.Equal(r.DJ.RecordedSoundGetSizeRealTime64(r.m_nRecorderIndex), nSize);
				Assert.Equal(nSize, nSize64);

				events.Clear();
				host.Post(1184, r.m_nRecorderIndex, 0, () => events.Contains("paused"));
				host.Post(1185, r.m_nRecorderIndex, 0, () => events.Contains("resumed"));
			}
			File.Delete(strZip);
		}

		[Fact]
		public void AFailedStopStopsTheRecorderBeforeItIsReported()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<bool> results = new List<bool>();
				r.RecordingStopped += (sender, e) => results.Add(e.bResult);
				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.StartFromDjStudioPlayer(1, true, Path.GetTempFileName()));
				Assert.Equal(1, (int)r.Status);
				// The engine reports a failure (lParam 0): the control stops the recorder, which then
				// reports its own successful stop.
				host.Post(1170, r.m_nRecorderIndex, 0, () => results.Count == 2);
				Assert.Equal(new[] { false, true }, results);
				Assert.Equal(0, (int)r.Status);
			}
		}

		[Fact]
		public void AnAnalysisRaisesItsStartPercentageAndDoneWithThePeaks()
		{
			string strSound = Host.TempSound(2000);
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<short> percentages = new List<short>();
				bool bStarted = false;
				WaveAnalysisDoneEventArgs done = null;
				r.WaveAnalysisStart += (sender, e) => bStarted = true;
				r.WaveAnalysisPerc += (sender, e) => percentages.Add(e.nPercentage);
				r.WaveAnalysisDone += (sender, e) => done = e;

				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.DisplayWaveformAnalyzer.Create(host.Form.Handle, 0, 0, 400, 100));
				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.LoadSoundForPlayback(strSound));
				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.DisplayWaveformAnalyzer.AnalyzeFullSound());
				Assert.True(Host.PumpUntil(() => done != null));
				Assert.True(bStarted);
				Assert.Equal(new short[] { 50, 100 }, percentages);
				int nPeaks = 0;
				Assert.Equal(enumErrorCodes.ERR_NOERROR, r.DisplayWaveformAnalyzer.PeaksBufferLengthGet(0, -1, ref nPeaks));
				Assert.Equal(nPeaks, done.nTotalPeaksDetected);
				Assert.Equal((float)r.DJ.GetSoundDuration((short)(r.m_nRecorderIndex + 1000)) / nPeaks, done.fPeakDurationInMs);
				Assert.Equal(0, done.nMaxPeakLeft);
			}
			File.Delete(strSound);
		}

		[Fact]
		public void WmDestroyTearsTheEngineDownOnce()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				host.Post(0x0002, 0, 0, () => (int)r.Status < 0);
				// A call on the removed recorder fails; a second WM_DESTROY leaves that error as it is,
				// since the teardown, which clears the last error, does not run again.
				Assert.NotEqual(enumErrorCodes.ERR_NOERROR, r.FilterReset());
				enumErrorCodes nError = r.LastError;
				host.Post(0x0002, 0, 0, () => true);
				Host.PumpUntil(() => false);
				Assert.Equal(nError, r.LastError);
			}
		}
	}
}
