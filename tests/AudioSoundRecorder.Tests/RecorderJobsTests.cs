// Tests of the jobs of AudioSoundRecorder.FiltersAndEqualizer.cs and of the encoding and silence settings, through the control on a form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	/// <summary>
	/// Each test works on a fresh Host; Left and Right are fixed names in the temp folder that
	/// several tests use as the two outputs of a split recording.
	/// </summary>
	public class RecorderJobsTests
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		static readonly string Left = Path.Combine(Path.GetTempPath(), "left.wav"), Right = Path.Combine(Path.GetTempPath(), "right.wav");

		/// <summary>The equalizer's bands as the control reads them: count, then each band's frequency and parameters.</summary>
		static List<(float, float, float)> Bands(AudioSoundRecorder r)
		{
			int nCount = -1;
			Assert.Equal(OK, r.EqualizerBandCountGet(ref nCount));
			var bands = new List<(float, float, float)>();
			for (int i = 0; i < nCount; i++)
			{
				float fFrequency = 0, fBandwidth = 0, fGain = 0;
				Assert.Equal(OK, r.EqualizerBandFrequencyGet(i, ref fFrequency));
				// A band's parameters are asked for by its frequency, not by its index, so the
				// frequency is read first.
				Assert.Equal(OK, r.EqualizerBandParamsGet(fFrequency, ref fBandwidth, ref fGain));
				bands.Add((fFrequency, fBandwidth, fGain));
			}
			return bands;
		}

		[Fact]
		public void SplitStartsSendTheSettingsAndBothPathsJoined()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// Every encoding, silence and tagging setting is set on the control before the
				// start and is checked afterwards in what the engine received.
				r.EncodeFormatForRecording = (enumEncodingFormats)3; r.EncodeFormatForCdRipping = (enumEncodingFormats)4;
				r.EncodeWmaMode = (enumWmaEncodeModes)1; r.EncodeWmaVBRQuality = 75; r.EncodeWmaCBR = 96;
				r.EncodeOggMode = (enumOggEncodeModes)1; r.EncodeOggQuality = 0.5f; r.EncodeOggBitrate = 160;
				r.EncodeOggResampleFreq = 22050; r.EncodeOggDownmix = true; r.EncodeOggCustomString = "ogg";
				r.EncodeMp3Mode = (enumMp3EncodeModes)2; r.EncodeMp3Presets = (enumMp3EncodePresets)3; r.EncodeMp3ABR = 192;
				r.EncodeMp3CBR = 256; r.EncodeMp3Downmix = true; r.EncodeMp3CustomString = "mp3";
				r.EncodeAacMode = (enumAacEncodeModes)1; r.EncodeAacQuality = 0.25f; r.EncodeAacWrapInMP4 = true; r.EncodeAacCustomString = "aac";
				r.DiscardSilence = true; r.SilenceThreshold = 12; r.SilenceMinLength = 300; r.DiscardSilenceLogFile = "silence.log";
				r.CddbAddTagOnCdRipping = true;

				// The engine is given both outputs as one path, Left and Right joined by "|@#|".
				Assert.Equal(OK, r.StartSplitFromDjStudioPlayer(8, false, Left, Right));
				djWrapper.Recorder e = host.Engine;
				RECORDING_DESC d = e.recording;
				Assert.Equal(new object[] { Left + "|@#|" + Right, 8, "after effects" }, new object[] { e.strOutputPath, e.nSource, e.strSourceEntry });
				// The boolean settings arrive as 1 in the engine's description: EncodeOggDownmix
				// set to true shows up as bEncodeOggDownmix 1.
				Assert.Equal(new object[] { (short)3, (short)4, (short)1, 75, 96, (short)1, 0.5f, 160, 22050, 1, "ogg", (short)2, (short)3, 192, 256, 1, "mp3", 1 },
					new object[] { d.nEncodeFormatForRecording, d.nEncodeFormatForCdRipping, d.nEncodeWmaMode, d.nEncodeWmaVBRQuality, d.nEncodeWmaCBR,
						d.nEncodeOggMode, d.fEncodeOggQuality, d.nEncodeOggBitrate, d.nEncodeOggResampleFreq, d.bEncodeOggDownmix, d.strEncodeOggCustomString,
						d.nEncodeMp3Mode, d.nEncodeMp3Presets, d.nEncodeMp3ABR, d.nEncodeMp3CBR, d.bEncodeMp3Downmix, d.strEncodeMp3CustomString, d.bCddbAddTagOnCdRipping });
				// The AAC settings go into a description of their own, with the wrap flag as 1.
				// The silence settings are engine fields, and there the flag stays true.
				Assert.Equal(new object[] { (short)1, 0.25f, 1, "aac", true, (short)12, 300, "silence.log" },
					new object[] { e.recordingAac.nEncodeAacMode, e.recordingAac.fEncodeAacQuality, e.recordingAac.bEncodeAacWrapMp4, e.recordingAac.strEncodeAacCustomString,
						e.bDiscardSilence, e.nSilenceThreshold, e.nSilenceMinLength, e.strDiscardSilenceLogFile });

				Assert.Equal(OK, r.Stop());
				// The recording is stopped first, and the ASIO split start then gives the engine
				// the same joined path with its own source and entry.
				Assert.Equal(OK, r.StartSplitFromAsioDevice(1, 0, Left, Right));
				Assert.Equal(new object[] { Left + "|@#|" + Right, 1, "0+2" }, new object[] { e.strOutputPath, e.nSource, e.strSourceEntry });
			}
		}

		[Fact]
		public void AZipStartRecordsTheEntryAndCallsTheCallbacks()
		{
			string strZip = Host.TempSound(100);
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				List<string> events = Host.Events(r);
				r.ZipOperationStart += (sender, args) => events.Add("zip");
				r.ZipOperationPerc += (sender, args) => events.Add("zip " + args.nPercentage);
				r.ZipOperationDone += (sender, args) => events.Add("unzipped " + (int)args.nResult);
				var calls = new List<int>();
				var percs = new List<short>();
				// Only the recorder-events and zip-percentage callbacks record their calls; the
				// others are empty delegates whose storage alone is checked.
				CallbackForRecorderEvents onEvent = (i, nEvent, v) => calls.Add(nEvent);
				CallbackZipOperationPerc onPerc = (i, nPerc) => percs.Add(nPerc);
				CallbackWaveformValueChange onWave = (i, a, b) => { };
				CallbackForCoreAudioEvents onCore = (a, b, c) => { };
				CallbackWaveAnalyzerSpectralViewStart onViewStart = i => { };
				CallbackWaveAnalyzerSpectralViewDone onViewDone = (i, n) => { };
				CallbackDeviceChange onDevice = n => { };
				CallbackForDownloaderEvents onDownload = (a, b, c) => { };
				Assert.Equal(new[] { OK, OK, OK, OK, OK, OK, OK, OK }, new[] { r.CallbackForRecorderEventsSet(onEvent), r.CallbackZipOperationPercSet(onPerc),
					r.CallbackWaveformValueChangeSet(onWave), r.CallbackForCoreAudioEventsSet(onCore), r.CallbackWaveAnalyzerSpectralViewStartSet(onViewStart),
					r.CallbackWaveAnalyzerSpectralViewDoneSet(onViewDone), r.CallbackDeviceChangeSet(onDevice), r.CallbackForDownloaderEventsSet(onDownload) });
				djWrapper.Recorder e = host.Engine;
				// The six delegates checked here must be the very instances passed, stored in the
				// engine recorder or in r.DJ.
				Assert.Equal(new Delegate[] { onWave, onViewStart, onViewDone, onCore, onDevice, onDownload },
					new[] { e.cbWaveformValueChange, e.cbSpectralViewStart, e.cbSpectralViewDone, r.DJ.m_cbCoreAudio, r.DJ.m_cbDeviceChange, r.DJ.m_cbDownloader });

				Assert.Equal(OK, r.StartFromZipFile(Left, strZip, "", "a.wav"));
				Assert.Equal(new[] { Left, strZip, "a.wav" }, new[] { e.strOutputPath, e.strSource, e.strSourceEntry });
				// The zip events come between start and stop, with 50 and 100 percent and a result
				// of 0.
				Host.Expect(events, "started", "zip", "zip 50", "zip 100", "unzipped 0", "stopped True");
				// The recorder-events callback gets the engine's start and stop messages, in that
				// order.
				Assert.Equal(new[] { djWrapper.UM_RECORDING_START, djWrapper.UM_RECORDING_STOP }, calls);
				Assert.Equal(new short[] { 50, 100 }, percs);

				File.Delete(strZip);
				// With the zip deleted, the split start from it reports file-not-found.
				Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, r.StartSplitFromZipFile(Left, Right, strZip, "", "a.wav"));
			}
		}

		[Fact]
		public void FilterGainGoesOutDividedBy100AndIsReadBackAsSet()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				enumFilterNames name = 0;
				enumFilterTypes type = 0;
				float fFrequency1 = 0, fFrequency2 = 0, fGain = 0, fTime = 0;
				// A gain of 50 reaches the engine as 0.5, and 25 from FilterParametersSet reaches
				// it as 0.25.
				Assert.Equal(OK, r.FilterApply((enumFilterNames)1, (enumFilterTypes)2, 500, 2000, 50, 100));
				Assert.Equal(0.5f, host.Engine.fFilterGain);
				Assert.Equal(OK, r.FilterParametersSet(300, 3000, 25, 200));
				Assert.Equal(0.25f, host.Engine.fFilterGain);
				Assert.Equal(OK, r.FilterParametersGet(ref name, ref type, ref fFrequency1, ref fFrequency2, ref fGain, ref fTime));
				// The gain is read back as 25, as set and not divided. Name and type are still
				// those of FilterApply, since FilterParametersSet takes neither.
				Assert.Equal(((enumFilterNames)1, (enumFilterTypes)2, 25f), (name, type, fGain));
				Assert.Equal(OK, r.FilterReset());
				// After the reset there is no filter to describe, so the call gives a negative
				// code.
				Assert.True(r.FilterParametersGet(ref name, ref type, ref fFrequency1, ref fFrequency2, ref fGain, ref fTime) < 0);
			}
		}

		[Fact]
		public void EqualizerKeepsItsBandsAndGivesBackWhatWasSaved()
		{
			string strFile = Path.GetTempFileName();
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// fBandwidth and fGain are the values given to band 1000. fFrequency's -7 is a
				// marker that shows whether a failed read writes to it.
				float fBandwidth = 8, fGain = -5, fFrequency = -7;
				bool bEnabled = false;
				// The gain of band 100 goes from 3 to 4, band 1000 takes bandwidth 8 and gain -5,
				// and band 5000 is removed, which leaves two bands.
				Assert.Equal(new[] { OK, OK, OK, OK, OK, OK, OK, OK }, new[] { r.EqualizerBandAdd(100, 12, 3), r.EqualizerBandAdd(1000, 6, -2), r.EqualizerBandAdd(5000, 6, 0),
					r.EqualizerBandRemove(5000), r.EqualizerBandGainSet(100, 4), r.EqualizerBandParamsSet(1000, ref fBandwidth, ref fGain),
					r.EqualizerEnable(true), r.EqualizerIsEnabled(ref bEnabled) });
				Assert.True(bEnabled);
				// Each tuple is frequency, bandwidth and gain, in the order the bands are listed.
				var saved = new List<(float, float, float)> { (100, 12, 4), (1000, 8, -5) };
				Assert.Equal(saved, Bands(r));
				// An index past the bands: the engine's error, and the frequency asked for is left as it was.
				Host.Refused(r, djWrapper.ERR_INVALID_INDEX, r.EqualizerBandFrequencyGet(2, ref fFrequency));
				Assert.Equal(-7, fFrequency);

				MemoryStream ms = new MemoryStream();
				// The same two bands are saved both to the file and to the stream before the reset
				// empties the equalizer.
				Assert.Equal(new[] { OK, OK, OK }, new[] { r.EqualizerSaveToFile(strFile), r.EqualizerSaveToMemoryStream(ms), r.EqualizerReset() });
				Assert.Empty(Bands(r));
				Assert.Equal(OK, r.EqualizerLoadFromFile(strFile));
				Assert.Equal(saved, Bands(r));
				// A preset replaces the bands, so the memory load that follows has something to
				// restore.
				Assert.Equal(OK, r.EqualizerLoadPresets((enumEqualizerPresets)3));
				Assert.NotEqual(saved, Bands(r));
				Assert.Equal(OK, r.EqualizerLoadFromMemoryStream(ms));
				Assert.Equal(saved, Bands(r));
			}
			File.Delete(strFile);
		}

		[Fact]
		public void ALoadedSoundGivesItsPeakLevelsAndNoTags()
		{
			string strSound = Host.TempSound(100);
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				// Nothing loaded: the engine's error gives no tag, and LastError says so.
				Host.Is(r, (short)0, r.IsTagAvailable((enumTagTypes)1), (enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE);
				Assert.Equal(OK, r.LoadSoundForPlayback(strSound));
				// All 20 entries start as NaN, so any entry the call leaves unwritten fails
				// DoesNotContain.
				float[] peaks = Enumerable.Repeat(float.NaN, 20).ToArray();
				Assert.Equal(OK, r.StreamPeakLevelsGet(peaks, 10, false, true, (enumVolumeScales)1));
				Assert.DoesNotContain(float.NaN, peaks);
				// Even with a sound loaded, no tag of that type is reported and its string is
				// refused.
				Host.Is(r, (short)0, r.IsTagAvailable((enumTagTypes)1));
				Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, r.GetTagString((enumTagTypes)1, 0));
			}
			File.Delete(strSound);
		}

		[Fact]
		public void EngineSettingsReachTheEngine()
		{
			using (Host host = new Host())
			{
				AudioSoundRecorder r = host.Recorder;
				enumCoreAudioDeviceTypes type = 0;
				bool bLoopback = true;
				// The control enables the internal encoders when its window is created.
				Assert.True(r.DJ.m_bInternalEncoders);
				// These two settings return nothing, so they are checked through the engine's
				// fields below.
				r.EnableInternalEncoders(false);
				r.EffectsOnSpectrumEnable(true);
				Assert.Equal(new[] { OK, OK }, new[] { r.SetFolderForTempFiles(Path.GetTempPath()), r.GetInputDeviceType(1, ref type, ref bLoopback) });
				// bLoopback starts true, so the false read back shows the call wrote it; the type
				// must be the wrapper's entry for device 1.
				Assert.Equal((false, true, Path.GetTempPath(), djWrapper.InputDeviceTypes[1], false),
					(r.DJ.m_bInternalEncoders, r.DJ.m_bFeedbacksWithDspFx, r.DJ.m_strTempFolder, (int)type, bLoopback));
			}
		}
	}
}
