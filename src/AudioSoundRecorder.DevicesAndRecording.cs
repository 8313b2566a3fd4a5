using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using AdjMmsEngWrapper;

namespace AudioSoundRecorder {
    /// <summary>
    /// Control for sound recording - libSoundRecorderNET.dll
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(AudioSoundRecorder))]
    [Designer(typeof(DesignTime))]
    public partial class AudioSoundRecorder : UserControl {
        /// <summary>
        /// Every public method forwards to DJ, and most store the outcome in m_errorLast. This is
        /// the player whose sound each recording or ripping start closes before the recorder is
        /// started.
        /// </summary>
        internal short m_nPlayerIndex;
        /// <summary>
        /// Recorder index passed to every recording, ripping, mixing and mode call. The DirectSound
        /// version and spectrum calls pass it offset by 1000.
        /// </summary>
        internal short m_nRecorderIndex;
        /// <summary>
        /// Overwritten by most calls, with ERR_NOERROR on success, so it reflects only the most
        /// recent call. Left unchanged by GetInputDevicesCount, GetCdDriveCount,
        /// GetOutputDevicesCount, GetDirectSoundVersion, IsWmaAvailable,
        /// IsSoundAvailableInClipboard, CddbSetProxyDetails, EnableCdMonitor and the recorded
        /// memory pointer and size queries.
        /// </summary>
        internal enumErrorCodes m_errorLast;

        /// <summary>
        /// Access recorded sound operations
        /// </summary>
        public RecordedSoundMan RecordedSound;

        /// <summary>
        /// Ability to select format of encoding
        /// </summary>
        public EncodeFormatsMan EncodeFormats;
        /// <summary>
        /// the DJ
        /// </summary>
        internal djWrapper DJ;

        #region Basic Functions
        /* Operations with recording */

        /// <summary>
        /// Get amount of available input (recording) devices
        /// </summary>
        /// <returns>Number of input devices</returns>
        public short GetInputDevicesCount() {
            // The count is returned as is, without the sign check used by other queries, and
            // m_errorLast is not updated.
            return DJ.GetInputDevicesCount();
        }

        /// <summary>
        /// Query name of specific input device
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <returns>Name of specific input device</returns>
        public string GetInputDeviceDesc(short nInputDevice) {
            // The string queries share one pattern. A 1024-char buffer is allocated and its length
            // passed to the native side. A result of 0 means success; any other value is stored as
            // the error code and "" is returned. An empty string can therefore mean either failure
            // or an empty name, and m_errorLast tells them apart.
            char[] description = new char[1024];
            uint retVal;

            // nInputDevice is a DirectSound input index, 0...GetInputDevicesCount()-1.
            retVal = DJ.GetInputDeviceDescDotNet(nInputDevice, description, (uint)description.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(description).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Query number of available input channels in specific input device
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <returns>Number of input channels in specific input device</returns>
        public short GetInputDeviceChannelsCount(short nInputDevice) {
            short retVal;

            // Non-negative results are counts. Negative results are error codes: they are stored
            // in m_errorLast and also returned as the same negative number, so callers must test
            // the sign.
            retVal = DJ.GetInputDeviceChannelsCount(nInputDevice);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Query name of input channel in specific input device
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nInputChannel">Input channel index (0...GetAvailableInputDevicesChannelsCount()-1)</param>
        /// <returns>Name of input channel in specific input device</returns>
        public string GetInputDeviceChannelDesc(short nInputDevice, short nInputChannel) {
            char[] description = new char[1024];
            uint retVal;

            // Both indices are passed to the native side unchecked. The channel index refers to
            // the channels of that device only.
            retVal = DJ.GetInputDeviceChannelDescDotNet(nInputDevice, nInputChannel, description,
                                                      (uint)description.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(description).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Query current input device.
        /// </summary>
        /// <returns>The current input device to record from - if negative
        /// then value is error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short GetInputDevice() {
            short retVal;

            // Reads the current input of this control's recorder, as selected through
            // ChangeInputDevice.
            retVal = DJ.GetInputDevice(m_nRecorderIndex);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Query for default input channel of a specific input device
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <returns>The default input channel associated with the specified device</returns>
        public short GetInputDeviceChannelDefault(short nInputDevice) {
            short retVal;

            // The result follows the count convention: 0 and above is a channel index, below 0 is
            // an error code.
            retVal = DJ.GetInputDeviceChannelDefault(nInputDevice);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Set default input channel for specific input device
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nInputChannel">Input channel index (0...GetAvailableInputDevicesChannelsCount()-1)</param>
        public enumErrorCodes SetInputDeviceChannelDefault(short nInputDevice, short nInputChannel) {
            // The native result is stored and returned unchanged. Any value other than ERR_NOERROR
            // is a failure.
            m_errorLast = (enumErrorCodes)DJ.SetInputDeviceChannelDefault(nInputDevice, nInputChannel);

            return m_errorLast;
        }

        /// <summary>
        /// Query for input channel volume
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nInputChannel">Input channel index (0...GetAvailableInputDevicesChannelsCount()-1)</param>
        /// <returns>The volume level (0...100)</returns>
        public short GetInputDeviceChannelVolume(short nInputDevice, short nInputChannel) {
            short retVal;

            // A level is 0...100. A negative result is an error code, not a level.
            retVal = DJ.GetInputDeviceChannelLevel(nInputDevice, nInputChannel);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Set input channel volume
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nInputChannel">Input channel index (0...GetAvailableInputDevicesChannelsCount()-1)</param>
        /// <param name="nVolume">Volume level (0...100)</param>
        public enumErrorCodes SetInputDeviceChannelVolume(short nInputDevice, short nInputChannel, short nVolume) {
            // nVolume is forwarded without a range check, so values outside 0...100 are left to
            // the native side.
            m_errorLast = (enumErrorCodes)DJ.SetInputDeviceChannelLevel(nInputDevice, nInputChannel, nVolume);

            return m_errorLast;
        }

        /// <summary>
        /// Query number of available CD drives on the machine
        /// </summary>
        /// <returns>Number of available CD drives on the machine</returns>
        public short GetCdDriveCount() {
            // As with the input device count, the value is not checked and m_errorLast is left as
            // it was.
            return DJ.GetCdDrivesCount();
        }

        /// <summary>
        /// Query name of specific CD drive
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <returns>Name of specific CD drive</returns>
        public string GetCdDriveDesc(int nCdDriveIndex) {
            char[] description = new char[1024];
            uint retVal;

            // The int index is narrowed to short, so values above 32767 wrap; 40000, for example,
            // becomes -25536. The same narrowing applies to every CD drive, track and server index
            // in this class.
            retVal = DJ.GetCdDriveDescDotNet((short)nCdDriveIndex, description, (uint)description.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(description).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Query the letter of the drive (for example: "E:")
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <returns>Name of specific CD drive</returns>
        public string GetCdDriveLetter(int nCdDriveIndex) {
            char[] description = new char[1024];
            uint retVal;

            // Same buffer pattern as GetCdDriveDesc. On success the text is the drive letter
            // itself.
            retVal = DJ.GetCdDriveLetterDotNet((short)nCdDriveIndex, description, (uint)description.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(description).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Query amount of tracks in specific CD drive
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <returns>Amount of tracks in specific CD drive</returns>
        public short GetCdNumTracks(int nCdDriveIndex) {
            short retVal;

            // Drive indices start at 0, while track indices on the CD run from 1 to this count.
            retVal = DJ.GetCdNumTracks((short)nCdDriveIndex);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Query information on the CD
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nIdentType">Type of information to query for</param>
        /// <returns></returns>
        public string GetCdIdentification(int nCdDriveIndex, enumCdIdCodes nIdentType) {
            char[] identification = new char[1024];
            uint retVal;

            // The identification type is narrowed to short for the native call. Failure yields ""
            // with the code in m_errorLast.
            retVal = DJ.GetCdIdentificationDotNet((short)nCdDriveIndex, (short)nIdentType,
                                                  identification, (uint)identification.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(identification).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Query the length (in seconds) of a given track on the CD
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nTrackIndex">The index of the track (1...GetCdNumTracks(nCdDriveIndex))</param>
        /// <returns>The duration of the track</returns>
        public int GetCdTrackDuration(int nCdDriveIndex, int nTrackIndex) {
            int retVal = DJ.GetCdTrackDuration((short)nCdDriveIndex, (short)nTrackIndex);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                // The native value is in milliseconds, and integer division truncates. So 215999
                // ms gives 215 s, and a track shorter than one second gives 0. Error codes take
                // the else branch and are returned undivided.
                return (retVal / 1000);
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (int)m_errorLast;
            }
        }

        /// <summary>
        /// Query the length (in Ms) of a given track on the CD
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nTrackIndex">The index of the track (1...GetCdNumTracks(nCdDriveIndex))</param>
        /// <returns>The duration of the track</returns>
        public int GetCdTrackDurationMs(int nCdDriveIndex, int nTrackIndex) {
            // Same native call as GetCdTrackDuration, returned in milliseconds without the
            // division.
            int retVal = DJ.GetCdTrackDuration((short)nCdDriveIndex, (short)nTrackIndex);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (int)m_errorLast;
            }
        }

        /// <summary>
        /// Query the internal path used for the specific track
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nTrackIndex">The index of the track (1...GetCdNumTracks(nCdDriveIndex))</param>
        /// <returns>The internal path used for the specific track</returns>
        public string GetCdTrackPathname(int nCdDriveIndex, int nTrackIndex) {
            char[] pathname = new char[1024];
            uint retVal;

            // The track index is 1-based, like the other track queries.
            retVal = DJ.GetCdTrackPathnameDotNet((short)nCdDriveIndex, (short)nTrackIndex,
                                                 pathname, (uint)pathname.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(pathname).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Query the status (play,stop,eject,busy) of a given CD
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <returns>The status of the CD drive</returns>
        public enumCdStatus GetCdStatus(int nCdDriveIndex) {
            // The native status is cast to enumCdStatus before the sign test. Negative values are
            // error codes: they are stored in m_errorLast and returned cast back to enumCdStatus,
            // so callers must rule out negatives before treating the result as a status.
            enumCdStatus retVal = (enumCdStatus)DJ.GetCdStatus((short)nCdDriveIndex);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (enumCdStatus)m_errorLast;
            }
        }

        /// <summary>
        /// Perform an action on the CD (play,stop,eject,busy)
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nAction">The action to perform on the CD</param>
        public enumErrorCodes PerformActionOnCd(int nCdDriveIndex, enumCdActions nAction) {
            // The action is narrowed to short. Its outcome is stored and returned unchanged.
            m_errorLast = (enumErrorCodes)DJ.PerformActionOnCd((short)nCdDriveIndex, (short)nAction);

            return m_errorLast;
        }

        /// <summary>
        /// Query number of available recording formats.
        /// </summary>
        /// <returns>Number of available recording formats</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short GetSupportedRecordFormatsCount(short nInputDevice) {
            short retVal;

            // Counts formats for the given device, not for the recorder's current input.
            retVal = DJ.GetSupportedRecordFormatsCount(nInputDevice);
            if (retVal >= 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Query format name of specific recording format. 
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nFormatIndex">Format index (0...GetSupportedRecordFormatsCount()-1)</param>
        /// <returns>Text string describing specific recording format</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetSupportedRecordFormatDesc(short nInputDevice, short nFormatIndex) {
            char[] format = new char[1024];
            uint retVal;

            // nFormatIndex must lie within the count returned for the same nInputDevice.
            retVal = DJ.GetSupportedRecordFormatDescDotNet(nInputDevice, nFormatIndex, format, (uint)format.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(format).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Query number of available bitrates for capture in WMA encoding. 
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nFormatIndex">Format index (0...GetSupportedRecordFormatsCount()-1)</param>
        /// <returns>Number of bitrates (if failed, returns negative value).</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short GetWmaEncodingBitratesCount(short nInputDevice, short nFormatIndex) {
            short retVal;

            retVal = DJ.GetEncodingWmaBitratesCount(nInputDevice, nFormatIndex);
            // Unlike most queries here, the test is > 0, so a count of 0 takes the else branch.
            // The returned value is 0 either way, but m_errorLast is then set from 0 cast to
            // enumErrorCodes.
            if (retVal > 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }

        /// <summary>
        /// Query specified bitrate for capture in WMA encoding. 
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nFormatIndex">Format index (0...GetSupportedRecordFormatsCount()-1)</param>
        /// <param name="nBitrateIndex">Bitrate index to query (0...GetEncodingWmaBitratesCount()-1).</param>
        /// <returns>Bitrate.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetWmaEncodingBitrate(short nInputDevice, short nFormatIndex, short nBitrateIndex) {
            int retVal;

            retVal = DJ.GetEncodingWmaBitrate(nInputDevice, nFormatIndex, nBitrateIndex);
            // As with the bitrate count, only values above 0 count as success. A result of 0 goes
            // through the error branch and is stored in m_errorLast.
            if (retVal > 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (int)m_errorLast;
            }
        }


        /// <summary>
        /// Query number of available qualities for capture in VBR WMA encoding. 
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nFormatIndex">Format index (0...GetSupportedRecordFormatsCount()-1)</param>
        /// <returns>Number of qualities (if failed, returns negative value).</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short GetWmaEncodingVBRQualitiesCount(short nInputDevice, short nFormatIndex) {
            short retVal;

            retVal = DJ.GetEncodingWmaVBRQualitiesCount(nInputDevice, nFormatIndex);
            if (retVal > 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (short)m_errorLast;
            }
        }


        /// <summary>
        /// Query specified quality for capture in VBR WMA encoding. 
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <param name="nFormatIndex">Format index (0...GetSupportedRecordFormatsCount()-1)</param>
        /// <param name="nBitrateIndex">Quality index to query (0...GetEncodingWmaVBRQualitiesCount()-1).</param>
        /// <returns>Bitrate.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GetWmaEncodingVBRQuality(short nInputDevice, short nFormatIndex, short nBitrateIndex) {
            int retVal;

            retVal = DJ.GetEncodingWmaVBRQuality(nInputDevice, nFormatIndex, nBitrateIndex);
            // Same > 0 test as GetWmaEncodingBitrate. nBitrateIndex here selects a quality entry.
            if (retVal > 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return retVal;
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return (int)m_errorLast;
            }
        }

        /// <summary>
        /// Obtain the URL of the cover image for the specified CD, based on GetCdIdentification with enumCdIdCodes.CD_INFO_COVERPICTURE_XXX type. Note that it
		/// will return a URL with size 0 (zero) when the cddb fails to provide the URL (call GetLastCddbErrorString() to get the exact error message)
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nCoverSize">The desired size (enumCdCoverSizes)</param>
        /// <returns>URL of the cover if succeeded otherwise empty string</returns>
        public string GetCdCoverPictureURL(int nCdDriveIndex, enumCdCoverSizes nCoverSize) {
            char[] pathname = new char[1024];
            uint retVal;

            // The cover size is narrowed to short. A failed lookup returns "" with the code in
            // m_errorLast.
            retVal = DJ.GetCdCoverPictureURLDotNet((short)nCdDriveIndex, (short)nCoverSize,
                                                 pathname, (uint)pathname.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(pathname).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Download the cover image for the specified CD, based on GetCdIdentification with enumCdIdCodes.CD_INFO_COVERPICTURE_XXX type. The picture 
		/// is saved in the temporary folder of the user, with a name which based on CDDB ID of the specified CD (CD_INFO_CDID). Note that it will
		/// return a file path with size 0 (zero) when the cddb fails to retrieve the picture (call GetLastCddbErrorString() to get the exact error message)
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nCoverSize">The desired size (enumCdCoverSizes)</param>
        /// <returns>Filename of the downloaded picture if succeeded otherwise empty string</returns>
        public string GetCdCoverPictureFile(int nCdDriveIndex, enumCdCoverSizes nCoverSize) {
            char[] pathname = new char[1024];
            uint retVal;

            // On success the text is the path of the downloaded file. On failure "" is returned
            // and m_errorLast holds the code.
            retVal = DJ.GetCdCoverPictureFileDotNet((short)nCdDriveIndex, (short)nCoverSize,
                                                 pathname, (uint)pathname.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(pathname).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        #endregion

        #region Cddb Functions

        /// <summary>
        /// Request a list of available servers from the CDDB
        /// </summary>
        public enumErrorCodes CddbRequestServersList() {
            // The stored result is the one returned by the native request call.
            m_errorLast = (enumErrorCodes)DJ.CDDBRequestServersList(m_hCtrlHandle);

            return m_errorLast;
        }

        /// <summary>
        /// Query information on a CDDB server
        /// </summary>
        /// <param name="nServerIndex">Server index (0...GetCddbServersCount()-1)</param>
        /// <returns>Name of specific server</returns>
        public string CddbGetServerName(int nServerIndex) {
            char[] infoBuffer = new char[1024];
            uint retVal;

            // nServerIndex is narrowed to short. Failure yields "" with the code in m_errorLast.
            retVal = DJ.CDDBGetServerNameDotNet((short)nServerIndex,
                                                infoBuffer, (uint)infoBuffer.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(infoBuffer).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Request the CDDB to send information on an inserted audio CD
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nServerIndex">Index of the CDDB server to use</param>
        public enumErrorCodes CddbRequestAlbumInfo(int nCdDriveIndex, int nServerIndex) {
            // Both the drive and the server index are narrowed to short, and the control handle
            // goes with the request.
            m_errorLast = (enumErrorCodes)DJ.CDDBRequestAlbumInfo((short)nCdDriveIndex,
                                                             m_hCtrlHandle, (short)nServerIndex);

            return m_errorLast;
        }

        /// <summary>
        /// Query information on a CDDB entity
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nInfo">Type of information to query for</param>
        /// <returns></returns>
        public string CddbGetAlbumInfo(int nCdDriveIndex, enumCddbAlbumInfo nInfo) {
            uint infoBufferSize = 1024;
            char[] infoBuffer = new char[infoBufferSize];
            uint retVal;

            // infoBufferSize is passed by ref. It both sizes the array and tells the native side
            // the capacity in chars; its value after the call is not used.
            retVal = DJ.CDDBGetCdAlbumInfoUtf8DotNet((short)nCdDriveIndex, (short)nInfo,
                                                          infoBuffer, ref infoBufferSize);
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                string s = new string(infoBuffer);
                // Only NUL characters are trimmed here, not whitespace. The unused tail of the
                // 1024-char buffer is dropped, while spaces at the ends of the CDDB text are kept.
                return s.Trim(new char[] { '\0', '\0' });
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Set the proxy parameters. Pass empty or null host to disable proxy
        /// </summary>
        /// <param name="strHost">Hostname of proxy</param>
        /// <param name="nPort">TCP port of proxy</param>
        /// <param name="strUsername">Username for proxy authentication. Leave empty
        /// for no authentication</param>
        /// <param name="strPassword">Password for proxy authentication. Leave empty
        /// for no authentication</param>
        public void CddbSetProxyDetails(string strHost, int nPort, string strUsername, string strPassword) {
            // Arguments are forwarded unchecked, no result is read, and m_errorLast is not
            // updated.
            DJ.CDDBSetProxyDetails(strHost, nPort, strUsername, strPassword);
        }

        /// <summary>
        /// Query the title of a given track of the current CD
        /// </summary>
        /// <param name="nCdDriveIndex">CD drive index (0...GetCdDriveCount-1)</param>
        /// <param name="nTrackIndex">The index of the track</param>
        /// <returns>Title of the track</returns>
        public string CddbGetTrackTitle(int nCdDriveIndex, int nTrackIndex) {
            uint infoBufferSize = 1024;
            char[] infoBuffer = new char[infoBufferSize];
            uint retVal;

            // Same by-ref buffer size as CddbGetAlbumInfo. Both the drive and the track index are
            // narrowed to short.
            retVal = DJ.CDDBGetCdTrackTitleUtf8DotNet((short)nCdDriveIndex, (short)nTrackIndex,
                                                          infoBuffer, ref infoBufferSize);
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                string s = new string(infoBuffer);
                // Same NUL-only trim as CddbGetAlbumInfo, so surrounding spaces in the title
                // survive.
                return s.Trim(new char[] { '\0', '\0' });
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        #endregion

        #region CD Monitor InterFace

        /// <summary>
        /// Call this method to activate contunues monitoring of CD changes (CD insert) in order
        /// to get automatically the CDDB info on the insertion of the CD (use event on_CdInfo).
        /// </summary>
        /// <param name="bEnable">Set to false to disable monitoring, otherwise true.</param>
        public void EnableCdMonitor(bool bEnable) {
            // No result is returned and m_errorLast is not updated.
            DJ.EnableCdMonitor(bEnable);
        }

        #endregion

        #region Additional Functions
        /* Some some utility functions that might be usefull - call get DirectSound version */

        /// <summary>
        /// Query version of installed DirectSound
        /// </summary>
        /// <returns>Version of installed DirectSound</returns>
        public short GetDirectSoundVersion() {
            // The native call receives the recorder index shifted by 1000, not the raw index.
            // GetSpectrumTable applies the same shift, so change the two together. The returned
            // version is passed through as is and m_errorLast is not updated.
            return DJ.GetDirectSoundVersion((short)(m_nRecorderIndex + 1000));
        }

        /// <summary>
        /// Returns whether Windows Media Audio is installed or not (7 or higher). Call this function and if the return
        /// value is true then the framework is installed and WMA is supported.
        /// </summary>
        /// <returns>True if framework (Windows Media 7 of higher) is installed, otherwise false.</returns>
        public bool IsWmaAvailable() {
            // The flag is passed through as is; m_errorLast is not updated.
            return DJ.IsWmaAvailable();
        }
        #endregion

        /// <summary>
        /// Call this function to being ripping from CD. You should have video in order to monitor the 
        /// progress of the ripping (either locally or on the net).
        /// </summary>
        /// <param name="nCdDriveIndex">Drive from CD to use (if there is only one then pass 0)</param>
        /// <param name="nTrackIndex">Index of track to extract (1 based - 1...GetCdNumTracks())</param>
        /// <param name="strOutputPath">Full path of wav file (including file name) to create while ripping</param>
        /// <returns></returns>
        public enumErrorCodes CdRippingStart(int nCdDriveIndex, int nTrackIndex, string strOutputPath) {
            // The output path is prepared with the true flag, as for every recording output.
            string strFormattedPath = CheckUnicodePathname(strOutputPath, true);
            // The order shared by the start methods is: format the output path, push the recording
            // parameters, close the player's sound, then start the recorder. The result of
            // CloseSound is ignored, so the start is attempted even if closing fails.
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // Ripping runs on the recorder index, the same one used by live recording.
            m_errorLast = (enumErrorCodes)DJ.CdRippingStart(m_nRecorderIndex, (short)nCdDriveIndex, (short)nTrackIndex,
                                                                                        strFormattedPath);

            return m_errorLast;
        }

        /// <summary>
        /// Forcibly stops CD ripping without waiting for the end of CD.
        /// </summary>
        /// <returns></returns>
        public enumErrorCodes CdRippingStop() {
            // Stops the recorder index that CdRippingStart started.
            m_errorLast = (enumErrorCodes)DJ.CdRippingStop(m_nRecorderIndex);

            return m_errorLast;
        }


        #region Recording Functions
        /// <summary>
        /// Overload of RecorderChangeInputDevice (Use ChangeInputDevice instead).
        /// </summary>
        /// <param name="nInputDevice">Input device index (0...GetAvailableInputDevicesCount()-1)</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderChangeInputDevice(short nInputDevice) {
            // Delegates to ChangeInputDevice, which sets m_errorLast.
            return ChangeInputDevice(nInputDevice);
        }

        /// <summary>
        /// Change the current input device - this function must be called only for DirectSound input devices
        /// </summary>
        /// <param name="nInputDevice">DirectSound input device index (0...GetAvailableInputDevicesCount()-1)</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes ChangeInputDevice(short nInputDevice) {
            // Changes the input of this control's recorder only.
            m_errorLast = (enumErrorCodes)DJ.RecorderChangeInput(m_nRecorderIndex, nInputDevice);

            return m_errorLast;
        }

        /// <summary>
        /// Returns OK if input device is valid DirectSound device
        /// </summary>
        /// <param name="nInputDevice">DirectSound input device index (0...GetAvailableInputDevicesCount()-1)</param>
        /// <returns>ERR_NOERROR if device is DirectSound input device</returns>
        public enumErrorCodes VerifyDirectSoundInputDevice(short nInputDevice) {
            // This calls the same native routine as ChangeInputDevice. A successful check
            // therefore acts on the recorder exactly as changing its input to nInputDevice would.
            m_errorLast = (enumErrorCodes)DJ.RecorderChangeInput(m_nRecorderIndex, nInputDevice);

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from current input device. Before starting the capture you must select which input
        /// device you wish to record from (by calling RecorderChangeInput). Must call stop when capturing is done, then
        /// close sound using CloseSound() function.
        /// </summary>
        /// <param name="nFrequency">Capture frequency and compression ratio - use frequencies
        /// between 6000..48000 and 16 to disable compression. Set to -1 to override the value and use the
        /// default rate of the current input source.</param>
        /// <param name="nChannels">Number of channels to capture. Change to 1 for mono
        /// capture and to 2 for stereo - up to 8 channels are supported by some sound cards.
        /// In order to support multi channel recording you first need to enable that input channel at the
        /// audio mixer of the sound card.</param>
        /// <param name="nBits">Number of bits used for capture - Use either 8 or 16.
        /// Note that you capture and play must be in the same bit rate.</param>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file. Use ".au[3]" extension to select Au/MP3 recording, ".mp3" to select MP3
        /// recording, ".wma" to select WMA recording and use any other extension for wav recording. Use
        /// ampersand inside this string (&) to pass Unicode strings</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStart(int nFrequency, int nChannels, int nBits, string strOutputPath) {
            // This overload takes frequency, channels and bits from its arguments and ignores the
            // resample settings in EncodeFormats.
            string strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            m_errorLast = (enumErrorCodes)DJ.RecorderStartParam(m_nRecorderIndex, nFrequency,
                                                                 nChannels, nBits, strOutFormatted);

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from current input device. Before starting the capture you must select which input
        /// device you wish to record from (by calling RecorderChangeInput). Must call stop when capturing is done, then
        /// close sound using CloseSound() function.
        /// </summary>
        /// <param name="nFormatIndex">The desired record-format to use - 0...GetSupportedRecordFormatsCount()-1</param>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file. Use ".au[3]" extension to select Au/MP3 recording, ".mp3" to select MP3
        /// recording, ".wma" to select WMA recording and use any other extension for wav recording. Use
        /// ampersand inside this string (&) to pass Unicode strings</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStart(short nFormatIndex, string strOutputPath) {
            string strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // The format index comes from the argument, not from EncodeFormats.
            m_errorLast = (enumErrorCodes)DJ.RecorderStart(m_nRecorderIndex, nFormatIndex, strOutFormatted);

            return m_errorLast;
        }


        /// <summary>
        /// Start recording from current input device. Before starting the capture you must select which input
        /// device you wish to record from (by calling RecorderChangeInput). Must call stop when capturing is done, then
        /// close sound using CloseSound() function.
        /// </summary>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file. Use ".au[3]" extension to select Au/MP3 recording, ".mp3" to select MP3
        /// recording, ".wma" to select WMA recording and use any other extension for wav recording. Use
        /// ampersand inside this string (&) to pass Unicode strings</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes StartFromInputDevice(string strOutputPath) {
            string strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            // Same preparation order as the other start methods, before the resample branch.
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // In native-format mode the recorder starts with the format index stored in
            // EncodeFormats. Any other mode uses the custom frequency and channel count, with bits
            // passed as -1.
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT) {
                m_errorLast = (enumErrorCodes)DJ.RecorderStart(m_nRecorderIndex, 
						EncodeFormats.m_nResampleNativeFormat, strOutFormatted);
            }
            else {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParam(m_nRecorderIndex,
                                EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutFormatted);
            }

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from input device given - Before starting the capture you must select which input
        /// device you wish to record from (MMSYSTEM mixer device). Must call stop when capturing is done, then
        /// close sound using CloseSound() function.
        /// </summary>
        /// <param name="nInputDevice">DirectSound Input device index (0...GetAvailableInputDevicesCount()-1).</param>
        /// <param name="nInputChannel">Specify which input channel to capture from (0,1...). This value is ignored
        ///   for DirectSound input device.</param>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file. Use ".au[3]" extension to select Au/MP3 recording, ".mp3" to select MP3
        /// recording, ".wma" to select WMA recording and use any other extension for wav recording. Use
        /// ampersand inside this string (&) to pass Unicode strings</param>
        /// <returns>Error code</returns>
        public enumErrorCodes StartFromDirectSoundDevice(short nInputDevice, short nInputChannel, string strOutputPath) {
            string strOutFormatted = CheckUnicodePathname(strOutputPath, true);

            // The input change and the channel selection come first. If either fails, the method
            // returns before the recording parameters are sent or the player's sound is closed.
            m_errorLast = (enumErrorCodes)DJ.RecorderChangeInput(m_nRecorderIndex, nInputDevice);
            if (m_errorLast != enumErrorCodes.ERR_NOERROR) {
                return m_errorLast;
            }

            // Select desired mixer line from the mixer device
            m_errorLast = (enumErrorCodes)DJ.SetInputDeviceChannelDefault(nInputDevice, nInputChannel);
            // If the channel selection fails, its code is returned as is, and the input change
            // made just above is not undone.
            if (m_errorLast != enumErrorCodes.ERR_NOERROR) {
                return m_errorLast;
            }

            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // Same resample branch as StartFromInputDevice.
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT) {
                m_errorLast = (enumErrorCodes)DJ.RecorderStart(m_nRecorderIndex,
                        EncodeFormats.m_nResampleNativeFormat, strOutFormatted);
            }
            else {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParam(m_nRecorderIndex,
                                EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutFormatted);
            }

            return m_errorLast;
        }

        /// <summary>
        /// End recording from current input device.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStop() {
            // The second argument is always true here.
            m_errorLast = (enumErrorCodes)DJ.RecorderStop(m_nRecorderIndex, true);

            return m_errorLast;
        }

        /// <summary>
        /// End recording from current input device.
        /// </summary>
        public enumErrorCodes Stop() {
            // Delegates to RecorderStop, which sets m_errorLast.
            return RecorderStop();
        }

        /// <summary>
        /// Pause recording from current input device - this function is equivalent to the RecorderStop function but without closing wav file.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderPause() {
            // Pauses without closing the output file, per the summary.
            m_errorLast = (enumErrorCodes)DJ.RecorderPause(m_nRecorderIndex);

            return m_errorLast;
        }

        /// <summary>
        /// Pause recording from current input device - this function is equivalent to the RecorderStop function but without closing wav file.
        /// </summary>
        public enumErrorCodes Pause() {
            // Delegates to RecorderPause.
            return RecorderPause();
        }

        /// <summary>
        /// Called to resume capturing after call to RecorderPause. This function does not change the capture
        /// parameters in any way.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderResume() {
            m_errorLast = (enumErrorCodes)DJ.RecorderResume(m_nRecorderIndex);

            return m_errorLast;
        }

        /// <summary>
        /// Called to resume capturing after call to RecorderPause. This function does not change the capture
        /// parameters in any way.
        /// </summary>
        public enumErrorCodes Resume() {
            // Delegates to RecorderResume.
            return RecorderResume();
        }

        /// <summary>
        /// Play Recorded sound just captured in memory - this function is available only when recording to 
        /// memory only. If recording a file then this function fails.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecordedSoundPlay() {
            // The result comes from RecordedSound, not DJ, and is stored like a native code.
            m_errorLast = RecordedSound.Play();

            return m_errorLast;
        }

        /// <summary>
        /// Pause playing of recorded sound jus captured in memory
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecordedSoundPause() {
            m_errorLast = RecordedSound.Pause();

            return m_errorLast;
        }

        /// <summary>
        /// Called to resume playing of recorded sound after calling RecordedSoundPause()
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecordedSoundResume() {
            m_errorLast = RecordedSound.Resume();

            return m_errorLast;
        }

        /// <summary>
        /// Stop playing of recorded sound jus captured in memory
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecordedSoundStop() {
            m_errorLast = RecordedSound.Stop();

            return m_errorLast;
        }

        /// <summary>
        /// Query actual pointer to memory just captured - memory is managed internally so do 
        /// not call delete on this pointer.
        /// </summary>
        /// <returns>returns Pointer to memory just captured</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int RecordedSoundGetMemoryPtr() {
            // Converted to int from the value RecordedSound returns; m_errorLast is not updated.
            return (int)RecordedSound.GetMemoryPtr();
        }

        /// <summary>
        /// Query actual memory size just captured
        /// </summary>
        /// <returns>returns size in bytes of memory just captured</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int RecordedSoundGetMemorySize() {
            // Converted to int; m_errorLast is not updated.
            return (int)RecordedSound.GetMemorySize();
        }

        /// <summary>
        /// After completion of capture (recording to memory) you may save sound just captured to disk
        /// </summary>
        /// <param name="strPathname">File path to save to</param>
        /// <returns>returns error code</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecordedSoundSaveToDisk(string strPathname) {
            // The save path is formatted with the output flag true before it is handed on.
            string strPathnameFormatted = CheckUnicodePathname(strPathname, true);
            m_errorLast = RecordedSound.SaveToDisk(strPathnameFormatted);

            return m_errorLast;
        }

        /// <summary>
        /// Free memory captured - Call this after memory captures is no more necessary to free up
        /// memory used
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecordedSoundFreeMemory() {
            // Result from RecordedSound, stored in m_errorLast.
            m_errorLast = RecordedSound.FreeMemory();

            return m_errorLast;
        }

        /// <summary>
        /// Query time formatted - hh:mm:ss:ms
        /// </summary>
        /// <param name="nTimeInMs">Time to format in MS</param>
        /// <param name="bShowHour">Should display hours in format?</param>
        /// <param name="bShowMs">Should display ms in format?</param>
        /// <returns>returns Formatted time in the form of hh:mm:ss:ms</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string GetFormattedTime(int nTimeInMs, bool bShowHour, bool bShowMs) {
            char[] time = new char[64];
            uint retVal;

            // The first argument is fixed at 0, and the buffer length of 64 matches the size
            // passed. nTimeInMs is cast to uint, so a negative time wraps: -1 becomes 4294967295
            // ms.
            retVal = DJ.GetFormattedTime(0, (uint)nTimeInMs, time, (uint)64, bShowHour, bShowMs);
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(time).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }
        #endregion

        #region Utility Functions

        /// <summary>
        /// Query number of output devices in the system (the Windows MIXER devices)
        /// </summary>
        /// <returns> (returns negative value for failure)</returns>
        public int GetOutputDevicesCount() {
            // The count is returned unchecked; a negative value means failure.
            return DJ.GetOutputsCount();
        }

        /// <summary>
        /// Query output device information see DJOUTPUTINFO structure
        /// </summary>
        /// <param name="nOutputIndex">Output index (0...GetOutputDevicesCount()-1)</param>
        public string GetOutputDeviceDesc(short nOutputIndex) {
            char[] description = new char[1024];
            uint retVal;

            // Output indices are a separate range from input device indices,
            // 0...GetOutputDevicesCount()-1.
            retVal = DJ.GetOutputDescDotNet(nOutputIndex, description, (uint)description.GetLength(0));
            if (retVal == 0) {
                m_errorLast = enumErrorCodes.ERR_NOERROR;
                return new string(description).TrimEnd('\0').Trim();
            }
            else {
                m_errorLast = (enumErrorCodes)retVal;
                return "";
            }
        }

        /// <summary>
        /// Enable or disable specific output device - see DJOUTPUTINFO structure
        /// </summary>
        /// <param name="nOutputIndex">Output index (0...GetOutputDevicesCount()-1)</param>
        /// <param name="bEnable">Either to enable output</param>
        public enumErrorCodes EnableOutputDevice(short nOutputIndex, bool bEnable) {
            // The result is stored and returned unchanged.
            m_errorLast = (enumErrorCodes)DJ.EnableOutputDevice(nOutputIndex, bEnable);

            return m_errorLast;
        }

        /// <summary>
        /// Enable or disable specific input device - see DJINPUTINFO structure. This function is available for MM or WMA recording. For 
		/// DS recording use EnableInputMixer function.
        /// </summary>
        /// <param name="nInputIndex">Input index (0...GetInputDevicesCount()-1)</param>
        /// <param name="bEnable">Either to enable input</param>
        public enumErrorCodes EnableInputDevice(short nInputIndex, bool bEnable) {
            // The result is stored and returned unchanged.
            m_errorLast = (enumErrorCodes)DJ.EnableInputDevice(nInputIndex, bEnable);

            return m_errorLast;
        }

        /// <summary>
        /// Set recording mode - this function must be called only for DirectSound input device 
        /// </summary>
        /// <param name="nMode">Must be set to either RECORDING_MODE_CAPTURE or RECORDING_MODE_MIX</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderSetMode(enumRecordingModes nMode) {
            // Same native call as SetRecordingMode. The mode is narrowed to short.
            m_errorLast = (enumErrorCodes)DJ.SetRecordingMode(m_nRecorderIndex, (short)nMode);

            return m_errorLast;
        }

        /// <summary>
        /// Set recording mode - this function must be called only for DirectSound input device 
        /// </summary>
        /// <param name="nMode">Must be set to either RECORDING_MODE_CAPTURE or RECORDING_MODE_MIX</param>
        public enumErrorCodes SetRecordingMode(enumRecordingModes nMode) {
            // Same native call as RecorderSetMode.
            m_errorLast = (enumErrorCodes)DJ.SetRecordingMode(m_nRecorderIndex, (short)nMode);

            return m_errorLast;
        }

        /// <summary>
        /// Query spectrum analyzer table for spectrum animation
        /// </summary>
        /// <param name="tableValues">Reference to a one-dim table in which the method sets values</param>
        /// <param name="nTableLength">Table length...(1...320/2)</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes GetSpectrumTable(short[] tableValues, int nTableLength) {
            // The recorder index is shifted by 1000 here, as in GetDirectSoundVersion. tableValues
            // must hold at least nTableLength entries: only the count is handed over, and the
            // array length is not compared with it here. A negative nTableLength becomes a very
            // large uint after the cast.
            m_errorLast = (enumErrorCodes)DJ.GetSpectrumTable((short)(m_nRecorderIndex + 1000),										tableValues, (uint)nTableLength);

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from current input device. Before starting the capture you must select which input
        /// device you wish to record from (by calling RecorderChangeInput). Must call stop when capturing is done, then
        /// close sound using CloseSound() function.
        /// </summary>
        /// <param name="nCodecIndex">Codec to use - 0...GetCodecsAciCount()-1</param>
        /// <param name="nCodecFormatIndex">Codec's format to use - 0...GetCodecFormatsAciCount()-1</param>
        /// <param name="strOutputPath">Name of wav file to open for capture - Path and name
        /// of new output file. Note that it is recommended to use a wav file</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStartUsingCodec(short nCodecIndex, short nCodecFormatIndex, String strOutputPath) {
            String strOutFormatted = CheckUnicodePathname(strOutputPath, true);

            // Unlike the other start methods, this one sends no recording parameters and does not
            // close the player's sound before starting.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartACM(m_nRecorderIndex, nCodecIndex, nCodecFormatIndex, strOutFormatted);

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from current input device. Before starting the capture you must select which input
        /// device you wish to record from (by calling RecorderChangeInput). Must call stop when capturing is done, then
        /// close sound using CloseSound() function.
        /// </summary>
        /// <param name="pWavData">Wav formatted data to use when opening the wav file. Note that this must include the 'fmt'/'data' chunks</param>
        /// <param name="sizeWavData">Do not use sizeof() for this value (sizeof(wavData)) but the actual number of bytes</param>
        /// <param name="strOutputPath">Name of wav file to open for capture - Path and name
        /// of new output file. Note that it is recommended to use a wav file</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStartUsingCodecWavFormat(byte[] pWavData, int sizeWavData, string strOutputPath) {
            String strOutFormatted = CheckUnicodePathname(strOutputPath, true);

            // sizeWavData is handed over as given and not compared with pWavData.Length here, so
            // it must not exceed the array length. No recording parameters are sent and the
            // player's sound is not closed first.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartACMWithWavData(m_nRecorderIndex, 
				pWavData, sizeWavData, strOutFormatted);

            return m_errorLast;
        }

        /// <summary>
        /// Set next block caputred to be inserted into file at certain position - this function is
        /// available only in wav recording mode.
        /// </summary>
        /// <param name="nPosition">Position - use 0 for no-insert</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderSetInsertPos(int nPosition) {
            // A position of 0 means no insert. The value is forwarded unchanged.
            m_errorLast = (enumErrorCodes)DJ.RecorderSetInsertionPos(m_nRecorderIndex, nPosition);

            return m_errorLast;
        }

        /// <summary>
        /// Set next block caputred to be inserted into file at certain position - this function is
        /// available only in wav recording mode.
        /// </summary>
        /// <param name="nPosition">Position - use 0 for no-insert</param>
        public enumErrorCodes SetInsertPos(int nPosition) {
            // Delegates to RecorderSetInsertPos, which sets m_errorLast.
            return RecorderSetInsertPos(nPosition);
        }

        /// <summary>
        /// Set next block caputred to be mixed with sound at certain position - this function is 
        /// available only in wav recording mode.
        /// </summary>
        /// <param name="nPosition">Position to mix with - use 0 for no-mix</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderSetMixingPos(int nPosition) {
            // A position of 0 means no mix.
            m_errorLast = (enumErrorCodes)DJ.RecorderSetMixingPos(m_nRecorderIndex, nPosition);

            return m_errorLast;
        }

        /// <summary>
        /// Set next block caputred to be mixed with sound at certain position - this function is 
        /// available only in wav recording mode.
        /// </summary>
        /// <param name="nPosition">Position to mix with - use 0 for no-mix</param>
        public enumErrorCodes SetMixingPos(int nPosition) {
            // Delegates to RecorderSetMixingPos.
            return RecorderSetMixingPos(nPosition);
        }

        /// <summary>
        /// Set parameters of mixing, this functions is available only when recording wav files.
        /// </summary>
        /// <param name="nStartPosition">Start position to mix with - use 0 for no-recording</param>
        /// <param name="nEndPosition">Reserved - must be set to 0</param>
        /// <param name="bLoop">Whether to loop recording</param>
        /// <param name="fVolume">New sound volume (according to fScaleType)</param>
        /// <param name="nScaleType">How to interpret fVolume</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderSetSoundMixingParams(int nStartPosition, int nEndPosition, bool bLoop, float fVolume, enumVolumeScales nScaleType) {
            // nEndPosition is forwarded unchecked. The scale type is narrowed to short and decides
            // how fVolume is read.
            m_errorLast = (enumErrorCodes)DJ.RecorderSetSoundMixingParams(m_nRecorderIndex, nStartPosition, nEndPosition,
                                 bLoop, fVolume, (short)nScaleType);

            return m_errorLast;
        }

        /// <summary>
        /// Set parameters of mixing, this functions is available only when recording wav files.
        /// </summary>
        /// <param name="nStartPosition">Start position to mix with - use 0 for no-recording</param>
        /// <param name="nEndPosition">End position to mix with - use 0 for no-recording</param>
        /// <param name="nNewSoundSeekPosition">In where to start playing the NEW sound from as in 
        /// offset into file for mixing - use -1 for automatic seek to sound-in-file's mixing position</param>
        /// <param name="bStopMixOnCompletion">Whether to stop capturing (recording) once the mix of new sound is complete</param>
        /// <param name="bLoop">Loop playing of new sound for mixing while capturing</param>
        /// <param name="fVolumeOriginalSound">Original sound volume (according to fScaleType)</param>
        /// <param name="fVolumeNewSound">New sound volume (according to fScaleType)</param>
        /// <param name="nScaleType">How to interpret both fVolumeOriginalSound and fVolumeNewSound</param>
        public enumErrorCodes SetMixingParams(int nStartPosition, int nEndPosition, int nNewSoundSeekPosition, bool bStopMixOnCompletion, bool bLoop, float fVolumeOriginalSound, float fVolumeNewSound, enumVolumeScales nScaleType) {
            // nNewSoundSeekPosition of -1 selects the automatic seek. Both volumes are read by the
            // same scale type, narrowed to short.
            m_errorLast = (enumErrorCodes)DJ.RecorderSetMixingParams(m_nRecorderIndex, nStartPosition, nEndPosition,
                                 nNewSoundSeekPosition, bStopMixOnCompletion, bLoop, fVolumeOriginalSound, fVolumeNewSound, (short)nScaleType);

            return m_errorLast;
        }

        /// <summary>
        /// Set next block caputred to be overwrite sound at certain position - this function is
        /// available only in wav recording mode.
        /// </summary>
        /// <param name="nPosition">Position to start overwriting - use 0 for no-overwrite</param>
        public enumErrorCodes SetOverwritePos(int nPosition) {
            // A position of 0 means no overwrite.
            m_errorLast = (enumErrorCodes)DJ.RecorderSetOverwritePos(m_nRecorderIndex, nPosition);

            return m_errorLast;
        }

        /// <summary>
        /// Set a range within sound file to overwrite
        /// </summary>
        /// <param name="nStartPosition">Start position to write to</param>
        /// <param name="nEndPosition">End position to write to</param>
        public enumErrorCodes SetRecordingRange(int nStartPosition, int nEndPosition) {
            // Start and end are forwarded without any ordering check here.
            m_errorLast = (enumErrorCodes)DJ.SetRecordingRange(m_nRecorderIndex, nStartPosition, nEndPosition);

            return m_errorLast;
        }

        /// <summary>
        /// Query whether sound is used in clipboard
        /// </summary>
        /// <returns>Returns TRUE if sound is used in clipboard</returns>
        public bool IsSoundAvailableInClipboard() {
            // The flag is passed through; m_errorLast is not updated.
            return DJ.IsSoundAvailableInClipboard();
        }


        /// <summary>
        /// Start recording from current input device. Before starting the capture you need to close any
        /// open wav existing files (by calling CloseSound) and you must select which input device you
        /// wish to record from (by calling RecorderChangeInput). Must call CloseSound() function when
        /// capturing is done.
        /// </summary>
        /// <param name="nFrequency">Capture frequency and compression ratio - use frequencies
        /// between 6000..48000 and 16 to disable compression</param>
        /// <param name="nChannels">Number of channels to capture. Change to 1 for mono
        /// capture and to 2 for stereo - up to 8 channels are supported by some sound cards.
        /// In order to support multi channel recording you first need to enable that input channel at the
        /// audio mixer of the sound card.</param>
        /// <param name="nBits">Number of bits used for capture - Use either 8 or 16</param>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file.</param>
        /// <param name="strInputPath">Name of file to play - Note that you can specify the
        /// start capture position by prefixing the path name with '-ww' (where ww is the castPosition
        /// in sec). This way you can capture new sound while playing old sound.</param>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStartFromFile(int nFrequency, int nChannels, int nBits, string strOutputPath, string strInputPath) {
            // The input file is formatted with false and the output file with true. The two calls
            // differ only in that flag, so keep each path paired with its own flag.
            String strInFormatted = CheckUnicodePathname(strInputPath, false);
            String strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // Frequency, channels and bits come from the arguments. EncodeFormats is not
            // consulted.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromFile(m_nRecorderIndex, nFrequency,
                                                      nChannels, nBits, strOutFormatted, strInFormatted);

            return m_errorLast;
        }


        /// <summary>
        /// Start recording from current input device. Before starting the capture you need to close any
        /// open wav existing files (by calling CloseSound) and you must select which input device you
        /// wish to record from (by calling RecorderChangeInput). Must call CloseSound() function when
        /// capturing is done.
        /// </summary>
        /// <param name="nFormatIndex">The desired record-format to use - 
        /// 0...GetSupportedRecordFormatsCount()-1</param>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file.</param>
        /// <param name="strInputPath">Name of file to play - Note that you can specify the
        /// start capture position by prefixing the path name with '-ww' (where ww is the castPosition
        /// in sec). This way you can capture new sound while playing old sound.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStartFromFile(short nFormatIndex, string strOutputPath, string strInputPath) {
            // Same in/out flag pairing as the other from-file overloads.
            String strInFormatted = CheckUnicodePathname(strInputPath, false);
            String strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // The format index comes from the argument, not from EncodeFormats.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartFromFile(m_nRecorderIndex, nFormatIndex, 
                                        strOutFormatted, strInFormatted);

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from current input device. Before starting the capture you need to close any
        /// open wav existing files (by calling CloseSound) and you must select which input device you
        /// wish to record from (by calling RecorderChangeInput). Must call CloseSound() function when
        /// capturing is done.
        /// </summary>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file.</param>
        /// <param name="strInputPath">Name of file to play - Note that you can specify the
        /// start capture position by prefixing the path name with '-ww' (where ww is the castPosition
        /// in sec). This way you can capture new sound while playing old sound.</param>
        public enumErrorCodes StartFromFile(string strOutputPath, string strInputPath) {
            String strInFormatted = CheckUnicodePathname(strInputPath, false);
            String strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // Same resample branch as StartFromInputDevice, using the from-file native variants.
            if (EncodeFormats.m_nResampleMode == enumResampleModes.RESAMPLE_MODE_NATIVE_FORMAT) {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartFromFile(m_nRecorderIndex, 
				EncodeFormats.m_nResampleNativeFormat, strOutFormatted, strInFormatted);
            }
            else {
                m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromFile(m_nRecorderIndex,
                                EncodeFormats.m_nResampleCustomFrequency, EncodeFormats.m_nResampleCustomChannels, -1, strOutFormatted, strInFormatted);
            }

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from current input device. Before starting the capture you need to close any
        /// open wav existing files (by calling CloseSound) and you must select which input device you
        /// wish to record from (by calling RecorderChangeInput). Must call CloseSound() function when
        /// capturing is done.
        /// </summary>
        /// <param name="nFrequency">Capture frequency and compression ratio - use frequencies
        /// from 6000..48000 and 16 to disable compression</param>
        /// <param name="nChannels">Number of channels to capture. Change to 1 for mono
        /// capture and to 2 for stereo - up to 8 channels are supported by some sound cards.
        /// In order to support multi channel recording you first need to enable that input channel at the
        /// audio mixer of the sound card.</param>
        /// <param name="nBits">Number of bits used for capture - Use either 8 or 16</param>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file.</param>
        /// <param name="pBuffer">Memory to use as input source. Note that it must match the 5min
        /// frame size computed from nFrequency, nChannels and nBits.</param>
        /// <param name="nBufferLength">Memory length size - 5min frame size computed 
        /// from nFrequency, nChannels and nBits.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStartFromMemory(
                int nFrequency, int nChannels, int nBits, string strOutputPath, 
				byte[] pBuffer, int nBufferLength) {
            String strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            // Same preparation order as the other start methods. Only the output path is
            // formatted, since the input is memory.
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // pBuffer must hold at least nBufferLength bytes, since the length is passed
            // separately and not checked against the array here. Per the summary, the length must
            // match the frame size derived from nFrequency, nChannels and nBits.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartParamFromMemory(m_nRecorderIndex, nFrequency,
                                                     nChannels, nBits, strOutFormatted, pBuffer, nBufferLength);

            return m_errorLast;
        }

        /// <summary>
        /// Start recording from current input device. Before starting the capture you need to close any
        /// open wav existing files (by calling CloseSound) and you must select which input device you
        /// wish to record from (by calling RecorderChangeInput). Must call CloseSound() function when
        /// capturing is done.
        /// </summary>
        /// <param name="nFormatIndex">The desired record-format to use - 
        /// 0...GetSupportedRecordFormatsCount()-1</param>
        /// <param name="strOutputPath">Name of file to open for capture - Path and name
        /// of new output file.</param>
        /// <param name="pBuffer">Memory to use as input source. Note that it must match the 5min
        /// frame size for the specified format.</param>
        /// <param name="nBufferLength">Memory length size - 5min frame size
        /// for the specified format.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public enumErrorCodes RecorderStartFromMemory(short nFormatIndex, string strOutputPath, 
				byte[] pBuffer, int nBufferLength) {
            String strOutFormatted = CheckUnicodePathname(strOutputPath, true);
            SendRecordingParameters();
            DJ.CloseSound(m_nPlayerIndex);

            // Same precondition as the other memory overload: nBufferLength must not exceed
            // pBuffer.Length. Here the size follows from the chosen format index.
            m_errorLast = (enumErrorCodes)DJ.RecorderStartFromMemory(m_nRecorderIndex, 
                                nFormatIndex, strOutFormatted, pBuffer, nBufferLength);

            return m_errorLast;
        }

        #endregion
    }
}
