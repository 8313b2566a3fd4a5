/*
 * Wraps calls on the DJ class as public methods of the recorder control. They start recording
 * sessions from memory, clipboard, URL, video id, editing session, stream mixer, ASIO device, raw
 * or encrypted input, and CD tracks, and they also cover mixer volume and mute, automatic gain,
 * output file switching, version strings and resets. Most start methods follow the same sequence:
 * normalize the output path with CheckUnicodePathname, call SendRecordingParameters, call
 * DJ.CloseSound on m_nPlayerIndex, then pick a native-format or custom-parameter start call by
 * EncodeFormats.m_nResampleMode. m_nRecorderIndex selects the recorder for most calls, and
 * m_errorLast is overwritten by most methods with the cast result of their DJ call. Getters that
 * return data rather than a code report failure through a negative or fallback return value and
 * leave the cause in m_errorLast.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace AudioSoundRecorder
{
    public partial class AudioSoundRecorder : UserControl
    {
        // StartFromMemory
        // ======================= //
        public enumErrorCodes StartFromMemory(string strOutputPath, byte[] pBuffer, int nBufferLength)
        {
            // The true flag marks an output path. Input paths in this file go through the same
            // helper with false, as StartFromFileRaw and StartFromFileEncrypted show.
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            // Parameters are sent before the start call. Among the start methods here, only the
            // two CdRippingStartUsingCodec variants skip this step.
            SendRecordingParameters();
            // CloseSound receives the player index, not the recorder index. Its result is
            // discarded, so a failure here neither stops the start nor reaches m_errorLast.
            DJ.CloseSound(m_nPlayerIndex);
            // In native-format mode, the single stored m_nResampleNativeFormat value is passed.
            // Any other mode value takes the else branch, which uses the custom frequency and
            // channel count instead.
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                // pBuffer and nBufferLength are passed as given. Nothing here checks that the
                // length matches the array, so the caller must keep the two consistent.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromMemory
                (m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strOutputPath, pBuffer, nBufferLength);
            }
            else
            {
                // The -1 sits in the slot where the hidden clipboard overload passes nBits, so in
                // custom mode no bit depth is taken from EncodeFormats.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromMemory
                (m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1,
                    strOutputPath, pBuffer, nBufferLength);
            }

            // The same code just stored in m_errorLast is returned, so callers can use either the
            // return value or the stored error.
            return m_errorLast;
        }

        // RecorderStartFromClipboard
        // ========================== //
		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes RecorderStartFromClipboard(int nFrequency, int nChannels, int nBits, string strOutputPath)
        {
            // This overload takes frequency, channels and bits straight from the caller, so
            // EncodeFormats and its resample mode play no part in the format chosen.
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // The int arguments are forwarded unchanged. Compare StartFromClipboard, which fills
            // the same call from EncodeFormats and passes -1 for bits.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromClipboard(m_nRecorderIndex, nFrequency, nChannels, nBits, strOutputPath);

            return m_errorLast;
        }

		/// <summary>
		/// EditorBrowsableState.Never only hides the overload from editor completion lists; it
		/// stays public and callable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes RecorderStartFromClipboard(Int16 nFormatIndex, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // The caller's format index is used directly, where StartFromClipboard would pass
            // EncodeFormats.m_nResampleNativeFormat to this same DJ call.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartFromClipboard(m_nRecorderIndex, nFormatIndex, strOutputPath);

            return m_errorLast;
        }

        // StartFromClipboard
        // ====================== //
        public enumErrorCodes StartFromClipboard(string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // The mode switch reuses the two DJ calls of the hidden clipboard overloads; the two
            // paths differ only in where the format values come from.
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromClipboard(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strOutputPath);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromClipboard
                (m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath);
            }

            return m_errorLast;
        }

        // RecorderStartFromURL
        // ========================== //
		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes RecorderStartFromURL(int nFrequency, int nChannels, int nBits, string strOutputPath, string strURL)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // Unlike StartFromURL, the format is fixed by the caller's three int values whatever
            // the resample mode is. strURL is forwarded without normalization.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromURL(m_nRecorderIndex, nFrequency, nChannels, nBits, strOutputPath, strURL);
            return m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes RecorderStartFromURL(Int16 nFormatIndex, string strOutputPath, string strURL)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // The caller's format index replaces the stored native format; the output path is the
            // only string normalized.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartFromURL(m_nRecorderIndex, nFormatIndex, strOutputPath, strURL);
            return m_errorLast;
        }

        // StartFromURL
        // =================== //
        public enumErrorCodes StartFromURL(string strOutputPath, string strURL)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // Same native-or-custom split as the other start methods. Only the output path is
            // normalized; strURL is passed unchanged in both branches.
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromURL
                (m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strOutputPath, strURL);
            }
            else
            {
                // -1 again fills the bit-depth slot, matching the custom branches of the memory
                // and clipboard starts.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromURL
                (m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath, strURL);
            }

            return m_errorLast;
        }

        // StartFromYoutube
        // =================== //
        public enumErrorCodes StartFromYoutube(string strOutputPath, string strVideoId)
        {
            // Only the output path goes through CheckUnicodePathname; strVideoId is passed
            // unchanged to both branches below.
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // The mode check decides between the stored native format and the custom frequency and
            // channel pair, as in StartFromURL.
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromYoutube
                (m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strOutputPath, strVideoId);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromYoutube
                (m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath, strVideoId);
            }

            return m_errorLast;
        }

        // CdRippingStartUsingCodec
        // ============================ //
		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes CdRippingStartUsingCodec
            (int nCdDriveIndex, int nTrackIndex, Int16 nCodecIndex, Int16 nCodecFormatIndex, string strOutputPath)
        {
            // No SendRecordingParameters call precedes this rip. Encoding comes from the codec and
            // format indexes passed in, not from EncodeFormats.
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            DJ.CloseSound(m_nPlayerIndex);
            // Drive and track indexes are narrowed from int to Int16 without a range check, so
            // callers must keep them within Int16 limits.
            m_errorLast = (enumErrorCodes)DJ.CdRippingStartACM(m_nRecorderIndex, (Int16)nCdDriveIndex, (Int16)nTrackIndex, nCodecIndex, nCodecFormatIndex, strOutputPath);
            return m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes CdRippingStartUsingCodecWavFormat
            (int nCdDriveIndex, int nTrackIndex, byte[] pWavData, int sizeWavData, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            DJ.CloseSound(m_nPlayerIndex);
            // The wave format data and its size arrive as separate arguments, and the size is not
            // derived from pWavData.Length, so the caller must keep them in step.
            m_errorLast = (enumErrorCodes)DJ.CdRippingStartACMWithWavData(m_nRecorderIndex, (Int16)nCdDriveIndex, (Int16)nTrackIndex, pWavData, sizeWavData, strOutputPath);
            return m_errorLast;
        }

        // CdRippingSetRange
        // ==================== //
        public enumErrorCodes CdRippingSetRange(int nStartPosition, int nEndPosition, enumScaleUnits nScaleUnits)
        {
            // The scale-unit enum is cast to Int16 for the call, and the two positions are
            // forwarded unchanged. No start-before-end check is made here.
            m_errorLast = (enumErrorCodes)DJ.CdRippingSetRange(m_nRecorderIndex, nStartPosition, nEndPosition, (Int16)nScaleUnits);
            return m_errorLast;
        }

        // CdRippingSetResampleParams
        // ============================ //
        public enumErrorCodes CdRippingSetResampleParams(int nResampleFrequency, int nResampleChannels, int nResampleBitsPerSample)
        {
            // Bits per sample is narrowed to Int16 while frequency and channels stay int, matching
            // the DJ call's parameter types.
            m_errorLast = (enumErrorCodes)DJ.CdRippingSetResampleParams
            (m_nRecorderIndex, nResampleFrequency, nResampleChannels, (Int16)nResampleBitsPerSample);
            return m_errorLast;
        }

        // Mixer Code
        // =========== //
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 SetMixerMasterVolume(Int16 nIndex, Int16 nValue)
        {
            int retv;

            // The second argument selects the line: 0 in these Master methods, 1 in the Wave
            // methods, 2 in the Microphone methods.
            retv = DJ.SetMixerVolume(nIndex, 0, nValue);
            // Any non-negative result counts as success and is not kept. The method then returns
            // ERR_NOERROR cast to Int16, otherwise the negative code.
            if (retv >= 0)
                m_errorLast = enumErrorCodes.ERR_NOERROR;
            else
                m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 GetMixerMasterVolume(Int16 nIndex)
        {
            int retv;

            // A non-negative result is the volume itself and is returned. A negative result is
            // stored as the error and returned, so the sign alone tells success from failure.
            retv = DJ.GetMixerVolume(nIndex, 0);
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return (Int16)retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 SetMixerMasterMute(Int16 nIndex, bool bMute)
        {
            int retv;

            retv = DJ.SetMixerMute(nIndex, 0, bMute);
            if (retv >= 0)
                m_errorLast = enumErrorCodes.ERR_NOERROR;
            else
                m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetMixerMasterMute(Int16 nIndex)
        {
            Int16 retv;

            retv = DJ.GetMixerMute(nIndex, 0);
            // A non-negative result is read as a flag: any value above zero means muted, zero
            // means not muted.
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                if (retv > 0)
                    return true;
                return false;
            }
            // Failure also returns false, the same as not muted, so only m_errorLast can tell the
            // two apart.
            m_errorLast = (enumErrorCodes)retv;
            return false;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 SetMixerWaveVolume(Int16 nIndex, Int16 nValue)
        {
            int retv;

            // Selector 1 is the only difference from SetMixerMasterVolume; the result handling is
            // identical.
            retv = DJ.SetMixerVolume(nIndex, 1, nValue);
            if (retv >= 0)
                m_errorLast = enumErrorCodes.ERR_NOERROR;
            else
                m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 GetMixerWaveVolume(Int16 nIndex)
        {
            int retv;

            // Same rules as GetMixerMasterVolume with selector 1: a non-negative result is the
            // volume, a negative one is an error code.
            retv = DJ.GetMixerVolume(nIndex, 1);
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return (Int16)retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 SetMixerWaveMute(Int16 nIndex, bool bMute)
        {
            int retv;

            // Selector 1 with the same success rule as the master mute setter.
            retv = DJ.SetMixerMute(nIndex, 1, bMute);
            if (retv >= 0)
                m_errorLast = enumErrorCodes.ERR_NOERROR;
            else
                m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetMixerWaveMute(Int16 nIndex)
        {
            Int16 retv;

            // Selector 1. False is returned both for not muted and for failure, so check
            // m_errorLast.
            retv = DJ.GetMixerMute(nIndex, 1);
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                if (retv > 0)
                    return true;
                return false;
            }
            m_errorLast = (enumErrorCodes)retv;
            return false;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 SetMixerMicrophoneVolume(Int16 nIndex, Int16 nValue)
        {
            int retv;

            // Selector 2 for the microphone line, with the same non-negative success rule.
            retv = DJ.SetMixerVolume(nIndex, 2, nValue);
            if (retv >= 0)
                m_errorLast = enumErrorCodes.ERR_NOERROR;
            else
                m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 GetMixerMicrophoneVolume(Int16 nIndex)
        {
            int retv;

            // Selector 2. A negative return is an error code, not a volume.
            retv = DJ.GetMixerVolume(nIndex, 2);
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return (Int16)retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Int16 SetMixerMicrophoneMute(Int16 nIndex, bool bMute)
        {
            int retv;

            // Selector 2 with the same return handling as the other mute setters.
            retv = DJ.SetMixerMute(nIndex, 2, bMute);
            if (retv >= 0)
                m_errorLast = enumErrorCodes.ERR_NOERROR;
            else
                m_errorLast = (enumErrorCodes)retv;
            return (Int16)m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetMixerMicrophoneMute(Int16 nIndex)
        {
            Int16 retv;

            // Selector 2. As with the other mute getters, a false result needs m_errorLast to rule
            // out failure.
            retv = DJ.GetMixerMute(nIndex, 2);
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                if (retv > 0)
                    return true;
                return false;
            }
            m_errorLast = (enumErrorCodes)retv;
            return false;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int GetMixersCount()
        {
            // The count is returned raw and m_errorLast is left unchanged, unlike the other mixer
            // methods.
            return DJ.GetMixersCount();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetMixerDesc(Int16 nMixerIndex)
        {
            UInt32 retv;
            // A fixed 1024-char buffer is filled by the DJ call, and the same 1024 is passed as
            // its capacity.
            char[] desc = new char[1024];

            retv = DJ.GetMixerDescDotNet(nMixerIndex, desc, 1024);
            // Only zero counts as success here. Any other UInt32 value is cast straight into
            // enumErrorCodes.
            if (retv == 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                // Trailing nulls are cut first, then whitespace from both ends, so a buffer
                // holding "Line In \0\0…" becomes "Line In".
                return new string(desc).TrimEnd('\0').Trim();
            }
            m_errorLast = (enumErrorCodes)retv;
            return "";
        }

        // AutoGainController Code
        // ======================== //
        public enumErrorCodes EnableAutoGainController(bool bEnable)
        {
            // The automatic gain controller is switched per recorder through m_nRecorderIndex, and
            // the result is kept in m_errorLast like the start methods.
            m_errorLast = (enumErrorCodes)DJ.EnableAutomaticGainController(m_nRecorderIndex, bEnable);
            return m_errorLast;
        }

        public enumErrorCodes GetAutoGainControllerSettings
            (ref Int16 nAmplificationTargetLevel, ref Int16 nAmplificationQuietLevel, ref Int16 nAmplificationAdjustmentRate, ref Int16 nAmplificationGain)
        {
            // The four ref arguments receive the current settings. Check the returned code before
            // using them, since on failure they may still hold the caller's values.
            m_errorLast = (enumErrorCodes)DJ.GetAutomaticGainControllerSettings
                (m_nRecorderIndex, ref nAmplificationTargetLevel, ref nAmplificationQuietLevel,
                ref nAmplificationAdjustmentRate, ref nAmplificationGain);
            return m_errorLast;
        }
        
        public enumErrorCodes SetAutoGainControllerSettings
            (Int16 nAmplificationTargetLevel, Int16 nAmplificationQuietLevel, Int16 nAmplificationAdjustmentRate, Int16 nAmplificationGain)
        {
            // The values go in the same order as the getter's ref arguments, so a get-then-set
            // round trip keeps each setting in its place.
            m_errorLast = (enumErrorCodes)DJ.SetAutomaticGainControllerSettings
                (m_nRecorderIndex, nAmplificationTargetLevel, 
                nAmplificationQuietLevel, nAmplificationAdjustmentRate, nAmplificationGain);
            return m_errorLast;
        }

        // CdRequestAlbumInfo
        // ======================= //
        public enumErrorCodes CdRequestAlbumInfo(string strArtist, string strAlbum, string strReserved)
        {
            // This call takes m_hCtrlHandle, the control's handle, instead of the recorder index
            // used by the other CD methods.
            m_errorLast = (enumErrorCodes)DJ.CdRequestAlbumInfo(m_hCtrlHandle, strArtist, strAlbum, strReserved);
            return m_errorLast;
        }

        // StartFromEditingSession
        // ======================== //
        public enumErrorCodes StartFromEditingSession(IntPtr hWndEditorCtrl, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // IntPtr.ToInt32 throws OverflowException in a 64-bit process when the handle value
            // does not fit in Int32.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartFromEditingSession(m_nRecorderIndex, hWndEditorCtrl.ToInt32(), strOutputPath);

            return m_errorLast;
        }

        public void ResetEngine()
        {
            // The flag is cleared before the engine calls, so it reads false from here on whether
            // or not the reset succeeds.
            m_bInitialized = false;
            // Both engine calls take the literal strings as shown, and their results are
            // discarded, so the method gives no error back.
            DJ.GetInitInfo(0, "asrecnet");
            string strDecLogPath = "rum.st;Trum.st;";
            DJ.ResetEngineDotNet(strDecLogPath);
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes ResetControl(Int16 nInputDevice, Int16 nInputChannel)
        {
            // The flag is cleared so InitRecorder runs with m_bInitialized false; its result is
            // returned unchanged.
            m_bInitialized = false;
            return InitRecorder(nInputDevice, nInputChannel);
        }

        public enumErrorCodes ResetControl()
        {
            // Same reset as the overload above, but initialization goes through
            // InitRecordingSystem with no device or channel arguments.
            m_bInitialized = false;
            return this.InitRecordingSystem();
        }

        // SplitWavRecordingEnable
        // ======================== //
        public enumErrorCodes SplitWavRecordingEnable(bool bEnable, int nChunkDurationInMs, string strChunkOutputPath, string strChunkFilenamePrefix)
        {
            // Chunk duration, folder and filename prefix are forwarded unchanged. The chunk folder
            // is not passed through CheckUnicodePathname, unlike the output paths elsewhere.
            m_errorLast = (enumErrorCodes)DJ.SplitWavRecordingEnable(m_nRecorderIndex, bEnable, nChunkDurationInMs, strChunkOutputPath, strChunkFilenamePrefix);
            return m_errorLast;
        }

        // StartFromFileRaw
        // ================== //
        public enumErrorCodes StartFromFileRaw
            (string strOutputPath, string strInputPath, enumRAWEncodeModes nEncodeMode, bool bIsBigEndian, int nFrequency, int nChannels)
        {
            // Input paths use false and output paths true in CheckUnicodePathname; both are
            // normalized before any engine call.
            strInputPath = CheckUnicodePathname(strInputPath, false);
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                // The raw encode mode enum is cast to Int16. The caller's endianness, frequency
                // and channels describe the input and go to both branches alongside the output
                // format.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromFileRaw
                (m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strOutputPath,
                strInputPath, (Int16)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }
            else
            {
                // Two frequency and channel pairs reach this call: the EncodeFormats custom pair
                // first, then the caller's nFrequency and nChannels after the encode mode and
                // endianness flag.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromFileRaw
                (m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1,
                    strOutputPath, strInputPath, (Int16)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }

            return m_errorLast;
        }

        // StartFromMemoryRaw
        // ====================== //
        public enumErrorCodes StartFromMemoryRaw
            (string strOutputPath, byte[] pBuffer, int nBufferLength, enumRAWEncodeModes nEncodeMode, bool bIsBigEndian, int nFrequency, int nChannels)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                // Same as StartFromFileRaw, but the data comes from pBuffer and nBufferLength
                // instead of a file, so there is no input path to normalize.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromMemoryRaw
                (m_nRecorderIndex, this.EncodeFormats.m_nResampleNativeFormat, strOutputPath, pBuffer, nBufferLength, (Int16)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromMemoryRaw
                (m_nRecorderIndex, this.EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1,
                    strOutputPath, pBuffer, nBufferLength, (Int16)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }

            return m_errorLast;
        }

        // SwitchOutputFile
        // ================== //
        public enumErrorCodes SwitchOutputFile(string strOutputPath)
        {
            // Switching the file neither resends parameters nor calls CloseSound; only the new
            // path is normalized before the call.
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            m_errorLast = (enumErrorCodes)DJ.SwitchOutputFile(m_nRecorderIndex, strOutputPath);
            return m_errorLast;
        }

		// SwitchOutputFileEx
		// =============================== //
		public enumErrorCodes SwitchOutputFileEx(string strOutputPath, bool bResetEncoderCmdLine)
		{
			// When the reset flag is true, parameters are resent before the switch, and the same
			// flag is also forwarded to the DJ call below.
			if (bResetEncoderCmdLine == true)
				SendRecordingParameters();

			strOutputPath = CheckUnicodePathname(strOutputPath, true);

			m_errorLast = (enumErrorCodes)DJ.SwitchOutputFileEx(m_nRecorderIndex, strOutputPath, bResetEncoderCmdLine);
			return m_errorLast;
		}

        // SwitchOutputFilesOnSplit
        // =========================
        public enumErrorCodes SwitchOutputFilesOnSplit(string strOutputPathLeft, string strOutputPathRight)
        {
            // Each channel path is normalized on its own, and the left path is passed before the
            // right one.
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);

            m_errorLast = (enumErrorCodes)DJ.SwitchOutputFileSplit(m_nRecorderIndex, strOutputPathLeft, strOutputPathRight);
            return m_errorLast;
        }

        // StartFromDjStudioMixer
        // ======================= //
        public enumErrorCodes StartFromDjStudioMixer(Int16 nStreamMixerID, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // nStreamMixerID is forwarded as given; no EncodeFormats mode check is made on this
            // start path.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartFromStreamMixer(m_nRecorderIndex, nStreamMixerID, strOutputPath);
            
            return m_errorLast;
        }

        // StartFromAsioDevice
        // ==================== //
        public enumErrorCodes StartFromAsioDevice(Int16 nDeviceIndex, Int16 nFirstChannel, Int16 nTotalChannels, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                // The device index, first channel and channel count are passed unchanged to both
                // branches; only the format source differs.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromAsioDevice
                (m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, nDeviceIndex, nFirstChannel, nTotalChannels, strOutputPath);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromAsioDevice
                (m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1,
                    nDeviceIndex, nFirstChannel, nTotalChannels, strOutputPath);
            }

            return m_errorLast;
        }

        // InitDriversType
        // ======================== //
        public enumErrorCodes InitDriversType(enumDriverTypes nDriverType)
        {
            // No recorder index is passed, so this call is not tied to this control's recorder.
            m_errorLast = (enumErrorCodes)DJ.InitDriverType((Int16)nDriverType);
            return m_errorLast;
        }

        // GetInputDeviceDriverType
        // ========================= //
        public enumDriverTypes GetInputDeviceDriverType(Int16 nInputIndex)
        {
            Int16 retv;

            // A non-negative value is cast to enumDriverTypes and returned.
            retv = DJ.GetInputDeviceDriverType(nInputIndex);
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return (enumDriverTypes)retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            // On failure the negative error code is returned cast to enumDriverTypes, so callers
            // can get a value that matches no enum member.
            return (enumDriverTypes)m_errorLast;
        }

        // SetDownmixFilterQuality
        // ========================= //
        public enumErrorCodes SetDownmixFilterQuality(Int16 nQuality)
        {
            // The quality value is forwarded unchanged and the result stored in m_errorLast.
            m_errorLast = (enumErrorCodes)DJ.RecorderSetDownmixFilterQuality(m_nRecorderIndex, nQuality);
            return m_errorLast;
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public enumErrorCodes EnableFeature(Int16 nFeatureIdentifier, int nUserIdentifier)
        {
            // The result is returned but not stored in m_errorLast, so a later read of m_errorLast
            // reflects the previous call.
            return (enumErrorCodes)DJ.LasciaAndare(nFeatureIdentifier, nUserIdentifier);
        }

        // EncryptCurrentSession
        // ====================== //
        public enumErrorCodes EncryptCurrentSession(string strOutputPath, string strEncryptionKey, bool bFreeContents)
        {
            // Only the output path is normalized. The key string and bFreeContents are forwarded
            // unchanged.
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            m_errorLast = (enumErrorCodes)DJ.RecorderEncryptCurrentSession(m_nRecorderIndex,
                strOutputPath, strEncryptionKey, bFreeContents);
            return m_errorLast;
        }

        // StartFromFileEncrypted
        // ======================== //
        public enumErrorCodes StartFromFileEncrypted(string strOutputPath, string strInputPath, string strDecryptionKey)
        {
            strInputPath = CheckUnicodePathname(strInputPath, false);
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                // The decryption key goes to both branches as given, after the output and input
                // paths.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromFileEncrypted
                (m_nRecorderIndex, this.EncodeFormats.m_nResampleNativeFormat, strOutputPath, strInputPath, strDecryptionKey);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromFileEncrypted
                (m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath, strInputPath, strDecryptionKey);
            }

            return m_errorLast;
        }

        // GetInputDeviceChannelType
        // =========================== //
        public enumInputChannelTypes GetInputDeviceChannelType(Int16 nInputDevice, Int16 nInputChannel)
        {
            Int16 retv;

            // Like GetInputDeviceDriverType, a non-negative result is the channel type and a
            // negative one is cast into the enum after being stored as the error.
            retv = DJ.GetInputDeviceChannelType(nInputDevice, nInputChannel);
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return (enumInputChannelTypes)retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            return (enumInputChannelTypes)m_errorLast;
		}

		// TagInfoAddToRecSession
		// ============================ //
		public void TagInfoAddToRecSession(string strAuthor, string strTitle, string strAlbum, string strYear)
		{
			// The DJ result is discarded and m_errorLast is not touched, so a failure here is not
			// reported.
			DJ.TagInfoAddToRecSession(m_nRecorderIndex, strAuthor, strTitle, strAlbum, strYear);
		}

        // CdRippingAutomationInit
        // ======================== //
        public enumErrorCodes CdRippingAutomationInit(int nCdDriveIndex, bool bSingleOutputFile, int nSingleFileInterTrackSilence, string strSingleFileOutputPath)
        {
            // The drive index is narrowed to Int16. The single-file path is forwarded without
            // going through CheckUnicodePathname, unlike the per-track paths in
            // CdRippingAutomationTrackAdd.
            m_errorLast = (enumErrorCodes)DJ.CdRippingAutomationInit(m_nRecorderIndex, (Int16)nCdDriveIndex, bSingleOutputFile, nSingleFileInterTrackSilence, strSingleFileOutputPath);
            return m_errorLast;
        }

        // CdRippingAutomationTrackAdd
        // ============================= //
        public enumErrorCodes CdRippingAutomationTrackAdd(Int16 nCdTrackIndex, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);

            // Each added track carries its own normalized output path, tied to this recorder by
            // m_nRecorderIndex.
            m_errorLast = (enumErrorCodes)DJ.CdRippingAutomationTrackAdd(m_nRecorderIndex, nCdTrackIndex, strOutputPath);
            return m_errorLast;
        }

        // CdRippingAutomationExec
        // ======================== //
        public enumErrorCodes CdRippingAutomationExec()
        {
            // Exec is the only automation step that calls SendRecordingParameters and CloseSound,
            // so encoder settings are read at this point, not at Init or TrackAdd.
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            m_errorLast = (enumErrorCodes)DJ.CdRippingAutomationExec(m_nRecorderIndex);
            return m_errorLast;
        }

        // SwitchedOutputFileGetCount
        // ======================== //
        public int SwitchedOutputFileGetCount()
        {
            int retv;

            retv = DJ.SwitchedOutputFileGetCount(m_nRecorderIndex);
            // A non-negative count is returned as is. A negative value is the error code, also
            // returned as an int.
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            return (int)m_errorLast;
        }

        // SwitchedOutputFileGetPathname
        // ======================== //
        public string SwitchedOutputFileGetPathname(int nFileId)
        {
            // A fixed 1024-char buffer with the same capacity passed to the call. Only a zero
            // result counts as success; on failure an empty string is returned.
            char[] pPathname = new char[1024];
            Int16 retv;

            retv = DJ.SwitchedOutputFileGetPathname(m_nRecorderIndex, nFileId, pPathname, 1024);
            if (retv == 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                // Trailing nulls are cut, then surrounding whitespace, so the result holds only
                // the path text written into the buffer.
                return new string(pPathname).TrimEnd('\0').Trim();
            }
            m_errorLast = (enumErrorCodes)retv;
            return "";
        }

        // SwitchedOutputFileGetSize
        // ======================== //
        public int SwitchedOutputFileGetSize(int nFileId)
        {
            int retv;

            retv = DJ.SwitchedOutputFileGetSize(m_nRecorderIndex, nFileId);
            // Same sign rule as the count getter: a non-negative value is the size, a negative one
            // is the error code.
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            return (int)m_errorLast;
        }

        // SwitchedOutputFileGetDuration
        // ======================== //
        public int SwitchedOutputFileGetDuration(int nFileId)
        {
            int retv;

            retv = DJ.SwitchedOutputFileGetDuration(m_nRecorderIndex, nFileId);
            // A non-negative value is the duration and a negative one an error code, with
            // m_errorLast set accordingly.
            if (retv >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retv;
            }
            m_errorLast = (enumErrorCodes)retv;
            return (int)m_errorLast;
        }

        // CdRippingNormalizationEnable
        // =============================
        public enumErrorCodes CdRippingNormalizationEnable(bool bEnable, float fTargetLevelPerc, float fBelowLevelPerc, float fAboveLevelPerc)
        {
            // The three percentages are forwarded unchanged as floats; no range check is made
            // here.
            m_errorLast = (enumErrorCodes)DJ.CdRippingNormalizationEnable(m_nRecorderIndex, bEnable, fTargetLevelPerc, fBelowLevelPerc, fAboveLevelPerc);
            return m_errorLast;
        }

        public string GetControlVersion()
        {
            // The version comes from the file of the executing assembly, so it reports this
            // control's file version. FileVersion is null when that file has no version resource.
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        public string GetEngineVersion()
        {
            // Commas become dots and spaces are removed, so an engine string "x, y, z" comes back
            // as "x.y.z".
            return DJ.GetVersion().Replace(",", ".").Replace(" ", "");
        }

        public enumErrorCodes RequestUploadFileToFTP(string strInputPathname,
                                                     string strHost, string strUsername, string strPassword, int nPort, bool bPassiveMode,
                                                     string strDirectory, string strFilename)
        {
            // Only the local input path is normalized. Host, credentials, port, passive flag,
            // directory and remote filename are forwarded unchanged.
            strInputPathname = CheckUnicodePathname(strInputPathname, false);

            m_errorLast = (enumErrorCodes)DJ.RequestUploadFileToFTP(m_nRecorderIndex, 
                                                                    strInputPathname,
                                                                    strHost, strUsername, strPassword, nPort, bPassiveMode,
                                                                    strDirectory, strFilename);
            return m_errorLast;
        }
		
		// EnableFloatingPointQuality
		// ======================== //
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool EnableFloatingPointQuality(bool bEnable)
		{
			// The bool result is returned directly and m_errorLast is not updated.
			return DJ.EnableFloatingPointQuality(bEnable);
		}

        // StartSplitFromDirectSoundDevice
        // ======================== //
        public enumErrorCodes StartSplitFromDirectSoundDevice(short nInputDevice, short nInputChannel, string strOutputPathLeft, string strOutputPathRight)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            // Both paths are joined into one string with the "|@#|" separator, so "L.wav" and
            // "R.wav" become "L.wav|@#|R.wav".
            string strOutputPath = strOutputPathLeft;
            strOutputPath += "|@#|";
            strOutputPath += strOutputPathRight;
            // The input device is changed first, then its default channel. Each step returns at
            // once on failure, leaving the failing code in m_errorLast and skipping the start.
            m_errorLast = (enumErrorCodes)DJ.RecorderChangeInput(m_nRecorderIndex, nInputDevice);
            if (m_errorLast != enumErrorCodes.ERR_NOERROR) return m_errorLast; 
            m_errorLast = (enumErrorCodes)DJ.SetInputDeviceChannelDefault(nInputDevice, nInputChannel);
            if (m_errorLast != enumErrorCodes.ERR_NOERROR) return m_errorLast; 

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (this.EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                // The joined string is passed as the single output path, whichever mode branch is
                // taken.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartW(m_nRecorderIndex,
                    EncodeFormats.m_nResampleNativeFormat, strOutputPath);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamW(m_nRecorderIndex,
                    EncodeFormats.m_nResampleCustomFrequency,
                    EncodeFormats.m_nResampleCustomChannels, -1,
                    strOutputPath);
            }

            return m_errorLast;
        }
    }
}
