/*
 * Wraps a native audio engine reached through DJ for one recorder instance: recordings whose left
 * and right channels go to separate files, position markers, output device and volume, mixers, CD
 * drive settings, sound activation and event callbacks. Most wrappers convert their arguments to
 * the native integer widths and call DJ with m_nRecorderIndex, with that index plus 1000, or with
 * no index for global settings. They then cast the numeric result to enumErrorCodes, store it in
 * m_errorLast and return it. Every recording starter here first calls SendRecordingParameters and
 * then closes the sound on m_nPlayerIndex before DJ starts the recording. The native-format or
 * custom frequency/channels entry point is chosen from EncodeFormats.m_nResampleMode, except for
 * the WASAPI starters, which always use the custom entry point. String getters fill a fixed char
 * buffer, return "" on failure and leave the code in m_errorLast.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace AudioSoundRecorder
{
    public partial class AudioSoundRecorder : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Starts a recording from an input file, with each channel written to its own output file.
        /// The two output paths travel to the native call as one string, joined by the "|@#|"
        /// separator, so a path that itself contains that sequence would split at the wrong place.
        /// </summary>
        public enumErrorCodes StartSplitFromFile(string strOutputPathLeft, string strOutputPathRight, string strInputPath)
        {
            // The input path is normalized with false as the second argument, while both output
            // paths below use true; the sibling methods keep the same pairing.
            strInputPath = CheckUnicodePathname(strInputPath, false);
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            // Builds "left|@#|right". For example, "a.wav" and "b.wav" become "a.wav|@#|b.wav",
            // and that string takes the place of a single output path in the native start call.
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            // Pushes the current recording settings to the engine before the start call, so the
            // start uses them rather than older ones.
            SendRecordingParameters();
            // The sound on the player index is closed before recording starts; the return value is
            // ignored, so a failure here does not stop the start.
            DJ.CloseSound(m_nPlayerIndex);
            // In native-format mode only the stored native format is passed; otherwise the custom
            // frequency and channel count from EncodeFormats are passed, together with a fixed -1
            // argument.
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromFileW(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strPathname, strInputPath);
            }
            else
            {
                // The result is cast to enumErrorCodes as is, so any code the engine returns,
                // including ones outside the enum's named values, reaches the caller unchanged.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromFileW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname, strInputPath);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Same split-channel start as StartSplitFromFile, but the source is the first
        /// nBufferLength bytes handed over in pBuffer; no input path is normalized because there is
        /// none.
        /// </summary>
        public enumErrorCodes StartSplitFromMemory(string strOutputPathLeft, string strOutputPathRight, byte[] pBuffer, int nBufferLength)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromMemoryW(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strPathname, pBuffer, nBufferLength);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromMemoryW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname, pBuffer, nBufferLength);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Split-channel start from a headerless file. The encode mode, byte order, frequency and
        /// channel count describe the raw input, separately from the resample settings that shape
        /// the output.
        /// </summary>
        public enumErrorCodes StartSplitFromFileRaw(string strOutputPathLeft, string strOutputPathRight, string strInputPath, enumRAWEncodeModes nEncodeMode, bool bIsBigEndian, int nFrequency, int nChannels)
        {
            strInputPath = CheckUnicodePathname(strInputPath, false);
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                // The encode mode is narrowed to short for the native call; the frequency and
                // channel count of the raw input pass as int.
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromFileRawW(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strPathname, strInputPath, (short)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromFileRawW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname, strInputPath, (short)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Raw-memory variant: combines the buffer source of StartSplitFromMemory with the raw
        /// format description of StartSplitFromFileRaw.
        /// </summary>
        public enumErrorCodes StartSplitFromMemoryRaw(string strOutputPathLeft, string strOutputPathRight, byte[] pBuffer, int nBufferLength, enumRAWEncodeModes nEncodeMode, bool bIsBigEndian, int nFrequency, int nChannels)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromMemoryRawW(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strPathname, pBuffer, nBufferLength, (short)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromMemoryRawW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname, pBuffer, nBufferLength, (short)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Split-channel start from a URL. The URL is passed as given, without the path
        /// normalization applied to the outputs.
        /// </summary>
        public enumErrorCodes StartSplitFromURL(string strOutputPathLeft, string strOutputPathRight, string strURL)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromURLW(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strPathname, strURL);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromURLW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname, strURL);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Split-channel start from a video id string, passed to the engine unchanged.
        /// </summary>
        public enumErrorCodes StartSplitFromYoutube(string strOutputPathLeft, string strOutputPathRight, string strVideoId)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromYoutubeW(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strPathname, strVideoId);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromYoutubeW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname, strVideoId);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Split-channel start whose source is the clipboard, so only the two output paths are
        /// needed.
        /// </summary>
        public enumErrorCodes StartSplitFromClipboard(string strOutputPathLeft, string strOutputPathRight)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromClipboardW(m_nRecorderIndex, EncodeFormats.m_nResampleNativeFormat, strPathname);
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromClipboardW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strPathname);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Split-channel start from a WASAPI capture device. Unlike the other split starters, it
        /// ignores m_nResampleMode and always passes the custom frequency and channels.
        /// </summary>
        public enumErrorCodes StartSplitFromWasapiCaptureDevice(int nCaptureDevice, string strOutputPathLeft, string strOutputPathRight)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // 0x01 selects the capture-device kind in this call and 0x02 in the loopback variant
            // below. The device number is narrowed to short, so values above 32767 wrap to
            // negative numbers.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromWasapiDeviceW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, 0x01, (short)nCaptureDevice, strPathname);
            return m_errorLast;
        }

        /// <summary>
        /// Loopback counterpart of StartSplitFromWasapiCaptureDevice; the only difference is the
        /// 0x02 device kind.
        /// </summary>
        public enumErrorCodes StartSplitFromWasapiLoopbackDevice(int nLoopbackDevice, string strOutputPathLeft, string strOutputPathRight)
        {
            strOutputPathLeft = CheckUnicodePathname(strOutputPathLeft, true);
            strOutputPathRight = CheckUnicodePathname(strOutputPathRight, true);
            string strPathname = strOutputPathLeft;
            strPathname += "|@#|";
            strPathname += strOutputPathRight;
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromWasapiDeviceW(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, 0x02, (short)nLoopbackDevice, strPathname);
            return m_errorLast;
        }

        /// <summary>
        /// Adds a marker under a caller-chosen unique id. The other marker methods look markers up
        /// by that id, except PositionMarkerUniqueIdGet, which maps a list index to an id.
        /// </summary>
        public enumErrorCodes PositionMarkerAdd(int nUniqueId, string strDescription)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerAdd(m_nRecorderIndex, nUniqueId, strDescription);
            return m_errorLast;
        }

        /// <summary>
        /// Reports how many markers the recorder holds through the ref short argument; together
        /// with PositionMarkerUniqueIdGet it lets a caller walk every marker by index.
        /// </summary>
        public enumErrorCodes PositionMarkerCountGet(ref short nCount)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerCountGet(m_nRecorderIndex, ref nCount);
            return m_errorLast;
        }

        /// <summary>
        /// Turns a zero-based list position into the marker's unique id; the index is narrowed to
        /// short for the native call.
        /// </summary>
        public enumErrorCodes PositionMarkerUniqueIdGet(int nIndex, ref int nUniqueId)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerUniqueIdGet(m_nRecorderIndex, (short)nIndex, ref nUniqueId);
            return m_errorLast;
        }

        /// <summary>
        /// Returns the marker's description, or "" on failure. An empty description and a failure
        /// can only be told apart through m_errorLast.
        /// </summary>
        public string PositionMarkerDescGet(int nUniqueId)
        {
            // The buffer holds 1024 chars, and its length goes by ref, so the native call may
            // overwrite nBufferLength; the value is not read afterwards.
            int nBufferLength = 1024;
            char[] strBuffer = new char[nBufferLength];
            short nRet = DJ.PositionMarkerDescGet(m_nRecorderIndex, nUniqueId, strBuffer, ref nBufferLength);
            // Only a zero return counts as success here. Any other value, positive or negative,
            // becomes the stored error.
            if (nRet == 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                // The native string is padded with '\0' to the buffer length, so the padding is
                // trimmed first and then the surrounding whitespace.
                return new string(strBuffer).TrimEnd('\0').Trim();
            }
            m_errorLast = (enumErrorCodes)nRet;
            return "";
        }

        public enumErrorCodes PositionMarkerPosGet(int nUniqueId, ref int nPositionInMs)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerPosGet(m_nRecorderIndex, nUniqueId, ref nPositionInMs);
            return m_errorLast;
        }

        public enumErrorCodes PositionMarkerPosSet(int nUniqueId, int nNewPositionInMs)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerPosSet(m_nRecorderIndex, nUniqueId, nNewPositionInMs);
            return m_errorLast;
        }

        public enumErrorCodes PositionMarkerRemove(int nUniqueId)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerRemove(m_nRecorderIndex, nUniqueId);
            return m_errorLast;
        }

        /// <summary>
        /// Global count of output devices, independent of this recorder; m_errorLast is not
        /// touched.
        /// </summary>
        public int OutputDeviceGetCount()
        {
            return (int) DJ.GetOutputsCount();
        }

        /// <summary>
        /// Description of an output device by index, read into a 1024-char buffer and trimmed like
        /// PositionMarkerDescGet; "" on failure.
        /// </summary>
        public string OutputDeviceGetDesc(int nOutputIndex)
        {
            char[] strBuffer = new char[1024];
            uint nRet = DJ.GetOutputDescDotNet((short)nOutputIndex, strBuffer, 1024);
            if (nRet == 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(strBuffer).TrimEnd('\0').Trim();
            }
            m_errorLast = (enumErrorCodes)nRet;
            return "";
        }
        
        /// <summary>
        /// Returns the current output device index when it is zero or more. On failure it returns
        /// the negative error code itself, so callers must test the sign before using the value as
        /// an index.
        /// </summary>
        public short OutputDeviceGet()
        {
            // Output-side calls in this file address the engine with the recorder index plus 1000
            // rather than the plain index; for example, recorder 2 is addressed as 1002.
            short nRet = DJ.GetOutputDevice((short)(m_nRecorderIndex + 1000));
            if (nRet >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return nRet;
            }
            else
            {
                // The negative value round-trips through the enum cast, so a native result of -5
                // is stored as error -5 and returned as -5.
                m_errorLast = (enumErrorCodes)nRet;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Moves this recorder's playback output to the given device, using the same index plus
        /// 1000 as OutputDeviceGet.
        /// </summary>
        public enumErrorCodes OutputDeviceSet(int nOutputIndex)
        {
            m_errorLast = (enumErrorCodes)DJ.ChangeOutputDevice((short)(m_nRecorderIndex + 1000), (short)nOutputIndex);
            return m_errorLast;
        }

        /// <summary>
        /// Writes an encrypted copy of the input file to the output path using the given key, and
        /// deletes the input file when bDeleteInputFile is true. This is a global call that does
        /// not involve the recorder index.
        /// </summary>
        public enumErrorCodes EncryptFile(string strInputPath, string strOutputPath, string strEncryptionKey, bool bDeleteInputFile)
        {
            strInputPath = CheckUnicodePathname(strInputPath, false);
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            m_errorLast = (enumErrorCodes) DJ.RecorderEncryptFile(strInputPath, strOutputPath, strEncryptionKey, bDeleteInputFile);
            return m_errorLast;
        }

        /// <summary>
        /// Extracts the audio track of a video file. Unlike the recording starters, it passes both
        /// paths without CheckUnicodePathname and always uses the custom frequency and channels,
        /// whatever m_nResampleMode holds.
        /// </summary>
        public enumErrorCodes ExtractAudioFromVideoFile(string strOutputPath, string strInputPath)
        {
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // The extraction is addressed by the recorder index plus 1000, the same id that
            // ExtractAudioAbort uses to stop it.
            m_errorLast = (enumErrorCodes)DJ.ExtractAudioFromVideoFileParamW((short)(m_nRecorderIndex + 1000), EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath, strInputPath);
            return m_errorLast;
        }

        /// <summary>
        /// Stops an extraction started by ExtractAudioFromVideoFile on this recorder.
        /// </summary>
        public enumErrorCodes ExtractAudioAbort()
        {
            m_errorLast = (enumErrorCodes)DJ.VideoAudioTrackExtractAbort((short)(m_nRecorderIndex + 1000));
            return m_errorLast;
        }

        /// <summary>
        /// Returns the playback volume on the requested scale, or a negative error code when the
        /// native value is below zero.
        /// </summary>
        public float OutputVolumeGet(enumVolumeScales nScaleType)
        {
            float fRet = DJ.GetPlayerVolume((short)(m_nRecorderIndex + 1000), (short)nScaleType);
            if (fRet >= 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return fRet;
            }
            else
            {
                // The cast from float to the enum truncates toward zero, so a native -3.0 comes
                // back as -3.0 and a fractional -3.7 would come back as -3.
                m_errorLast = (enumErrorCodes)fRet;
                return (float)m_errorLast;
            }
        }

        /// <summary>
        /// Sets the playback volume on the given scale, addressed like the other output calls by
        /// the recorder index plus 1000.
        /// </summary>
        public enumErrorCodes OutputVolumeSet(float fValue, enumVolumeScales nScaleType)
        {
            m_errorLast = (enumErrorCodes)DJ.SetPlayerVolume((short)(m_nRecorderIndex + 1000), fValue, (short)nScaleType);
            return m_errorLast;
        }

        /// <summary>
        /// Passes the flag through to RecorderDisableSecondaryThreads; the name of the native call
        /// and the name of the wrapper describe the flag from opposite sides.
        /// </summary>
        public enumErrorCodes UseThreadsInSyncMode(bool bUseThreadsInSyncMode)
        {
            m_errorLast = (enumErrorCodes)DJ.RecorderDisableSecondaryThreads(m_nRecorderIndex, bUseThreadsInSyncMode);
            return m_errorLast;
        }

        /// <summary>
        /// Returns the engine's status value cast to enumPlaybackStatus; this getter does not
        /// update m_errorLast.
        /// </summary>
        public enumPlaybackStatus GetPlaybackStatus()
        {
            return (enumPlaybackStatus)DJ.RecorderGetPlaybackStatus(m_nRecorderIndex);
        }

        public enumErrorCodes EnableSoundPreloadForPlayback(bool bEnable)
        {
            m_errorLast = (enumErrorCodes)DJ.RecorderEnableSoundPreloadForPlayback(m_nRecorderIndex, bEnable);
            return m_errorLast;
        }

        /// <summary>
        /// Single-file recording from a WASAPI capture device (kind 0x01). It always uses the
        /// custom frequency and channels, as the split WASAPI starters do.
        /// </summary>
        public enumErrorCodes StartFromWasapiCaptureDevice(int nCaptureDevice, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // This is the non-W native entry point, whereas the split variants call
            // RecorderStartParamFromWasapiDeviceW with the joined path string.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromWasapiDevice(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, 0x01, (short)nCaptureDevice, strOutputPath);
            return m_errorLast;
        }

        public enumErrorCodes StartFromWasapiLoopbackDevice(int nLoopbackDevice, string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromWasapiDevice(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, 0x02, (short)nLoopbackDevice, strOutputPath);
            return m_errorLast;
        }

        /// <summary>
        /// Formats a millisecond time as text. Hours, milliseconds, both separators and the number
        /// of millisecond digits are chosen by the caller, and the method returns "" on failure.
        /// </summary>
        public string FromMsToFormattedTime(double fTimeInMs, bool bShowHour, bool bShowMs, string strHourSeparator, string strMsSeparator, int nNumberOfMsDigits)
        {
            char[] strBuffer = new char[64];
            // The result must fit in 64 chars including padding; nNumberOfMsDigits is narrowed to
            // short.
            int nRet = DJ.GetFormattedTimeFloat(fTimeInMs, strBuffer, 64, bShowHour, bShowMs, strHourSeparator, strMsSeparator, (short)nNumberOfMsDigits);
            if (nRet == 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(strBuffer).TrimEnd('\0').Trim();
            }
            m_errorLast = (enumErrorCodes)nRet;
            return "";
        }

        /// <summary>
        /// Turns disconnection monitoring for an output device on or off. The call takes only the
        /// output index, so it is global rather than tied to this recorder.
        /// </summary>
        public enumErrorCodes OutputDisconnetionMonitorEnable(short nOutputIndex, bool bEnable)
        {
            m_errorLast = (enumErrorCodes)DJ.OutputDisconnectSyncEnable(nOutputIndex, bEnable);
            return m_errorLast;
        }

        /// <summary>
        /// Starts a recording fed from an in-memory queue of raw audio described by the encode
        /// mode, byte order, frequency and channels.
        /// </summary>
        public enumErrorCodes StartFromQueueRaw(string strOutputPath, enumRAWEncodeModes nEncodeMode, bool bIsBigEndian, int nFrequency, int nChannels)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            // Native-format resampling is rejected with ERR_INVALID_FORMAT and no start call is
            // made, but SendRecordingParameters and CloseSound above have already run by then.
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT)
            {
                m_errorLast = enumErrorCodes.ERR_INVALID_FORMAT;
            }
            else
            {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromQueue(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, strOutputPath, (short)nEncodeMode, bIsBigEndian, nFrequency, nChannels);
            }
            return m_errorLast;
        }

        /// <summary>
        /// Hands a raw byte buffer to the native queue of this recorder, the same recorder that
        /// StartFromQueueRaw starts from; the data should match the format declared there.
        /// </summary>
        public enumErrorCodes SendDataToQueueRaw(byte[] pBuffer, int nBufferLength)
        {
            m_errorLast = (enumErrorCodes)DJ.RecorderSendDataToQueue(m_nRecorderIndex, pBuffer, nBufferLength);
            return m_errorLast;
        }

        /// <summary>
        /// Fetches a global module handle for the chosen module through the ref argument; no
        /// recorder index is involved.
        /// </summary>
        public enumErrorCodes BassModuleGet(enumBassModules nModule, ref int hModule)
        {
            m_errorLast = (enumErrorCodes)DJ.GetBassModule((short)nModule, ref hModule);
            return m_errorLast;
        }

        /// <summary>
        /// Fetches a stream handle for this recorder; bRecordingStream selects which of its streams
        /// the engine returns.
        /// </summary>
        public enumErrorCodes BassStreamGet(bool bRecordingStream, ref int hStream)
        {
            m_errorLast = (enumErrorCodes)DJ.GetBassStreamRecorder(m_nRecorderIndex, bRecordingStream, ref hStream);
            return m_errorLast;
        }

        /// <summary>
        /// Passes a plugin path, a function name and the function type to the engine; this is a
        /// global call that does not involve the recorder index.
        /// </summary>
        public enumErrorCodes BassPluginStreamCreateFunc(string strPluginPathname, string strFuncName, enumBassPluginStreamCreateFuncs nType)
        {
            m_errorLast = (enumErrorCodes)DJ.BassPluginStreamCreateFunc(strPluginPathname, strFuncName, (short)nType);
            return m_errorLast;
        }

        /// <summary>
        /// Global count of mixers; m_errorLast is not touched.
        /// </summary>
        public int MixerGetCount()
        {
            return (int)DJ.GetMixersCount();
        }

        /// <summary>
        /// Mixer description read into a 1024-char buffer and trimmed like the other string
        /// getters; "" on failure.
        /// </summary>
        public string MixerGetDesc(short nMixerIndex)
        {
            char[] strBuffer = new char[1024];
            uint nRet = DJ.GetMixerDescDotNet(nMixerIndex, strBuffer, 1024);
            if (nRet == 0)
            {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(strBuffer).TrimEnd('\0').Trim();
            }
            m_errorLast = (enumErrorCodes)nRet;
            return "";
        }

        /// <summary>
        /// The mixer methods take the mixer index and a component type and do not use the recorder
        /// index. The component type is narrowed to short, while volume values pass as int.
        /// </summary>
        public enumErrorCodes MixerVolumeSet(short nIndex, enumComponentTypes nComponentType, int nValue)
        {
            m_errorLast = (enumErrorCodes)DJ.MixerVolumeSet(nIndex, (short)nComponentType, nValue);
            return m_errorLast;
        }

        public enumErrorCodes MixerVolumeGet(short nIndex, enumComponentTypes nComponentType, ref int nValue)
        {
            m_errorLast = (enumErrorCodes)DJ.MixerVolumeGet(nIndex, (short)nComponentType, ref nValue);
            return m_errorLast;
        }

        public enumErrorCodes MixerMuteSet(short nIndex, enumComponentTypes nComponentType, bool bMute)
        {
            m_errorLast = (enumErrorCodes)DJ.MixerMuteSet(nIndex, (short)nComponentType, bMute);
            return m_errorLast;
        }

        public enumErrorCodes MixerMuteGet(short nIndex, enumComponentTypes nComponentType, ref bool bMute)
        {
            m_errorLast = (enumErrorCodes)DJ.MixerMuteGet(nIndex, (short)nComponentType, ref bMute);
            return m_errorLast;
        }

        /// <summary>
        /// The three CD settings below are global and return nothing, so m_errorLast keeps whatever
        /// value the previous call left.
        /// </summary>
        public void CdDriveReadRetriesNumberSet(short nRetries)
        {
            DJ.CdReadRetryNumberSet(nRetries);
        }

        public void CdDriveAutoSpeedSet(bool bAutoSpeed)
        {
            DJ.CdAutoSpeedSet(bAutoSpeed);
        }

        public void CdDriveReadMaxAllowedErrors(int nMaxErrors)
        {
            DJ.CdReadMaxAllowedErrors(nMaxErrors);
        }

        /// <summary>
        /// CD drive speed calls take the drive index narrowed to short; speed and offset values
        /// pass as int.
        /// </summary>
        public enumErrorCodes CdDriveSpeedSet(int nCdDriveIndex, int nSpeed)
        {
            m_errorLast = (enumErrorCodes)DJ.CdSpeedSet((short)nCdDriveIndex, nSpeed);
            return m_errorLast;
        }

        public enumErrorCodes CdDriveSpeedGet(int nCdDriveIndex, ref int nSpeed)
        {
            m_errorLast = (enumErrorCodes)DJ.CdSpeedGet((short)nCdDriveIndex, ref nSpeed);
            return m_errorLast;
        }

        public enumErrorCodes CdDriveMaxSpeedGet(int nCdDriveIndex, ref int nMaxSpeed)
        {
            m_errorLast = (enumErrorCodes)DJ.CdMaxSpeedGet((short)nCdDriveIndex, ref nMaxSpeed);
            return m_errorLast;
        }

        public enumErrorCodes CdDriveReadOffsetSet(int nCdDriveIndex, int nOffset)
        {
            m_errorLast = (enumErrorCodes)DJ.CdReadOffsetSet((short)nCdDriveIndex, nOffset);
            return m_errorLast;
        }

        /// <summary>
        /// The engine reports the mode and the threshold as shorts, so they go into temporaries and
        /// are widened to the caller's enum and int; the minimum silence length is passed straight
        /// through.
        /// </summary>
        public enumErrorCodes SoundActivationSystemGet(ref enumSoundActivationSystemModes nMode, ref int nSilenceThreshold, ref int nSilenceMinLength)
        {
            // Both temporaries start at zero, and the out values are written back even when the
            // native call fails, so on failure the caller may receive these zeros.
            short tempnMode = 0;
            short tempnSilenceThreshold = 0;
            m_errorLast = (enumErrorCodes)DJ.SoundActivationSystemGet(m_nRecorderIndex, ref tempnMode, ref tempnSilenceThreshold, ref nSilenceMinLength);
            nMode = (enumSoundActivationSystemModes)tempnMode;
            nSilenceThreshold = (int)tempnSilenceThreshold;
            return m_errorLast;
        }

        /// <summary>
        /// Applies sound activation settings to this recorder and passes a log file path to the
        /// engine.
        /// </summary>
        public enumErrorCodes SoundActivationSystemSet(enumSoundActivationSystemModes nMode, int nSilenceThreshold, int nSilenceMinLength, string strLogFile)
        {
            // Mode and threshold are narrowed to short, so a threshold outside -32768..32767
            // wraps; for example, 40000 becomes -25536.
            m_errorLast = (enumErrorCodes)DJ.SoundActivationSystemSet(m_nRecorderIndex, (short)nMode, (short)nSilenceThreshold, nSilenceMinLength, strLogFile);
            return m_errorLast;
        }

        /// <summary>
        /// Single-file recording from the WASAPI mixer, with the same preparation sequence and
        /// custom frequency and channels as the WASAPI device starters.
        /// </summary>
        public enumErrorCodes StartFromWasapiMixer(string strOutputPath)
        {
            strOutputPath = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromWasapiMixer(m_nRecorderIndex, EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutputPath);
            return m_errorLast;
        }

        /// <summary>
        /// Saves this recorder's markers to a file; PositionMarkerLoad reads such a file back into
        /// the recorder.
        /// </summary>
        public enumErrorCodes PositionMarkerSave(string strPathname)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerSave(m_nRecorderIndex, strPathname);
            return m_errorLast;
        }

        public enumErrorCodes PositionMarkerLoad(string strPathname)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerLoad(m_nRecorderIndex, strPathname);
            return m_errorLast;
        }

        /// <summary>
        /// Adds a marker at an explicit position in milliseconds, where PositionMarkerAdd passes no
        /// position at all.
        /// </summary>
        public enumErrorCodes PositionMarkerAddOffline(int nUniqueId, string strDescription, int nPositionMs)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerAddOffline(m_nRecorderIndex, nUniqueId, strDescription, nPositionMs);
            return m_errorLast;
        }

        /// <summary>
        /// Moves the playback position to the marker with the given unique id.
        /// </summary>
        public enumErrorCodes PositionMarkerSeekPlayPositionTo(int nUniqueId)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerSeekTo(m_nRecorderIndex, nUniqueId);
            return m_errorLast;
        }

        /// <summary>
        /// Plays the span between two markers, each identified by its unique id.
        /// </summary>
        public enumErrorCodes PositionMarkerPlayRange(int nUniqueIdStart, int nUniqueIdEnd)
        {
            m_errorLast = (enumErrorCodes)DJ.PositionMarkerPlayFromTo(m_nRecorderIndex, nUniqueIdStart, nUniqueIdEnd);
            return m_errorLast;
        }

        /// <summary>
        /// Each callback setter registers one delegate with the engine under the recorder index
        /// plus 1000 and stores the result in m_errorLast.
        /// </summary>
        public enumErrorCodes CallbackSoundPlaybackDoneSet(CallbackSoundPlaybackDone function)
        {
            // The wrapper names do not always match the native names: this one maps to
            // CallbackSoundDoneSet, and the graphic item setters below map to the GraphItem calls.
            m_errorLast = (enumErrorCodes)DJ.CallbackSoundDoneSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackSoundPlaybackStatusChangedSet(CallbackSoundPlaybackStatusChanged function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackSoundStatusChangedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerSelectionSet(CallbackWaveformAnalyzerSelection function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerSelectionSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerRangeSet(CallbackWaveformAnalyzerRange function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerRangeSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerWidthSet(CallbackWaveformAnalyzerWidth function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerWidthSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerMouseNotifSet(CallbackWaveformAnalyzerMouseNotif function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerMouseNotifSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerLineMovedSet(CallbackWaveformAnalyzerLineMoved function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerLineMovedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerLineReachedSet(CallbackWaveformAnalyzerLineReached function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerLineReachedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerPaintDoneSet(CallbackWaveformAnalyzerPaintDone function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerPaintDoneSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformScrollerMouseNotifSet(CallbackWaveformScrollerMouseNotif function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformScrollerMouseNotifSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformScrollerManualScrollSet(CallbackWaveformScrollerManualScroll function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformScrollerManualScrollSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerHorzLineMovedSet(CallbackWaveformAnalyzerHorzLineMoved function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerHorzLineMovedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerHorzLineReachedSet(CallbackWaveformAnalyzerHorzLineReached function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerHorzLineReachedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerHorzLineLeavedSet(CallbackWaveformAnalyzerHorzLineLeaved function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerHorzLineLeavedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerWaveRangeReachedSet(CallbackWaveformAnalyzerWaveRangeReached function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerWaveRangeReachedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerWaveRangeLeavedSet(CallbackWaveformAnalyzerWaveRangeLeaved function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerWaveRangeLeavedSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerGraphicItemClickSet(CallbackWaveformAnalyzerGraphicItemClick function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerGraphItemClickSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        public enumErrorCodes CallbackWaveformAnalyzerGraphicItemDblClickSet(CallbackWaveformAnalyzerGraphicItemDblClick function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackWaveformAnalyzerGraphItemDblClickSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

        /// <summary>
        /// Registers the VU meter callback through the native editor VU meter entry point.
        /// </summary>
        public enumErrorCodes CallbackVuMeterValueChangeSet(CallbackVuMeterValueChange function)
        {
            m_errorLast = (enumErrorCodes)DJ.CallbackEditorVuMeterValueChangeSet((short)(m_nRecorderIndex + 1000), function);
            return m_errorLast;
        }

    }
}
