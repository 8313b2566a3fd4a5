// Tests of the jobs of AudioSoundRecorder.SessionsAndRipping.cs that reach the engine's options: CD ripping options and automation, legacy mixer, gain controller, drivers, quality and versions.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	/// <summary>
	/// Each test creates and disposes its own Host, which puts the control on a shown form and
	/// asserts that InitRecordingSystem succeeds. The test then reads back, through host.Engine and
	/// r.DJ, what the control's calls wrote into the engine.
	/// </summary>
	public class EngineOptionsTests
	{
		/// <summary>
		/// Several calls are checked with one Assert against an array of OK values, so a failure
		/// points to the position of the call that went wrong.
		/// </summary>
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		const int BadIndex = djWrapper.ERR_INVALID_INDEX;
		/// <summary>
		/// The first test expects a range of 2 to 12 in this unit to reach the engine as 2000 to
		/// 12000 ms, so unit 1 is used here as seconds.
		/// </summary>
		const enumScaleUnits Seconds = (enumScaleUnits)1;
		/// <summary>
		/// Every rip in this class writes to this one file. Test parallelization is disabled by the
		/// assembly attribute in Host.cs, so no two rips run at once.
		/// </summary>
		static readonly string RipPath = Path.Combine(Path.GetTempPath(), "rip.wav");

		[Fact]
		public void CdRippingRangeResampleNormalizationAndCodecReachTheRip()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				var rec = host.Engine;
				CdRippingStoppedEventArgs stopped = null;
				r.CdRippingStopped += (s, e) => stopped = e;
				// Range, resampling and normalization are set before the start, so the checks
				// after it show what the start carried into the rip.
				Assert.Equal(new[] { OK, OK, OK, OK }, new[] { r.CdRippingSetRange(2, 12, Seconds), r.CdRippingSetResampleParams(8000, 1, 8),
					r.CdRippingNormalizationEnable(true, 90f, 10f, 95f), r.CdRippingStartUsingCodec(0, 1, 2, 3, RipPath) });
				// The bit depth is held as a short in the engine, which is why the expected tuple
				// casts 8.
				Assert.Equal((8000, 1, (short)8, true, 90f, 10f, 95f), (rec.nRipFrequency, rec.nRipChannels, rec.nRipBits, rec.bRipNormalize, rec.fRipNormTarget, rec.fRipNormBelow, rec.fRipNormAbove));
				// Codec 2 and format 3 are the two arguments before the path. The range arrives in
				// ms: 2 s becomes 2000 and 12 s becomes 12000.
				Assert.Equal((2, 3, 2000, 12000), (rec.nAcmCodec, rec.nAcmCodecFormat, r.DJ.m_nRipFromMs, r.DJ.m_nRipToMs));
				// PumpUntil gives false after two seconds without the stop event, so a rip that
				// never ends fails here instead of hanging the run.
				Assert.True(Host.PumpUntil(() => stopped != null));
				Assert.True(stopped.bCompleted);

				// The ACM format description given with the rip reaches the engine, as long as the size says.
				stopped = null;
				// Six bytes are passed with a size of 4, and only the first four are expected in
				// rec.ripWavFormat.
				Assert.Equal(OK, r.CdRippingStartUsingCodecWavFormat(0, 2, new byte[] { 1, 0, 2, 0, 9, 9 }, 4, RipPath));
				Assert.Equal(new byte[] { 1, 0, 2, 0 }, rec.ripWavFormat);
				Assert.Equal(OK, r.CdRippingStop());
				Assert.True(Host.PumpUntil(() => stopped != null));
				// A rip stopped by hand reports itself as not completed, and it carries the track
				// passed to the start (2).
				Assert.Equal((false, (short)2), (stopped.bCompleted, stopped.nCdTrackIndex));
			}
		}

		[Fact]
		public void CdRippingAutomationRipsTheAddedTracksInTurnAndAlbumsAreFoundByName()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				var started = new List<short>();
				bool bAutoStarted = false;
				short nTotal = -1;
				CdRippingAutomationStoppedEventArgs stopped = null;
				r.CdRippingAutomationStarted += (s, e) => bAutoStarted = true;
				r.CdRippingStarted += (s, e) => started.Add(e.nCdTrackIndex);
				r.CdRippingAutomationTotalPerc += (s, e) => nTotal = e.nPercentage;
				r.CdRippingAutomationStopped += (s, e) => stopped = e;

				// The first track rips only its first ten seconds, so both fit in the wait.
				Assert.Equal(new[] { OK, OK, OK, OK, OK }, new[] { r.CdRippingAutomationInit(0, false, 0, ""), r.CdRippingAutomationTrackAdd(1, RipPath),
					r.CdRippingAutomationTrackAdd(3, RipPath), r.CdRippingSetRange(0, 10, Seconds), r.CdRippingAutomationExec() });
				Assert.True(Host.PumpUntil(() => stopped != null));
				Assert.Equal((true, 100, true), (bAutoStarted, nTotal, stopped.bCompleted));
				// Tracks 1 and 3 start in the order they were added, and the total percentage ends
				// at 100.
				Assert.Equal(new short[] { 1, 3 }, started);

				CddbInfoEventArgs info = null;
				r.CddbAlbumInfoAvailable += (s, e) => info = e;
				Assert.Equal(OK, r.CdRequestAlbumInfo("the stand-in ensemble", "Stand-in Sessions", ""));
				Assert.True(Host.PumpUntil(() => info != null));
				Assert.True(info.bSuccess);
			}
		}

		[Fact]
		public void LegacyMixerLinesKeepTheirOwnVolumeAndMute()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				Assert.Equal(djWrapper.MixerNames.Length, r.GetMixersCount());
				Host.Is(r, djWrapper.MixerNames[0], r.GetMixerDesc(0));
				// The mixer setters give back a short, where 0 means success, rather than an
				// enumErrorCodes value.
				Assert.Equal(new short[] { 0, 0, 0, 0, 0, 0 }, new[] { r.SetMixerMasterVolume(0, 40), r.SetMixerWaveVolume(0, 50), r.SetMixerMicrophoneVolume(0, 60),
					r.SetMixerMasterMute(0, true), r.SetMixerWaveMute(0, false), r.SetMixerMicrophoneMute(0, true) });
				// Master, wave and microphone are the mixer's components 0, 1 and 2.
				Assert.Equal(new[] { 40, 50, 60 }, r.DJ.m_nMixerVolume[0]);
				Assert.Equal((40, 50, 60), (r.GetMixerMasterVolume(0), r.GetMixerWaveVolume(0), r.GetMixerMicrophoneVolume(0)));
				Host.Is(r, (true, false, true), (r.GetMixerMasterMute(0), r.GetMixerWaveMute(0), r.GetMixerMicrophoneMute(0)));
				// A mixer outside: the error code comes back through the value (false for a mute, "" for a text), and LastError.
				Host.Refused(r, BadIndex, r.SetMixerWaveVolume(1, 10));
				Host.Refused(r, BadIndex, r.GetMixerMasterVolume(1));
				// For a mute the expected false is written out, because Refused would convert the
				// nonzero code to true for a bool.
				Host.Is(r, false, r.GetMixerMicrophoneMute(-1), (enumErrorCodes)BadIndex);
				Host.Refused(r, BadIndex, r.GetMixerDesc(1));
			}
		}

		[Fact]
		public void GainControllerDriversAndQualitySettingsReachTheEngine()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				short nTarget = 0, nQuiet = 0, nRate = 0, nGain = 0;
				Assert.Equal(new[] { OK, OK, OK }, new[] { r.EnableAutoGainController(true), r.SetAutoGainControllerSettings(-6, -40, 3, 12),
					r.GetAutoGainControllerSettings(ref nTarget, ref nQuiet, ref nRate, ref nGain) });
				// The four settings read back through ref match what was set, and the engine's
				// bAgc flag shows that the controller is enabled.
				Assert.Equal((true, -6, -40, 3, 12), (host.Engine.bAgc, nTarget, nQuiet, nRate, nGain));
				Assert.Equal(OK, r.InitDriversType((enumDriverTypes)1));
				Host.Is(r, (enumDriverTypes)1, r.GetInputDeviceDriverType(0));
				// Channel 1 of input 0 reports the entry that the engine's InputChannelTypes table
				// holds for it.
				Host.Is(r, (enumInputChannelTypes)djWrapper.InputChannelTypes[0][1], r.GetInputDeviceChannelType(0, 1));
				// Outside the inputs, the error code comes back as the type.
				Host.Is(r, (enumDriverTypes)BadIndex, r.GetInputDeviceDriverType(2), (enumErrorCodes)BadIndex);
				Host.Is(r, (enumInputChannelTypes)BadIndex, r.GetInputDeviceChannelType(0, 2), (enumErrorCodes)BadIndex);
				Assert.Equal(OK, r.SetDownmixFilterQuality(3));
				// The stand-in grants no feature.
				Assert.Equal((enumErrorCodes)djWrapper.ERR_INVALID_KEY, r.EnableFeature(1, 2));
				// EnableFloatingPointQuality returns true and sets the DJ flag, and the earlier
				// downmix quality 3 is found in the engine.
				Assert.Equal((true, 3, true), (r.EnableFloatingPointQuality(true), host.Engine.nDownmixQuality, r.DJ.m_bFloatingPointQuality));
			}
		}

		[Fact]
		public void VersionsAreTheControlsFileVersionAndTheEnginesDotted()
		{
			using (Host host = new Host())
			{
				Assembly control = typeof(AudioSoundRecorder).Assembly;
				// The control version comes from the AssemblyFileVersion attribute, and the engine
				// version is the wrapper assembly's Version in dotted form.
				Assert.Equal(control.GetCustomAttribute<AssemblyFileVersionAttribute>().Version, host.Recorder.GetControlVersion());
				Assert.Equal(typeof(djWrapper).Assembly.GetName().Version.ToString(), host.Recorder.GetEngineVersion());
			}
		}
	}
}
