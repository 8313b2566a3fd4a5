/*
 * Wraps the native audio layer reached through DJ so the recorder control can register callbacks,
 * apply a filter and a band equalizer, start recordings from a zip entry, an ASIO device or a
 * player handle, load sound for playback, and read peak levels and tags. Nearly every method
 * forwards one native call, casts the returned number to enumErrorCodes, stores it in m_errorLast
 * and returns it, so m_errorLast holds the outcome of the latest wrapper that sets it. Some calls
 * receive m_nRecorderIndex shifted by 1000 and others the plain index, and each native function
 * must keep getting the form it gets here. The start methods share one order: normalize paths with
 * CheckUnicodePathname, call SendRecordingParameters, close the sound at m_nPlayerIndex, then
 * start the native recorder. The delegate types at the end give the signatures of the control's
 * event handlers.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security;
using Microsoft.Win32;
using System.IO;

namespace AudioSoundRecorder
{
	#region Main Class
	//--------- start of control class.

	public partial class AudioSoundRecorder : System.Windows.Forms.UserControl
	{
		#region DJ WRAPPER FUNCTIONS
		/* MAIN WAVEFORM NOTIFICATIONS */
		public enumErrorCodes CallbackWaveformValueChangeSet(CallbackWaveformValueChange function) { m_errorLast = (enumErrorCodes)DJ.CallbackWaveformValueChangeSet((short)(m_nRecorderIndex+1000), function); return m_errorLast; }


		/* RECORDER EVENTS */
		public enumErrorCodes CallbackForRecorderEventsSet(CallbackForRecorderEvents function) { m_errorLast = (enumErrorCodes)DJ.CallbackForRecorderEventsSet(m_nRecorderIndex, function); return m_errorLast; }


		/* COREAUDIOWRAPPER FUNCTIONS */
		public enumErrorCodes CallbackForCoreAudioEventsSet(CallbackForCoreAudioEvents function) { m_errorLast = (enumErrorCodes)DJ.CallbackForCoreAudioEventsSet(function); return m_errorLast; }

		/* SPECTRUM VIEW */
		public enumErrorCodes CallbackWaveAnalyzerSpectralViewStartSet(CallbackWaveAnalyzerSpectralViewStart function) { m_errorLast = (enumErrorCodes)DJ.CallbackForWAnalyzerSpectralViewStartEventsSet((short)(m_nRecorderIndex+1000), function); return m_errorLast; }
		/// <summary>
		/// The spectral view start and done callbacks, like the waveform and zip callbacks, are
		/// registered under the index plus 1000. The recorder events callback uses the plain index,
		/// and the CoreAudio and device change callbacks take no index at all, so nothing ties them
		/// to this control's index.
		/// </summary>
		public enumErrorCodes CallbackWaveAnalyzerSpectralViewDoneSet(CallbackWaveAnalyzerSpectralViewDone function) { m_errorLast = (enumErrorCodes)DJ.CallbackForWAnalyzerSpectralViewStopEventsSet((short)(m_nRecorderIndex+1000), function); return m_errorLast; }


		/* ZIP PROGRESS */
		public enumErrorCodes CallbackZipOperationPercSet(CallbackZipOperationPerc function) { m_errorLast = (enumErrorCodes)DJ.CallbackForZipOperationPercSet((short)(m_nRecorderIndex+1000), function); return m_errorLast; }

		//dispositivi
		public enumErrorCodes CallbackDeviceChangeSet(CallbackDeviceChange function) { m_errorLast = (enumErrorCodes)DJ.CallbackDeviceChangeSet(function); return m_errorLast; }
		#endregion
		
		#region METHODS


		/// <summary>
		/// Passes this.Handle, the control's window handle, instead of a recorder index; reading
		/// Handle makes WinForms create the handle if it does not exist yet.
		/// </summary>
		public enumErrorCodes CallbackForDownloaderEventsSet(CallbackForDownloaderEvents function) { m_errorLast = (enumErrorCodes)DJ.CallbackForDownloaderEventsParamSet(this.Handle, function); return m_errorLast; }

		public enumErrorCodes FilterApply(enumFilterNames nFilterName, enumFilterTypes nFilterType, float fFrequency1, float fFrequency2, float fGain, float fTransitionTime)
		{ 
			// Gain is taken as a percentage and divided by 100 before the native call, so 50 is
			// sent as 0.5; the filter name and type enums are narrowed to short.
			m_errorLast = (enumErrorCodes)DJ.FilterApplyRecorder(m_nRecorderIndex, (short)nFilterName, (short)nFilterType, fFrequency1, fFrequency2, fGain/100, fTransitionTime);
			return m_errorLast; 
		}
		public enumErrorCodes FilterReset() { m_errorLast = (enumErrorCodes)DJ.FilterResetRecorder(m_nRecorderIndex); return m_errorLast; }
		/// <summary>
		/// Takes no filter name or type, only the four numeric values; gain is again divided by
		/// 100, so 200 is sent as 2.
		/// </summary>
		public enumErrorCodes FilterParametersSet(float fFrequency1, float fFrequency2, float fGain, float fTransitionTime) { m_errorLast = (enumErrorCodes)DJ.FilterSetParametersRecorder(m_nRecorderIndex, fFrequency1, fFrequency2, fGain/100, fTransitionTime); return m_errorLast; }

		public enumErrorCodes FilterParametersGet(ref enumFilterNames nFilterName,ref enumFilterTypes nFilterType, ref float fFrequency1, ref float fFrequency2, ref float fGain, ref float fTransitionTime)
		{ 
			// The native call writes plain ints, so they are read into locals and cast to the
			// enums afterwards.
			int nFType = 0, nFName = 0;
			m_errorLast = (enumErrorCodes)DJ.FilterGetParametersRecorder(m_nRecorderIndex, ref nFName, ref nFType, ref fFrequency1, ref fFrequency2, ref fGain, ref fTransitionTime);
			// Reverses the division by 100 in FilterApply and FilterParametersSet: a native 0.75
			// is returned as 75. This runs whatever error code the native call returned.
			fGain = fGain*100;
			nFilterName = (enumFilterNames) nFName;
			nFilterType = (enumFilterTypes) nFType;
			return m_errorLast; 
		}

        //---------------------------
        public enumErrorCodes StartFromZipFile(String strOutputPath, String strZipPathname, String strPassword, String strEntryName)
        {
            // The zip being read is normalized with false and the output path with true; every
            // method here follows the same split, true for files to be written and false for files
            // to be read.
            strZipPathname = CheckUnicodePathname(strZipPathname, false);
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            // Recording settings are pushed before the start call, and the sound held at
            // m_nPlayerIndex is closed before recording begins.
            this.SendRecordingParameters();
            DJ.CloseSound(this.m_nPlayerIndex);
            // The zip start always passes the custom frequency and channel count, whereas the ASIO
            // and player starts first check m_nResampleMode; the -1 is passed as given.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromZipW(this.m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath, strZipPathname, strPassword, strEntryName);
            return m_errorLast;
        }

        public enumErrorCodes StartSplitFromZipFile(String strOutputPathLeft, String strOutputPathRight, String strZipPathname, String strPassword, String strEntryName)
        {
            strZipPathname = CheckUnicodePathname(strZipPathname, false);
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);

            // Both output paths reach the native side as one string joined by the separator
            // "|@#|", so left "a.wav" and right "b.wav" become "a.wav|@#|b.wav", passed where
            // StartFromZipFile passes a single path.
            String strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;

            this.SendRecordingParameters();
            DJ.CloseSound(this.m_nPlayerIndex);
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromZipW(this.m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname, strZipPathname, strPassword, strEntryName);
            return m_errorLast;
        }
		//---------------------------
        public enumErrorCodes LoadSoundForPlayback(String strPathname)
        {
            // Closes whatever is loaded at m_nPlayerIndex, then loads the file under the shifted
            // index, recorder index plus 1000.
            strPathname = CheckUnicodePathname(strPathname, false);
            DJ.CloseSound(this.m_nPlayerIndex);
            m_errorLast = (enumErrorCodes)DJ.LoadSoundFast ((short)(this.m_nRecorderIndex+1000), strPathname);
            return m_errorLast;
        }

        public enumErrorCodes StreamPeakLevelsGet(float[] tPeakLevels, int nLengthInMs, bool bRms, bool bStereo, enumVolumeScales nScaleType)
        {
			// The array is pinned so its address stays fixed while the native call writes into it.
			// Only the pointer is passed, with no array length, so the caller must size
			// tPeakLevels for what nLengthInMs and bStereo produce.
			GCHandle	ghValues = GCHandle.Alloc(tPeakLevels, GCHandleType.Pinned);
			try
			{
	      		IntPtr	pValuesBuffer = ghValues.AddrOfPinnedObject();
				m_errorLast = (enumErrorCodes)DJ.StreamPeakLevelsGet((short)(m_nRecorderIndex+1000), pValuesBuffer, nLengthInMs, bRms, bStereo, (short)nScaleType);
			}
			finally
			{
				// Freeing in finally releases the pin even if the native call throws; IsAllocated
				// keeps Free from running on a handle that was never allocated.
				if (ghValues.IsAllocated) ghValues.Free();
			}
            return m_errorLast;
        }

		// BOOL RecorderEqualizerBandAdd(int nRecorderHandle, float fFrequency, float fBandwidth, float fGain);
        public enumErrorCodes EqualizerBandAdd(float fFrequency, float fBandwidth, float fGain)
		{
			// Unlike the filter methods, equalizer gain is passed through with no division by 100.
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerBandAdd(m_nRecorderIndex, fFrequency, fBandwidth, fGain);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerBandRemove(int nRecorderHandle, float fFrequency);
        public enumErrorCodes EqualizerBandRemove(float fFrequency)
        {
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerBandRemove(m_nRecorderIndex, fFrequency);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerBandSetGain(int nRecorderHandle, float fFrequency, float fGainDecibel);
        public enumErrorCodes EqualizerBandGainSet(float fFrequency, float fGainDecibel)
        {
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerBandSetGain(m_nRecorderIndex, fFrequency, fGainDecibel);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerLoadPresets(int nRecorderHandle, short nPreset);
        public enumErrorCodes EqualizerLoadPresets(enumEqualizerPresets nPreset)
        {
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerLoadPresets(m_nRecorderIndex, (short)nPreset);
			return m_errorLast;
		}

		// int RecorderEqualizerBandGetCount(int nRecorderHandle);
        public enumErrorCodes EqualizerBandCountGet(ref int nCount)
        {
			// The native count is narrowed to short: zero or more is the band count, and a
			// negative value is an error code. On error nCount keeps the value the caller passed
			// in.
			short nValue = (short)DJ.RecorderEqualizerBandGetCount(m_nRecorderIndex);
			if (nValue >= 0)
			{
				nCount = nValue;
				m_errorLast = enumErrorCodes.ERR_NOERROR;
			}
			else
			{
				m_errorLast = (enumErrorCodes)nValue;
			}
			return m_errorLast;
        }

		// BOOL RecorderEqualizerBandGetParams(int nRecorderHandle, float fFrequency, float *pfBandwidth, float *pfGain);
        public enumErrorCodes EqualizerBandParamsGet(float fFrequency, ref float fBandWidth, ref float fGain)
        {
			// The native side writes the band's bandwidth and gain into the two ref arguments.
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerBandGetParams(m_nRecorderIndex, fFrequency, ref fBandWidth, ref fGain);
			return m_errorLast;
		}
	
		// BOOL RecorderEqualizerBandSetParams(int nRecorderHandle, float fFrequency, float fBandwidth, float fGain);
        public enumErrorCodes EqualizerBandParamsSet(float fFrequency, ref float fBandwidth, ref float fGain)
        { 
			// The ref parameters are only read here; their values go to the native call unchanged
			// and are never written back.
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerBandSetParams(m_nRecorderIndex, fFrequency, fBandwidth, fGain);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerReset(int nRecorderHandle);
        public enumErrorCodes EqualizerReset()
        {
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerReset(m_nRecorderIndex);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerEnable(int nRecorderHandle, BOOL bEnable);
        public enumErrorCodes EqualizerEnable(bool bEnable)
        {
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerEnable(m_nRecorderIndex, bEnable); 
			return m_errorLast;
		}

		// BOOL RecorderEqualizerIsEnabled(int nRecorderHandle);
        public enumErrorCodes EqualizerIsEnabled(ref bool bEnabled)
        {
			// The enabled state is written into bEnabled; the return value only reports whether
			// the query succeeded.
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerIsEnabled(m_nRecorderIndex, ref bEnabled);
			return m_errorLast;
		}

		// float RecorderEqualizerBandGetFrequency(int nRecorderHandle, int nIndex);
        public enumErrorCodes EqualizerBandFrequencyGet(int nIndex, ref float fFrequency)
        {
			// One float carries either result. Above zero it is a frequency, so 1000.0 is stored
			// in fFrequency. Zero or below is truncated to int and stored as the error code,
			// leaving fFrequency as passed.
			float fValue = DJ.RecorderEqualizerBandGetFrequency(m_nRecorderIndex, nIndex);
			if (fValue > 0)
			{
				fFrequency = fValue;
				m_errorLast = enumErrorCodes.ERR_NOERROR;
			}
			else
			{
				m_errorLast = (enumErrorCodes)((int)fValue);
			}
			return m_errorLast;
		}
	
		// BOOL RecorderEqualizerLoad(int nRecorderHandle, char *pszPathname);
        public enumErrorCodes EqualizerLoadFromFile(String strPathname)
        {
			strPathname = CheckUnicodePathname(strPathname, false);
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerLoad(m_nRecorderIndex, strPathname);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerLoadFromBuffer(int nRecorderHandle, char *pBuffer, int nBufferLength);
        public enumErrorCodes EqualizerLoadFromMemoryStream(MemoryStream ms)
        {
			// GetBuffer returns the stream's whole internal array, which can be longer than the
			// data, so Length is sent separately and data is taken from the start regardless of
			// Position. GetBuffer throws UnauthorizedAccessException for a MemoryStream built
			// without a publicly visible buffer.
			byte[]	bBuffer = ms.GetBuffer();
			int		nBufferLength = (int)ms.Length;

			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerLoadFromBuffer(m_nRecorderIndex, bBuffer, nBufferLength);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerSave(int nRecorderHandle, char *pszPathname);
        public enumErrorCodes EqualizerSaveToFile(String strPathname)
        {
			strPathname = CheckUnicodePathname(strPathname, true);
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerSave(m_nRecorderIndex, strPathname);
			return m_errorLast;
		}

		// BOOL RecorderEqualizerSaveToBuffer(int nRecorderHandle, char *pBuffer, int nBufferLength);
        public enumErrorCodes EqualizerSaveToMemoryStream(MemoryStream ms)
        {
			int	nCurrLength = 0;

			// The first native call asks how many bytes the saved equalizer needs; on failure the
			// method returns before the stream is touched.
			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerSaveToBufferGetLength(m_nRecorderIndex, ref nCurrLength);
			if (m_errorLast != enumErrorCodes.ERR_NOERROR) return m_errorLast;

			// SetLength sizes the stream to exactly that count, so GetBuffer returns an array at
			// least nCurrLength long for the native side to fill. Position is not set to 0, so a
			// caller reading the data back must seek first.
			ms.SetLength(nCurrLength);
			byte [] bBuffer = ms.GetBuffer();
			int nBufferLength = (int)ms.Length;

			m_errorLast = (enumErrorCodes)DJ.RecorderEqualizerSaveToBuffer(m_nRecorderIndex, bBuffer, nBufferLength);
			return m_errorLast;
		}
        
        public void EffectsOnSpectrumEnable(bool bEnable)
        {
            // A global switch: no recorder index is sent and no result is kept, so m_errorLast
            // keeps its previous value.
            DJ.RecFeedbacksWithDspFx(bEnable);
        }

        public void EnableInternalEncoders(bool bEnable)
        {
            // Like EffectsOnSpectrumEnable, this takes no recorder index and leaves m_errorLast
            // unchanged.
            DJ.EnableInternalEncoders(bEnable);
        }

        public enumErrorCodes SetFolderForTempFiles(string strPath)
        { 
			// The folder string is passed to the native side as given.
			m_errorLast = (enumErrorCodes)DJ.SetFolderForTempFiles(strPath);
			return m_errorLast;
		}

        public enumErrorCodes GetInputDeviceType (Int16 nInputDevice, ref enumCoreAudioDeviceTypes nDeviceType, ref bool bIsLoopback)
        {
            // The native side writes the device type as an int, which is cast to
            // enumCoreAudioDeviceTypes after the call.
            int nCADeviceType = 0;
			m_errorLast = (enumErrorCodes)DJ.GetInputDeviceType(nInputDevice, ref nCADeviceType, ref bIsLoopback);
            nDeviceType = (enumCoreAudioDeviceTypes)nCADeviceType;
			return m_errorLast;
		}

        public enumErrorCodes StartSplitFromAsioDevice(Int16 nDeviceIndex, Int16 nFirstChannel, String strOutputPathLeft, String strOutputPathRight)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);

            String strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;

            this.SendRecordingParameters();
            DJ.CloseSound(this.m_nPlayerIndex);
            // In native format mode the start passes m_nResampleNativeFormat; in any other mode it
            // passes the custom frequency and channel count plus -1. Both calls get the joined
            // left and right path string.
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromAsioDeviceW(this.m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, nDeviceIndex, nFirstChannel, 2, strPathname);
            else
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromAsioDeviceW(this.m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, nDeviceIndex, nFirstChannel, 2, strPathname);
            return m_errorLast;
        }

        public enumErrorCodes StartFromDjStudioPlayer(int nPlayerHandle, bool bApplyBeforeEffects, String strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            this.SendRecordingParameters();
            DJ.CloseSound(this.m_nPlayerIndex);
            // Same order as the other starts, with one output path; nPlayerHandle and
            // bApplyBeforeEffects are passed through unchanged, and the resample mode picks the
            // native-format or custom-parameter start.
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromPlayerW(this.m_nRecorderIndex, nPlayerHandle, bApplyBeforeEffects, EncodeFormats.m_nResampleNativeFormat, strOutputPath);
            else
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromPlayerW(this.m_nRecorderIndex, nPlayerHandle, bApplyBeforeEffects, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath);
            return m_errorLast;
        }

        public enumErrorCodes StartSplitFromDjStudioPlayer(int nPlayerHandle, bool bApplyBeforeEffects, String strOutputPathLeft, String strOutputPathRight)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);

            String strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;

            this.SendRecordingParameters();
            DJ.CloseSound(this.m_nPlayerIndex);
            // Uses the same "|@#|" joined path as the other split starts and the same resample
            // mode choice as StartFromDjStudioPlayer.
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromPlayerW(this.m_nRecorderIndex, nPlayerHandle, bApplyBeforeEffects, EncodeFormats.m_nResampleNativeFormat, strPathname);
            else
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromPlayerW(this.m_nRecorderIndex, nPlayerHandle, bApplyBeforeEffects, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname);
            return m_errorLast;
        }

		public Int16 IsTagAvailable(enumTagTypes nTagType)
		{
			Int16 nRet = DJ.IsTagAvailable((short)(m_nRecorderIndex+1000), (short)nTagType);
			// A result of zero or more is returned as is; a negative result goes to m_errorLast
			// and 0 is returned, so m_errorLast must be checked to tell a real 0 from a failure.
			if (nRet >= 0)
			{
				m_errorLast = enumErrorCodes.ERR_NOERROR;
				return nRet;
			}
			
			m_errorLast = (enumErrorCodes)nRet;
			return 0;
		}

		public String GetTagString(enumTagTypes nTagType, Int16 nStringIndex)
		{
			// A fresh 20480 char buffer, zero filled, is handed to the native call together with
			// that same size.
			char[] szBuffer = new char[20480];
			uint res = DJ.GetTagStringDotNet((Int16)(m_nRecorderIndex+1000), (Int16)nTagType, nStringIndex, szBuffer, 20480u);
			if (res == 0)
			{
				m_errorLast = enumErrorCodes.ERR_NOERROR;
				// A result of 0 is success; the zeros left after the text are cut by
				// TrimEnd('\0'), and Trim then removes surrounding whitespace.
				return new String(szBuffer).TrimEnd('\0').Trim();
			}
			
			// Any nonzero result becomes the error code and an empty string is returned, so "" can
			// mean an empty tag or a failure.
			m_errorLast = (enumErrorCodes)res;
			return "";
		}
		#endregion METHODS

        #region Audio Extraction events

        /// <summary>
        /// Handler signatures for the audio extraction done and percentage events, each with its
        /// own EventArgs type.
        /// </summary>
        public delegate void AudioExtractFromVideoDoneEventHandler(object sender, AudioExtractFromVideoDoneEventArgs e);
        public delegate void AudioExtractFromVideoPercEventHandler(object sender, AudioExtractFromVideoPercEventArgs e);

        #endregion Audio Extraction events

        #region AudioCD events
        
        /// <summary>
        /// Handler signatures for the CD events; each delegate has its own EventArgs type except
        /// where noted below.
        /// </summary>
        public delegate void CdCoverPictureFileAvailableEventHandler(object sender, CdCoverPictureFileAvailableEventArgs e);
        public delegate void CdCoverPictureFileAvailableExEventHandler(object sender, CdCoverPictureFileAvailableExEventArgs e);
        public delegate void CdDriveReadErrorEventHandler(object sender, CdDriveReadErrorEventArgs e);
        public delegate void CdDriveSpeedChangeEventHandler(object sender, CdDriveSpeedChangeEventArgs e);
        public delegate void CdPlayerEventHandler(object sender, CdPlayerEventArgs e);
        public delegate void CdPlayerExEventHandler(object sender, CdPlayerExEventArgs e);
        public delegate void CdPlayerStatusChangedEventHandler(object sender, CdPlayerStatusChangedEventArgs e);
        public delegate void CdRippingAutomationStoppedEventHandler(object sender, CdRippingAutomationStoppedEventArgs e);
        public delegate void CdRippingAutomationTotalPercEventHandler(object sender, CdRippingAutomationTotalPercEventArgs e);
        public delegate void CdRippingEventHandler(object sender, CdRippingEventArgs e);
        public delegate void CdRippingPercEventHandler(object sender, CdRippingPercEventArgs e);
        public delegate void CdRippingSize64EventHandler(object sender, CdRippingSize64EventArgs e);
        /// <summary>
        /// These attributes hide CdRippingSizeEventHandler from IntelliSense and the property
        /// browser; CdRippingSize64EventHandler, with its own args type, stays visible.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public delegate void CdRippingSizeEventHandler(object sender, CdRippingSizeEventArgs e);
        public delegate void CdRippingStoppedEventHandler(object sender, CdRippingStoppedEventArgs e);
        public delegate void CddbInfoEventHandler(object sender, CddbInfoEventArgs e);
        public delegate void CddbServersListAvailableEventHandler(object sender, CddbServersListAvailableEventArgs e);

        #endregion AudioCD events

        #region Downloader events

        /// <summary>
        /// Handler signature for the downloader's URL connection event.
        /// </summary>
        public delegate void ConnectionToUrlDoneEventHandler(object sender, ConnectionToUrlDoneEventArgs e);

        #endregion Downloader events

        #region CoreAudio events

        public delegate void CoreAudioDeviceDefaultChangeEventHandler(object sender, CoreAudioDeviceDefaultChangeEventArgs e);
        public delegate void CoreAudioDevicePartVolumeChangeEventHandler(object sender, CoreAudioDevicePartVolumeChangeEventArgs e);
        public delegate void CoreAudioDeviceStateChangeEventHandler(object sender, CoreAudioDeviceStateChangeEventArgs e);
        /// <summary>
        /// The volume change and VU meter change handlers share CoreAudioDeviceEventArgs, so one
        /// method can handle both events.
        /// </summary>
        public delegate void CoreAudioDeviceVolumeChangeEventHandler(object sender, CoreAudioDeviceEventArgs e);
        public delegate void CoreAudioDeviceVuMeterChangeEventHandler(object sender, CoreAudioDeviceEventArgs e);

        public delegate void CoreAudioSessionVolumeChangeEventHandler(object sender, CoreAudioSessionVolumeChangeEventArgs e);

        #endregion CoreAudio events
	}
	#endregion
}
