/*
 * Declares the event plumbing of the recorder control: delegate types nested in the partial
 * UserControl, an internal enum of int message codes, and EventArgs classes placed directly in the
 * namespace. Each delegate takes (object sender, args) with one of these argument classes, most of
 * which hold one to four public fields such as a percentage, an enumErrorCodes result, a position,
 * a size or a window handle. Several argument classes build on one another by inheritance, so a
 * handler also receives the base class's fields, for example the drive index shared by the CD
 * classes. Sizes, durations and positions come in int and long forms, and the int-based handler
 * delegates are hidden from the designer and IntelliSense.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace AudioSoundRecorder
{
    public partial class AudioSoundRecorder : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Inside AudioSoundRecorder this nested delegate hides System.EventHandler, so an
        /// unqualified EventHandler in the class resolves here; its signature matches the framework
        /// one and takes plain EventArgs, so it carries nothing beyond the sender.
        /// </summary>
        public delegate void EventHandler(object sender, EventArgs e);
        /// <summary>
        /// Handlers receive left and right peaks as two shorts; the waveform delegate below has the
        /// same shape but passes min and max peaks.
        /// </summary>
        public delegate void VUMeterValueChangeEventHandler(object sender, VUMeterValueChangeEventArgs e);
        public delegate void WaveformValueChangeEventHandler(object sender, WaveformValueChangeEventArgs e);
        public delegate void RecordingStoppedEventHandler(object sender, RecordingStoppedEventArgs e);
        /// <summary>
        /// This attribute pair hides the int-based size handler from the designer property grid and
        /// from IntelliSense, while RecordingSize64EventHandler, whose args hold a long, stays
        /// visible; both remain public types.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate void RecordingSizeEventHandler(object sender, RecordingSizeEventArgs e);
        public delegate void RecordingSize64EventHandler(object sender, RecordingSize64EventArgs e);
        /// <summary>
        /// The split handler receives two long sizes, left and right, rather than the single total
        /// that RecordingSize64EventArgs holds.
        /// </summary>
        public delegate void RecordingSizeSplitEventHandler(object sender, RecordingSizeSplitEventArgs e);
        /// <summary>
        /// Hidden like the size handler above; RecordingDurationEventArgs holds an int, which tops
        /// out at 2,147,483,647, while the args of the two 64-bit duration delegates below hold a
        /// long.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate void RecordingDurationEventHandler(object sender, RecordingDurationEventArgs e);
        /// <summary>
        /// Shares RecordingDuration64EventArgs with the plain 64-bit duration delegate, so one
        /// method with that signature can be attached to either; only the delegate type tells the
        /// two events apart.
        /// </summary>
        public delegate void RecordingDurationAfterSwitch64EventHandler(object sender, RecordingDuration64EventArgs e);
        public delegate void RecordingDuration64EventHandler(object sender, RecordingDuration64EventArgs e);
        /// <summary>
        /// Third hidden int variant; RecordingPosition64EventHandler below is its visible
        /// long-based counterpart.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public delegate void RecordingPositionEventHandler(object sender, RecordingPositionEventArgs e);
        public delegate void RecordingPosition64EventHandler(object sender, RecordingPosition64EventArgs e);
        /// <summary>
        /// Finalization reports an enumErrorCodes value, not a bool, so handlers must compare
        /// against the error-code enum to learn the outcome.
        /// </summary>
        public delegate void RecordingFinalizationDoneEventHandler(object sender, RecordingFinalizationDoneEventArgs e);
        /// <summary>
        /// WaveAnalysisDoneEventArgs derives from WaveAnalysisStopEventArgs, so a handler on the
        /// done event also sees the peak count and peak duration that the stop event carries.
        /// </summary>
        public delegate void WaveAnalysisPercEventHandler(object sender, WaveAnalysisPercEventArgs e);
        public delegate void WaveAnalysisDoneEventHandler(object sender, WaveAnalysisDoneEventArgs e);
        public delegate void WaveAnalysisStopEventHandler(object sender, WaveAnalysisStopEventArgs e);
        /// <summary>
        /// The started and done edit args both hold the enumSoundEditCommands value, so a done
        /// notification can be matched to the command that started it; only the done args add a
        /// bool result.
        /// </summary>
        public delegate void SoundEditStartedEventHandler(object sender, SoundEditStartedEventArgs e);
        public delegate void SoundEditDoneEventHandler(object sender, SoundEditDoneEventArgs e);
        /// <summary>
        /// Selection, range and width handlers receive millisecond values; the width args also give
        /// the pixel width, from which a handler can derive scale, e.g. 10000 ms over 500 pixels is
        /// 20 ms per pixel.
        /// </summary>
        public delegate void WaveAnalyzerSelectionChangeEventHandler(object sender, WaveAnalyzerSelectionChangeEventArgs e);
        public delegate void WaveAnalyzerDisplayRangeChangeEventHandler(object sender, WaveAnalyzerDisplayRangeChangeEventArgs e);
        public delegate void WaveAnalyzerDisplayWidthChangeEventHandler(object sender, WaveAnalyzerDisplayWidthChangeEventArgs e);
        /// <summary>
        /// Export and upload completions report enumErrorCodes; their progress delegates pass a
        /// short nPercentage instead.
        /// </summary>
        public delegate void SoundExportDoneEventHandler(object sender, SoundExportDoneEventArgs e);
        public delegate void SoundUploadPercEventHandler(object sender, SoundUploadPercEventArgs e);
        public delegate void SoundUploadDoneEventHandler(object sender, SoundUploadDoneEventArgs e);
        public delegate void RecordingPercEventHandler(object sender, RecordingPercEventArgs e);
        public delegate void SoundExportPercEventHandler(object sender, SoundExportPercEventArgs e);
        /// <summary>
        /// The action args give the press position in pixels and in milliseconds; the notification
        /// args add xPos and yPos but are a separate class, not a subclass, so one handler method
        /// cannot serve both delegates.
        /// </summary>
        public delegate void WaveAnalyzerMouseActionEventHandler(object sender, WaveAnalyzerMouseActionEventArgs e);
        public delegate void WaveAnalyzerMouseNotificationEventHandler(object sender, WaveAnalyzerMouseNotificationEventArgs e);
        public delegate void WavChunkSavedEventHandler(object sender, WavChunkSavedEventArgs e);
        /// <summary>
        /// Moved and moving args both derive from WaveAnalyzerLineEventArgs and add bMovedByCode;
        /// the reached, move-begin and move-end delegates take the base class, so they get only
        /// nUniqueID and nPosInMs.
        /// </summary>
        public delegate void WaveAnalyzerLineMovedEventHandler(object sender, WaveAnalyzerLineMovedEventArgs e);
        public delegate void WaveAnalyzerLineMovingEventHandler(object sender, WaveAnalyzerLineMovingEventArgs e);
        public delegate void WaveAnalyzerLineReachedEventHandler(object sender, WaveAnalyzerLineEventArgs e);
        public delegate void WaveAnalyzerLineMoveBeginEventHandler(object sender, WaveAnalyzerLineEventArgs e);
        public delegate void WaveAnalyzerLineMoveEndEventHandler(object sender, WaveAnalyzerLineEventArgs e);
        /// <summary>
        /// The horizontal-line reached, leaved, move-begin and move-end delegates all take
        /// WaveAnalyzerHorzLineEventArgs; only the moving delegate takes the derived class that
        /// adds bMovedByCode.
        /// </summary>
        public delegate void WaveAnalyzerHorzLineReachedEventHandler(object sender, WaveAnalyzerHorzLineEventArgs e);
        public delegate void WaveAnalyzerHorzLineLeavedEventHandler(object sender, WaveAnalyzerHorzLineEventArgs e);
        /// <summary>
        /// Wave range args have the same three fields as the horizontal-line args but are an
        /// unrelated type, so handlers of the two families are not interchangeable.
        /// </summary>
        public delegate void WaveAnalyzerWaveRangeReachedEventHandler(object sender, WaveAnalyzerWaveRangeEventArgs e);
        public delegate void WaveAnalyzerWaveRangeLeavedEventHandler(object sender, WaveAnalyzerWaveRangeEventArgs e);
        public delegate void WaveAnalyzerHorzLineMoveBeginEventHandler(object sender, WaveAnalyzerHorzLineEventArgs e);
        public delegate void WaveAnalyzerHorzLineMovingEventHandler(object sender, WaveAnalyzerHorzLineMovingEventArgs e);
        public delegate void WaveAnalyzerHorzLineMoveEndEventHandler(object sender, WaveAnalyzerHorzLineEventArgs e);
        public delegate void WaveAnalyzerGraphicItemClickEventHandler(object sender, WaveAnalyzerGraphItemClickEventArgs e);
        public delegate void WaveAnalyzerPaintDoneEventHandler(object sender, WaveAnalyzerPaintDoneEventArgs e);
        /// <summary>
        /// Takes plain System.EventArgs (only EventHandler is shadowed here, not EventArgs), so the
        /// spectral start, like the zip start below, carries no data.
        /// </summary>
        public delegate void WaveAnalyzerSpectralViewStartEventHandler(object sender, EventArgs e);
        public delegate void WaveAnalyzerSpectralViewPercEventHandler(object sender, WaveAnalyzerSpectralViewPercEventArgs e);
        public delegate void WaveAnalyzerSpectralViewDoneEventHandler(object sender, WaveAnalyzerSpectralViewDoneEventArgs e);
        /// <summary>
        /// The switch handler receives only an int nFileId.
        /// </summary>
        public delegate void RecordingOutputFileSwitchEventHandler(object sender, RecordingOutputFileSwitchEventArgs e);
        public delegate void ZipOperationStartEventHandler(object sender, EventArgs e);
        public delegate void ZipOperationPercEventHandler(object sender, ZipOperationPercEventArgs e);
        public delegate void ZipOperationDoneEventHandler(object sender, ZipOperationDoneEventArgs e);
        public delegate void DownloaderEventHandler(object sender, DownloaderEventArgs e);
        public delegate void DownloaderSessionProgressEventHandler(object sender, DownloaderSessionProgressEventArgs e);
        public delegate void DownloaderSessionFailedEventHandler(object sender, DownloaderSessionFailedEventArgs e);
        public delegate void WaveScrollerMouseNotificationEventHandler(object sender, WaveScrollerMouseNotificationEventArgs e);
        /// <summary>
        /// Manual scroll args derive from WaveScrollerEventArgs, so the handler gets the scroller's
        /// window handle plus the new position in milliseconds as a long; the class name is used as
        /// declared.
        /// </summary>
        public delegate void WaveScrollerManualScrollEventHandler(object sender, WaveScrollerMabualScrollEventArgs e);

        /// <summary>
        /// Int message codes. The explicit 1125 starts the count and each member without an
        /// initializer is one more than the one before it, so UM_SOUNDFAILED is 1126,
        /// UM_PLAY_FROMTOEND 1127 and UM_SOUNDSTOP 1128.
        /// </summary>
        internal enum DjMessages : int
        {
            UM_SOUNDDONE = 1125,
            UM_SOUNDFAILED,
            UM_PLAY_FROMTOEND,
            UM_SOUNDSTOP,
            /// <summary>
            /// Restarting at 1130 leaves 1129 unassigned; counting resumes from here, so
            /// UM_SOUNDPAUSED is 1131 and UM_VUMETER 1146. Every later value depends on its
            /// position, so inserting, removing or reordering a member shifts all members after it.
            /// </summary>
            UM_SOUNDPLAYING = 1130,
            UM_SOUNDPAUSED,
            UM_SOUNDLOADED,
            UM_DEVICECHANGE,
            UM_METATAGCHANGED,
            UM_DLLCOMPLETE,
            UM_DLLBUFFERING,
            UM_STREAMLOADED,
            UM_PLAYLIST_DONE,
            UM_PLAYLIST_SOUND_LOADED,
            UM_PLAYLIST_STREAM_LOADED,
            UM_SET_LAST_ERROR,
            UM_SOUNDCLOSED,
            UM_OUTPUT_DEVICE_CHANGED,
            UM_SERVER_CLOSED,
            UM_DURATION_CHANGED,
            UM_VUMETER,
            UM_BMP_AVAILABLE,
            UM_FADING_VOLUME_CHANGED,
            UM_FADING_POINT_REACHED,
            UM_FADEIN_STARTED,
            UM_FADEIN_COMPLETED,
            UM_FADEOUT_STARTED,
            UM_FADEOUT_COMPLETED,
            UM_TRIGGER_REACHED,
            UM_CD_PLAYER_STATUS_CHANGED,
            UM_CD_READ_TRACK_START,
            UM_CD_READ_TRACK_PERC,
            UM_CD_READ_TRACK_STOP,
            UM_CD_RIPPING_START,
            UM_CD_RIPPING_PERC,
            UM_CD_RIPPING_STOP,
            UM_SILENCE_AVAIL,
            UM_WAVE_ANALYSIS_START,
            UM_WAVE_ANALYSIS_PERC,
            UM_WAVE_ANALYSIS_STOP,
            UM_LOOP_DONE,
            UM_CDDB_SERVERS_AVAIL,
            UM_CDDB_ALBUM_INFO_AVAIL,
            /// <summary>
            /// Under the running count the recording start lands at 1169, with stop, audible data,
            /// silent data and size following at 1170 to 1173.
            /// </summary>
            UM_RECORDING_START,
            UM_RECORDING_STOP,
            UM_RECORDING_AUDIBLE_DATA,
            UM_RECORDING_SILENT_DATA,
            UM_RECORDING_SIZE,
            UM_CD_COVER_URLS_AVAIL,
            UM_CD_COVER_SMALL_FILE_AVAIL,
            UM_CD_COVER_MEDIUM_FILE_AVAIL,
            UM_CD_COVER_LARGE_FILE_AVAIL,
            UM_CD_RIPPING_SIZE,
            UM_SOUNDSYNCLOADED,
            UM_PCM_BUFFER_READ_SIZE,
            UM_WAV_EXPORT_START,
            UM_WAV_EXPORT_PERC,
            UM_WAV_EXPORT_COMPLETE,
            UM_RECORDING_PAUSED,
            UM_RECORDING_RESUMED,
            UM_SPECTRUM_CHANGE,
            UM_SOUND_EDIT_STARTED,
            UM_SOUND_EDIT_DONE,
            UM_REC_FINALIZATION_STARTED,
            UM_REC_FINALIZATION_DONE,
            UM_WAVEANALYZER_SELECTION,
            UM_WAVEANALYZER_RANGE,
            UM_WAVEANALYZER_WIDTH,
            UM_RECORDING_DURATION,
            UM_SOUND_EXPORT_STARTED,
            UM_SOUND_EXPORT_DONE,
            UM_CONNECTION_STARTED,
            UM_CONNECTION_DONE,
            UM_SOUND_UPLOAD_STARTED,
            UM_SOUND_UPLOAD_PERC,
            UM_SOUND_UPLOAD_DONE,
            UM_RECORDING_POSITION,
            UM_EQUALIZER_LOADED,
            UM_VST_PARAM_CHANGED,
            UM_VST_EDITOR_RESIZED,
            UM_EDITOR_LOADING_STARTED,
            UM_EDITOR_LOADING_DONE,
            UM_SOUND_EDIT_PERC,
            UM_SOUND_LOADING_PERC,
            UM_RECORDING_PERC,
            UM_SOUND_EXPORT_PERC,
            UM_INPUT_FORMATS_AVAILABLE,
            UM_NO_OUTPUT_DEVICE_AVAIL,
            UM_NO_INPUT_DEVICE_AVAIL,
            UM_WAVEANALYZER_MOUSE_ACTION,
            UM_BEATS_AVAILABLE,
            UM_BEAT_DETECTED,
            UM_PLAYLIST_LOAD_STARTED,
            UM_PLAYLIST_LOAD_PERC,
            UM_PLAYLIST_LOAD_DONE,
            UM_CUE_POINT_REACHED,
            UM_LRC_FILE_AVAILABLE,
            UM_LRC_ADVANCETIME_FULL_LINE,
            UM_LRC_REALTIME_FULL_LINE,
            UM_LRC_REALTIME_PORTION_LINE,
            UM_DURATION_CHANGED_FLOAT,
            UM_CODEC_DOWNLOAD_START,
            UM_CODEC_DOWNLOAD_DONE,
            UM_WAV_CHUNK_SAVED,
            UM_RECORDING_NEEDS_STOP,
            UM_CUE_POINTS_LOADED,
            UM_EDITOR_SILENCE_DETECTION_STARTED,
            UM_EDITOR_SILENCE_DETECTION_PERC,
            UM_EDITOR_SILENCE_DETECTION_DONE,
            UM_CASTING_PLAYER_START,
            UM_CASTING_PLAYER_PERC,
            UM_CASTING_PLAYER_DONE,
            UM_CASTING_STREAM_MIXER_START,
            UM_CASTING_STREAM_MIXER_STOP,
            UM_VOLUME_POINT_REACHED,
            UM_VOLUME_AUTOMATION_LOADED,
            UM_CURVE_DESIGNER_CHANGE,
            UM_LYRICS_AVAIL,
            UM_SOUND_STALLED,
            UM_WAVEANALYZER_LINE_MOVED,
            UM_EDITOR_APPEND_AUTOM_STARTED,
            UM_EDITOR_APPEND_AUTOM_FILE_PERC,
            UM_EDITOR_APPEND_AUTOM_TOTAL_PERC,
            UM_EDITOR_APPEND_AUTOM_DONE,
            UM_EDITOR_MIX_AUTOM_STARTED,
            UM_EDITOR_MIX_AUTOM_PERC,
            UM_EDITOR_MIX_AUTOM_DONE,
            UM_WAVEANALYZER_PAINT_DONE,
            UM_CD_RIPPING_AUTOMATION_START,
            UM_CD_RIPPING_AUTOMATION_TOTAL_PERC,
            UM_CD_RIPPING_AUTOMATION_STOP,
            UM_REC_OUTPUT_FILE_SWITCH,
            UM_CASTING_WMA_CLIENT_CONNECT,
            UM_AUDIO_EXTRACT_START,
            UM_AUDIO_EXTRACT_PERC,
            UM_AUDIO_EXTRACT_DONE,
            UM_CD_RIPPING_EXTRACTION_PERC,
            UM_CD_RIPPING_NORMALIZE_PERC,
            UM_CD_RIPPING_ENCODE_PERC,
            UM_DLLPERCENTAGE,
            UM_STREAM_CONNECTING,
            UM_STREAM_LOADED_FROM_INET_PLS,
            UM_SOUND_CONVERT_STARTED,
            UM_SOUND_CONVERT_PERC,
            UM_SOUND_CONVERT_DONE,
            UM_COREAUDIO_DEVICE_STATE_CHANGED,
            UM_COREAUDIO_DEVICE_ADDED,
            UM_COREAUDIO_DEVICE_REMOVED,
            UM_COREAUDIO_DEVICE_DEFAULT_CHANGE,
            UM_COREAUDIO_DEVICE_VOLUME_CHANGE,
            UM_COREAUDIO_DEVICE_VUMETER_CHANGE,
            /// <summary>
            /// Still in the same run, the split-size code is 1277.
            /// </summary>
            UM_RECORDING_SIZE_SPLIT,
            UM_WAVEANALYZER_LINE_MOVE_BEGIN,
            UM_WAVEANALYZER_LINE_MOVE_END,
            UM_WAVEANALYZER_LINE_REACHED,
            UM_JOIN_SOUNDS_STARTED,
            UM_JOIN_SOUNDS_PERC,
            UM_JOIN_SOUNDS_DONE,
            UM_MIDI_EVENT,
            UM_MIDI_CUE,
            UM_MIDI_LYRIC,
            UM_MIDI_TEXT,
            UM_MIDI_MARKER,
            UM_MIDI_TIMESIGN,
            UM_MIDI_KEY,
            UM_MIDI_TICK_POS,
            UM_MIDI_KEYBOARD_NOTIF,
            UM_VIDEO_TRANSFORM_FILTER,
            UM_VOLUME_SLIDE_COMPLETED,
            UM_MONITOR_CONFIG_CHANGE,
            UM_OUTPUT_DISCONNECTED,
            UM_CASTING_LOOPBACK_START,
            UM_CASTING_LOOPBACK_STOP,
            UM_WAVESCROLLER_MOUSE_ACTION,
            UM_WAVESCROLLER_MANUAL_SCROLL,
            UM_WAVEANALYZER_HORZLINE_REACHED,
            UM_WAVEANALYZER_HORZLINE_LEAVED,
            UM_WAVEANALYZER_WAVERANGE_REACHED,
            UM_WAVEANALYZER_WAVERANGE_LEAVED,
            UM_WAVEANALYZER_HORZLINE_MOVE_BEGIN,
            UM_WAVEANALYZER_HORZLINE_MOVED,
            UM_WAVEANALYZER_HORZLINE_MOVE_END,
            UM_WAVEANALYZER_GRAPHITEM_CLICK,
            UM_WAVEANALYZER_GRAPHITEM_DBLCLICK,
            UM_SILENCE_DETECTION,
            UM_RECORDER_SOUNDCLOSED,
            UM_MIDI_STREAM_EVENT,
            UM_MIDI_COPYRIGHT,
            UM_MIDI_TRACK,
            UM_MIDI_INSTRUMENT,
            UM_DOWNLOADER_SESSION_COMPLETED,
            UM_DOWNLOADER_SESSION_FAILED,
            UM_DOWNLOADER_SESSION_PROGRESS,
            UM_DOWNLOADER_INVALID_FILE,
            UM_DOWNLOADER_SESSION_STARTED,
            UM_CD_ERROR,
            UM_CD_SPEED_CHANGE,
            UM_SOUND_COMPOSER_STARTED,
            UM_SOUND_COMPOSER_PERC,
            UM_SOUND_COMPOSER_DONE,
            UM_WAVEANALYZER_SPECTRAL_START,
            UM_WAVEANALYZER_SPECTRAL_PERC,
            UM_WAVEANALYZER_SPECTRAL_STOP,
            UM_ZIP_OPERATION_START,
            UM_ZIP_OPERATION_PERC,
            UM_ZIP_OPERATION_STOP,
            UM_RECORDER_NOTIF,
            UM_EVENTCALLBACK,
            UM_WAVEFORM_CHANGE,
            UM_EDITOR_TRACKS_DETECTION_STARTED,
            UM_EDITOR_TRACKS_DETECTION_PERC,
            UM_EDITOR_TRACKS_DETECTION_DONE,
            UM_SOUNDCOMPOSER_SOUNDSTART,
            UM_SOUNDCOMPOSER_SOUNDDONE,
            UM_PEAK_AVAILABLE,
            UM_TRACKSBOARD_PLAYHEAD_POSITION,
            UM_TRACKSBOARD_RANGE,
            UM_TRACKSBOARD_WIDTH,
            UM_TRACKSBOARD_ITEM_MOVE_BEGIN,
            UM_TRACKSBOARD_ITEM_MOVED,
            UM_TRACKSBOARD_ITEM_MOVE_END,
            UM_TRACKSBOARD_ITEM_SELECTED,
            UM_TRACKSBOARD_ITEM_VOLUME_CHANGE,
            UM_TRACKSBOARD_MOUSE_ACTION,
            UM_TRACKSBOARD_PAINT_DONE,
            UM_TRACKSBOARD_ITEM_CLICK,
            UM_TRACKSBOARD_ITEM_DBLCLICK,
            UM_YOUTUBE_SEARCH_DONE,
            UM_SOUND_RECOGNIZE_STARTED,
            UM_SOUND_RECOGNIZE_DONE,
            UM_TRACKSBOARD_DROP_FILE,
            UM_TRACKSBOARD_CONTROL,
            UM_TRACKSBOARD_LINE_REACHED,
            UM_TRACKSBOARD_LINE_MOVED,
            UM_COREAUDIO_SESSION_VOLUME_CHANGE,
            /// <summary>
            /// Last member of the sequential run, at 1361.
            /// </summary>
            UM_COREAUDIO_DEVICE_PART_CHANGE,
            /// <summary>
            /// Set explicitly to the Win32 window-destroy message number, so it stays at 2 whatever
            /// happens to the members above and lies outside the 1125-based range.
            /// </summary>
            WM_DESTROY = 0x0002
        }
    }

    /// <summary>
    /// Plain public fields with no range checks; handlers read the peaks as given.
    /// </summary>
    public class VUMeterValueChangeEventArgs : EventArgs
    {
        public short nPeakLeft;
        public short nPeakRight;
    }

    /// <summary>
    /// Nothing here enforces nPeakMin not exceeding nPeakMax.
    /// </summary>
    public class WaveformValueChangeEventArgs : EventArgs
    {
        public short nPeakMin;
        public short nPeakMax;
    }

    /// <summary>
    /// Base for most CD argument classes in this file, directly or through CdRippingEventArgs, so
    /// their handlers always get the drive index; CddbServersListAvailableEventArgs derives from
    /// EventArgs instead and carries only a server count.
    /// </summary>
    public class CdPlayerEventArgs : EventArgs
    {
        public int nCdDriveIndex;
    }

    /// <summary>
    /// Adds an enumErrorCodes result to the drive index.
    /// </summary>
    public class CdPlayerExEventArgs : CdPlayerEventArgs
    {
        public enumErrorCodes nResult;
    }

    public class CddbServersListAvailableEventArgs : EventArgs
    {
        public short nServersCount;
    }

    /// <summary>
    /// Carries both a bool outcome and an enumStoppedReason explaining the stop.
    /// </summary>
    public class RecordingStoppedEventArgs : EventArgs
    {
        public bool bResult;
        public enumStoppedReason Reason;
    }

    /// <summary>
    /// An int size caps at 2,147,483,647; a size of 3,000,000,000 fits only in the long field of
    /// RecordingSize64EventArgs.
    /// </summary>
    public class RecordingSizeEventArgs : EventArgs
    {
        public int nDataSize;
    }
    public class RecordingSize64EventArgs : EventArgs
    {
        public long nDataSize;
    }

    /// <summary>
    /// Two independent long sizes; no total is stored, so a handler wanting one must add them.
    /// </summary>
    public class RecordingSizeSplitEventArgs : EventArgs
    {
        public long nDataSizeLeft;
        public long nDataSizeRight;
    }

    /// <summary>
    /// Same int and long split as the size args, applied to duration here and to position below.
    /// </summary>
    public class RecordingDurationEventArgs : EventArgs
    {
        public int nDuration;
    }

    public class RecordingDuration64EventArgs : EventArgs
    {
        public long nDuration;
    }

    public class RecordingPositionEventArgs : EventArgs
    {
        public int nPosition;
    }

    public class RecordingPosition64EventArgs : EventArgs
    {
        public long nPosition;
    }

    /// <summary>
    /// Adds a short track index to the inherited drive index; the stopped, size and percentage args
    /// derive from it, so their handlers see both drive and track.
    /// </summary>
    public class CdRippingEventArgs : CdPlayerEventArgs
    {
        public short nCdTrackIndex;
    }

    public class CdRippingStoppedEventArgs : CdRippingEventArgs
    {
        public bool bCompleted;
    }

    /// <summary>
    /// Ripping size mirrors the recording pair: int here, long in CdRippingSize64EventArgs.
    /// </summary>
    public class CdRippingSizeEventArgs : CdRippingEventArgs
    {
        public int nDataSize;
    }
    public class CdRippingSize64EventArgs : CdRippingEventArgs
    {
        public long nDataSize;
    }

    /// <summary>
    /// A plain short with no range check here.
    /// </summary>
    public class CdRippingPercEventArgs : CdRippingEventArgs
    {
        public short nCdRippingPercentage;
    }

    /// <summary>
    /// The cover size comes as enumCdCoverSizes; the Ex subclass adds an enumErrorCodes result.
    /// </summary>
    public class CdCoverPictureFileAvailableEventArgs : CdPlayerEventArgs
    {
        public enumCdCoverSizes nSize;
    }

    public class CdCoverPictureFileAvailableExEventArgs : CdCoverPictureFileAvailableEventArgs
    {
        public enumErrorCodes nResult;
    }

    /// <summary>
    /// Adds a bool success flag to the drive index.
    /// </summary>
    public class CddbInfoEventArgs : CdPlayerEventArgs
    {
        public bool bSuccess;
    }

    public class CdPlayerStatusChangedEventArgs : CdPlayerEventArgs
    {
        public enumCdStatus nStatus;
    }

    public class WaveAnalysisPercEventArgs : EventArgs
    {
        public short nPercentage;
    }

    /// <summary>
    /// Base of WaveAnalysisDoneEventArgs: an int peak count and a float peak duration in
    /// milliseconds.
    /// </summary>
    public class WaveAnalysisStopEventArgs : EventArgs
    {
        public int nTotalPeaksDetected;
        public float fPeakDurationInMs;
    }

    /// <summary>
    /// Maximum peaks here are ints, unlike the short peaks of the VU meter args.
    /// </summary>
    public class WaveAnalysisDoneEventArgs : WaveAnalysisStopEventArgs
    {
        public int nMaxPeakLeft;
        public int nMaxPeakRight;
    }

    public class SoundEditStartedEventArgs : EventArgs
    {
        public enumSoundEditCommands nCommand;
    }

    /// <summary>
    /// Same command field as the started args plus a bool result, but not derived from them.
    /// </summary>
    public class SoundEditDoneEventArgs : EventArgs
    {
        public enumSoundEditCommands nCommand;
        public bool bResult;
    }

    public class RecordingFinalizationDoneEventArgs : EventArgs
    {
        public enumErrorCodes nResult;
    }

    /// <summary>
    /// Nothing here ties the flag to the positions or requires nBeginPosInMs to be at most
    /// nEndPosInMs.
    /// </summary>
    public class WaveAnalyzerSelectionChangeEventArgs : EventArgs
    {
        public bool bSelectionAvailable;
        public int nBeginPosInMs;
        public int nEndPosInMs;
    }

    public class WaveAnalyzerDisplayRangeChangeEventArgs : EventArgs
    {
        public int nBeginPosInMs;
        public int nEndPosInMs;
    }

    /// <summary>
    /// Holds one width in milliseconds and one in pixels for the same display.
    /// </summary>
    public class WaveAnalyzerDisplayWidthChangeEventArgs : EventArgs
    {
        public int nWidthInMs;
        public int nWidthInPixels;
    }

    public class SoundExportDoneEventArgs : EventArgs
    {
        public enumErrorCodes nResult;
    }

    public class ConnectionToUrlDoneEventArgs : EventArgs
    {
        public enumErrorCodes nResult;
    }

    public class SoundUploadPercEventArgs : EventArgs
    {
        public short nPercentage;
    }

    public class SoundUploadDoneEventArgs : EventArgs
    {
        public enumErrorCodes nResult;
    }

    public class RecordingPercEventArgs : EventArgs
    {
        public short nPercentage;
    }

    public class SoundExportPercEventArgs : EventArgs
    {
        public short nPercentage;
    }

    /// <summary>
    /// nFlags is an unsigned int passed on without interpretation in this class.
    /// </summary>
    public class WaveAnalyzerMouseActionEventArgs : EventArgs
    {
        public enumMouseActions nAction;
        public uint nFlags;
        public int nPressPosInPix;
        public int nPressPosInMs;
    }

    public class WaveAnalyzerMouseNotificationEventArgs : EventArgs
    {
        public enumMouseActions nAction;
        public uint nFlags;
        public int xPos;
        public int yPos;
        public int nPressPosInPix;
        public int nPressPosInMs;
    }

    /// <summary>
    /// Holds only the int chunk number.
    /// </summary>
    public class WavChunkSavedEventArgs : EventArgs
    {
        public int nChunkNumber;
    }

    /// <summary>
    /// Declared before its base class, which C# allows; inherits nUniqueID and nPosInMs.
    /// </summary>
    public class WaveAnalyzerLineMovedEventArgs : WaveAnalyzerLineEventArgs
    {
        public bool bMovedByCode;
    }

    public class WaveAnalyzerLineMovingEventArgs : WaveAnalyzerLineEventArgs
    {
        public bool bMovedByCode;
    }

    /// <summary>
    /// Base of the moved and moving args: a short nUniqueID and an int position in milliseconds.
    /// </summary>
    public class WaveAnalyzerLineEventArgs : EventArgs
    {
        public short nUniqueID;
        public int nPosInMs;
    }

    /// <summary>
    /// Base of WaveAnalyzerHorzLineMovingEventArgs; a start and end position in milliseconds
    /// alongside the short nUniqueID.
    /// </summary>
    public class WaveAnalyzerHorzLineEventArgs: EventArgs
    {
        public short nUniqueID;
        public int nStartPosInMs;
        public int nEndPosInMs;
    }

    public class WaveAnalyzerWaveRangeEventArgs : EventArgs
    {
        public short nUniqueID;
        public int nStartPosInMs;
        public int nEndPosInMs;
    }

    public class WaveAnalyzerHorzLineMovingEventArgs : WaveAnalyzerHorzLineEventArgs
    {
        public bool bMovedByCode;
    }

    /// <summary>
    /// Holds a window handle as an IntPtr.
    /// </summary>
    public class WaveAnalyzerPaintDoneEventArgs : EventArgs
    {
        public IntPtr hWnd;
    }

    /// <summary>
    /// Derives from CdPlayerEventArgs rather than CdRippingEventArgs, so it has the drive index but
    /// no track index; the same holds for the stopped automation args below.
    /// </summary>
    public class CdRippingAutomationTotalPercEventArgs : CdPlayerEventArgs
    {
        public short nPercentage;
    }

    public class CdRippingAutomationStoppedEventArgs : CdPlayerEventArgs
    {
        public bool bCompleted;
    }

    public class RecordingOutputFileSwitchEventArgs : EventArgs
    {
        public int nFileId;
    }

    /// <summary>
    /// Base for the Core Audio args: a short device index and an enumCoreAudioDataFlows value; the
    /// state-change and default-change classes each add one enum.
    /// </summary>
    public class CoreAudioDeviceEventArgs : EventArgs
    {
        public short nDeviceIndex;
        public enumCoreAudioDataFlows nDataFlow;
    }

    public class CoreAudioDeviceStateChangeEventArgs : CoreAudioDeviceEventArgs
    {
        public enumCoreAudioDeviceStates nNewState;
    }

    public class CoreAudioDeviceDefaultChangeEventArgs : CoreAudioDeviceEventArgs
    {
        public enumCoreAudioRoles nRole;
    }

    /// <summary>
    /// A short percentage; the done args below report an enumErrorCodes result.
    /// </summary>
    public class AudioExtractFromVideoPercEventArgs : EventArgs
    {
        public short nPercentage;
    }

    public class AudioExtractFromVideoDoneEventArgs : EventArgs
    {
        public enumErrorCodes nResult;
    }

    /// <summary>
    /// Base for the manual scroll args, holding the scroller window handle as an IntPtr.
    /// </summary>
    public class WaveScrollerEventArgs : EventArgs
    {
        public IntPtr hWndWaveformScroller;
    }

    /// <summary>
    /// Adds the new position in milliseconds as a long, unlike the int positions of the wave
    /// analyzer args.
    /// </summary>
    public class WaveScrollerMabualScrollEventArgs : WaveScrollerEventArgs
    {
        public long nNewPosInMs;
    }
}
