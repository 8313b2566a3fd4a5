/*
 * Hosts a native audio engine inside a Windows Forms UserControl and declares the events and
 * event-argument types the control exposes. The constructor picks a 64-bit or 32-bit engine
 * wrapper from the process pointer size. It also resets the recorder indices, the last error and
 * the silence-discard settings, and creates one instance of each helper object. Dispose tears the
 * native side down only while m_bInitialized is true, clearing that flag first, and then releases
 * designer components when called with disposing set. The constructor and Dispose share DJ, the
 * player and recorder indices and m_errorLast. Below the class are delegate types and EventArgs
 * classes that hold only public fields, carried by those events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AdjMmsEngWrapper;

namespace AudioSoundRecorder
{
	public partial class AudioSoundRecorder : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Designer container for child components. InitializeComponent never assigns it, so
		/// Dispose must check it for null before disposing it.
		/// </summary>
		private System.ComponentModel.Container		components = null;
		/// <summary>
		/// Gate for native teardown in Dispose: while it is false, Dispose makes no DJ call. The
		/// constructor sets it false, and Dispose clears it before teardown, so the native release
		/// sequence runs at most once per true state.
		/// </summary>
		private bool								m_bInitialized;
		/// <summary>
		/// Starts as IntPtr.Zero. Dispose passes this handle to GraphicBarsDestroyFromCtrl to
		/// remove the graphic bars tied to this control.
		/// Control handle passed to the native side by CddbRequestServersList and
		/// CddbRequestAlbumInfo.
		/// </summary>
		internal IntPtr								m_hCtrlHandle = IntPtr.Zero;

		// public subclasses ////////////////////////////////
		public		VUMeter							DisplayVUMeter				= null;
		/// <summary>
		/// Like DisplayVUMeter, each of these public helper fields is declared null but is replaced
		/// by a new instance in the constructor, so none of them is null once construction
		/// finishes.
		/// </summary>
		public		Spectrum						DisplaySpectrum				= null;
		public		Oscilloscope					DisplayOscilloscope			= null;
		public		Waveform						DisplayWaveform				= null;
		/// <summary>
		/// EditorBrowsable Never hides AudioCompressionManager from IntelliSense only; the field
		/// stays public and can still be used from code.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public		AudioComprMan					AudioCompressionManager		= null;
		public		WaveformAnalyzer				DisplayWaveformAnalyzer		= null;
		public		GraphicBarsMan					GraphicBarsManager			= null;
		public		CustomDSPs						CustomDSP					= null;
		public		ASIOMan							ASIO						= null;	
		public		CoreAudioDevicesMan				CoreAudioDevices			= null;	
		public		WASAPIMan						WASAPI						= null;	
		public		WaveformScroller				DisplayWaveformScroller		= null;	
		public		SpectrumEnh						DisplaySpectrumEnh			= null;
		public		ZipMan							ZIP							= null;
		public		DownloaderRec					Downloader					= null;
		// private subclasses ////////////////////////////////
		// internals
		internal	bool							m_bDiscardSilence;				// TRUE / FALSE
		/// <summary>
		/// Signed 16-bit, so the value can go down to -32768. The constructor starts it at 0, the
		/// top of the allowed range.
		/// </summary>
		internal	Int16							m_nSilenceThreshold;			// db <= 0
		/// <summary>
		/// The constructor starts this at 10 ms.
		/// </summary>
		internal	int								m_nSilenceMinLength;			// msecs (min before discard)
		internal	string							m_strDiscardSilenceLogFile;		// filename + full path (ANSI)
		internal	bool							m_bCddbAddTagOnCdRipping;

		// Win32 imports ////////////////////////////////
		[DllImport("User32.Dll", EntryPoint = "PostMessage")]
		internal static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);
		/// <summary>
		/// Win32 IsWindow returns nonzero when the handle identifies an existing window and zero
		/// otherwise. It is marshaled as int, not bool, so callers compare the result against zero.
		/// </summary>
		[DllImport("user32.Dll", EntryPoint = "IsWindow")]
		internal static extern int IsWindow(IntPtr hwnd);
		/// <summary>
		/// SleepEx suspends the calling thread for the given milliseconds. With bAlertable true,
		/// the wait can end early to run queued APCs or I/O completion routines, and it then
		/// returns WAIT_IO_COMPLETION instead of zero.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "SleepEx")]
		private static extern uint SleepEx(uint dwMilliseconds, bool bAlertable);
		/// <summary>
		/// CharSet.Auto selects the wide-character GetShortPathNameW on NT-based Windows. The
		/// return value is the number of characters copied, not counting the terminator. If
		/// shortPathLength is too small, it instead returns the required buffer size including the
		/// terminator, and zero means failure. Callers should therefore pass the StringBuilder's
		/// real capacity and check the result against it.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Auto)]
		internal static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path, [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder shortPath, int shortPathLength);

		/// <summary>
		/// Builds the engine wrapper and every helper object. The native teardown in Dispose
		/// depends on m_bInitialized, which is set false here.
		/// </summary>
		public AudioSoundRecorder()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so this picks the
			// wrapper that matches the process bitness. A native DLL of the other bitness cannot
			// load into the process. Any size other than 8 falls through to DJx86.
			if (IntPtr.Size == 8)
				DJ								= new DJx64();
			else
				DJ								= new DJx86();
			m_bInitialized						= false;
			// The player and recorder indices start at -1. These are the values Dispose later
			// hands to RemoveAllocatedPlayers and RemoveRecorder.
			m_nRecorderIndex					= -1;
			m_nPlayerIndex						= -1;
			// A new control starts with no error; Dispose resets the field the same way after
			// teardown.
			m_errorLast							= enumErrorCodes.ERR_NOERROR;
			// Silence discarding starts off, with a 0 dB threshold, a 10 ms minimum length and no
			// log file path.
			m_bDiscardSilence					= false;
			m_nSilenceThreshold					= 0;
			m_nSilenceMinLength					= 10;
			m_strDiscardSilenceLogFile			= "";
			m_bCddbAddTagOnCdRipping			= false;
			// subclasses init
			DisplayVUMeter						= new VUMeter();
			DisplaySpectrum						= new Spectrum();
			DisplayOscilloscope					= new Oscilloscope();
			DisplayWaveform						= new Waveform();
			AudioCompressionManager				= new AudioComprMan();
			RecordedSound						= new RecordedSoundMan();
			DisplayWaveformAnalyzer				= new WaveformAnalyzer();
			GraphicBarsManager					= new GraphicBarsMan();
			CustomDSP							= new CustomDSPs();
			EncodeFormats						= new EncodeFormatsMan();
			// The ASIO, Core Audio and WASAPI managers are all created here, with no check of
			// which audio back ends the system has.
			ASIO								= new ASIOMan();
			CoreAudioDevices					= new CoreAudioDevicesMan();
			WASAPI								= new WASAPIMan();
			DisplayWaveformScroller				= new WaveformScroller();
			DisplaySpectrumEnh					= new SpectrumEnh();
			ZIP									= new ZipMan();
			Downloader							= new DownloaderRec();
		}

		/// <summary>Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Native teardown depends only on m_bInitialized, not on disposing. It therefore also
			// runs on the finalizer path, where disposing is false.
			if(m_bInitialized)
			{
				// Cleared before any DJ call, so a second Dispose, which the framework allows,
				// skips this block even if a later call in it throws.
				m_bInitialized					= false;
				//Stop the real time clock
				DJ.StopRealTimeClock();	
				//Destroy all the graphic bars created within the user control 
				DJ.GraphicBarsDestroyFromCtrl(m_hCtrlHandle);
				// release player(s) allocated mem
				DJ.RemoveAllocatedPlayers(m_nPlayerIndex, 1);
				// release recorder allocated mem
				DJ.RemoveRecorder(m_nRecorderIndex);
				// close all dscap handles
				DJ.DotNetExit();
				// reset last error code
				m_errorLast						= enumErrorCodes.ERR_NOERROR;
			}
			// Following the standard Dispose pattern, managed components are disposed only when
			// disposing is true. On the finalizer path, other managed objects may already have
			// been finalized.
			if(disposing)
			{
				if(components != null)
					components.Dispose();
			}
			// Base UserControl cleanup comes last, after the native resources tied to
			// m_hCtrlHandle have been released.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Designer-generated: it only names the control and sets a default size of 56 by 56
		/// pixels, with no child controls or components.
		/// </summary>
		private void InitializeComponent()
		{
				// 
				// AudioSoundRecorder
				// 
				this.Name = "AudioSoundRecorder";
				this.Size = new System.Drawing.Size(56, 56);

		}
		#endregion

		// events ////////////////////////////////
		public event EventHandler									DeviceChange;
		public event EventHandler									RecordingStarted;
		public event EventHandler									RecordingAudibleData;
		public event EventHandler									RecordingSilentData;
		public event EventHandler									RecordingPaused;
		public event EventHandler									RecordingResumed;
		/// <summary>
		/// Browsable(false) hides CdCoverURLsAvailable from the designer's property and event grid,
		/// and EditorBrowsable Never hides it from IntelliSense; code can still subscribe to it.
		/// CdCoverURLsAvailableEx below stays visible and passes CSEventArgsEx, which adds a player
		/// index and an extra value to the pointer.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event CdPlayerEventHandler							CdCoverURLsAvailable;
		public event CdPlayerExEventHandler							CdCoverURLsAvailableEx;
		public event CddbInfoEventHandler							CddbAlbumInfoAvailable;
		/// <summary>
		/// Hidden the same way; CdCoverPictureFileAvailableEx below is the visible counterpart.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event CdCoverPictureFileAvailableEventHandler		CdCoverPictureFileAvailable;
		public event CdCoverPictureFileAvailableExEventHandler		CdCoverPictureFileAvailableEx;
		public event CdRippingEventHandler							CdRippingStarted;
		public event CdRippingStoppedEventHandler					CdRippingStopped;
		/// <summary>
		/// CdRippingSize is hidden while CdRippingSize64 below stays visible.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event CdRippingSizeEventHandler						CdRippingSize;
		public event CdRippingSize64EventHandler					CdRippingSize64;
		/// <summary>
		/// CdRippingPerc is hidden, while CdRippingPercentage, declared with the same
		/// CdRippingPercEventHandler type, stays visible. The track-extract, normalize and encode
		/// percentage events share that delegate too.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event CdRippingPercEventHandler						CdRippingPerc;
		public event CdRippingPercEventHandler						CdRippingPercentage;
		public event CdRippingPercEventHandler						CdRippingTrackExtractPercentage;
		public event CdRippingPercEventHandler						CdRippingNormalizePercentage;
		public event CdRippingPercEventHandler						CdRippingEncodePercentage;
		public event CddbServersListAvailableEventHandler			CddbServersListAvailable;
		public event RecordingStoppedEventHandler					RecordingStopped;
		/// <summary>
		/// RecordingSize, RecordingDuration and RecordingPosition are each hidden, each with a
		/// visible event of the same name plus a 64 suffix beside it.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event RecordingSizeEventHandler						RecordingSize;
		public event RecordingSize64EventHandler					RecordingSize64;
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event RecordingDurationEventHandler					RecordingDuration;
		public event RecordingDuration64EventHandler				RecordingDuration64;
		public event RecordingDurationAfterSwitch64EventHandler		RecordingDurationAfterSwitch64;
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event RecordingPositionEventHandler					RecordingPosition;
		public event RecordingPosition64EventHandler				RecordingPosition64;
		public event VUMeterValueChangeEventHandler					VUMeterValueChange;
		public event WaveformValueChangeEventHandler				WaveformValueChange;
		public event CdPlayerStatusChangedEventHandler				CdPlayerStatusChanged;
		public event EventHandler									SpectrumValueChange;
		public event EventHandler									WaveAnalysisStart;
		public event WaveAnalysisPercEventHandler					WaveAnalysisPerc;
		/// <summary>
		/// WaveAnalysisStop is hidden; WaveAnalysisDone below stays visible.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event WaveAnalysisStopEventHandler					WaveAnalysisStop;
		public event WaveAnalysisDoneEventHandler					WaveAnalysisDone;
		public event SoundEditStartedEventHandler					SoundEditStarted;
		public event SoundEditDoneEventHandler						SoundEditDone;
		public event EventHandler									RecordingFinalizationStarted;
		public event RecordingFinalizationDoneEventHandler			RecordingFinalizationDone;
		public event WaveAnalyzerSelectionChangeEventHandler		WaveAnalyzerSelectionChange;
		public event WaveAnalyzerDisplayRangeChangeEventHandler		WaveAnalyzerDisplayRangeChange;
		public event WaveAnalyzerDisplayWidthChangeEventHandler		WaveAnalyzerDisplayWidthChange;
		public event EventHandler									SoundExportStarted;
		public event SoundExportDoneEventHandler					SoundExportDone;
		public event EventHandler									SoundPlaybackDone;
		public event EventHandler									SoundPlaybackStopped;
		public event EventHandler									SoundPlaybackPaused;
		public event EventHandler									SoundPlaybackPlaying;
		public event EventHandler									ConnectionToUrlStarted;
		public event ConnectionToUrlDoneEventHandler				ConnectionToUrlDone;
		public event EventHandler									SoundUploadStarted;
		public event SoundUploadPercEventHandler					SoundUploadPerc;
		public event SoundUploadDoneEventHandler					SoundUploadDone;
		public event RecordingPercEventHandler						RecordingPerc;
		public event SoundExportPercEventHandler					SoundExportPerc;
		public event EventHandler									InputFormatsAvailable;
		public event EventHandler									WarnNoOutputDevice;
		public event EventHandler									WarnNoInputDevice;
		/// <summary>
		/// WaveAnalyzerMouseAction is hidden; WaveAnalyzerMouseNotification below is the visible
		/// mouse event.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event WaveAnalyzerMouseActionEventHandler			WaveAnalyzerMouseAction;
		public event WaveAnalyzerMouseNotificationEventHandler		WaveAnalyzerMouseNotification;
		public event WavChunkSavedEventHandler						WavChunkSaved;
		/// <summary>
		/// WaveAnalyzerLineMoved is hidden and passes plain EventArgs. The visible begin, moving
		/// and end events pass WaveAnalyzerLineMoveEventArgs, which gives the line, the wave
		/// position and the mouse point.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public event WaveAnalyzerLineMovedEventHandler				WaveAnalyzerLineMoved;
		public event WaveAnalyzerLineMoveBeginEventHandler			WaveAnalyzerLineMoveBegin;
		public event WaveAnalyzerLineMovingEventHandler				WaveAnalyzerLineMoving;
		public event WaveAnalyzerLineMoveEndEventHandler			WaveAnalyzerLineMoveEnd;
		public event WaveAnalyzerLineReachedEventHandler			WaveAnalyzerLineReached;
		public event WaveAnalyzerHorzLineMoveBeginEventHandler		WaveAnalyzerHorzLineMoveBegin;
		public event WaveAnalyzerHorzLineMovingEventHandler			WaveAnalyzerHorzLineMoving;
		public event WaveAnalyzerHorzLineMoveEndEventHandler		WaveAnalyzerHorzLineMoveEnd;
		public event WaveAnalyzerHorzLineReachedEventHandler		WaveAnalyzerHorzLineReached;
		public event WaveAnalyzerHorzLineLeavedEventHandler			WaveAnalyzerHorzLineLeaved;
		public event WaveAnalyzerWaveRangeReachedEventHandler		WaveAnalyzerWaveRangeReached;
		public event WaveAnalyzerWaveRangeLeavedEventHandler		WaveAnalyzerWaveRangeLeaved;
		public event WaveAnalyzerPaintDoneEventHandler				WaveAnalyzerPaintDone;
		/// <summary>
		/// CdRippingAutomationStarted reuses CdPlayerEventHandler, so it passes a CSIntPtrEventArgs
		/// pointer just like CdCoverURLsAvailable.
		/// </summary>
		public event CdPlayerEventHandler							CdRippingAutomationStarted;
		public event CdRippingAutomationTotalPercEventHandler		CdRippingAutomationTotalPerc;
		public event CdRippingAutomationStoppedEventHandler			CdRippingAutomationStopped;
		public event RecordingOutputFileSwitchEventHandler			RecordingOutputFileSwitch;
		public event CoreAudioDeviceVolumeChangeEventHandler		CoreAudioDeviceVolumeChange;
		public event CoreAudioDeviceVuMeterChangeEventHandler		CoreAudioDeviceVuMeterChange;
		public event CoreAudioDeviceStateChangeEventHandler			CoreAudioDeviceStateChange;
		public event CoreAudioDeviceDefaultChangeEventHandler		CoreAudioDeviceDefaultChange;
		public event EventHandler									CoreAudioDeviceAdded;
		public event EventHandler									CoreAudioDeviceRemoved;
		public event RecordingSizeSplitEventHandler					RecordingSizeSplit;
		public event EventHandler									AudioExtractFromVideoStart;
		public event AudioExtractFromVideoPercEventHandler			AudioExtractFromVideoPerc;
		public event AudioExtractFromVideoDoneEventHandler			AudioExtractFromVideoDone;
		public event WaveScrollerManualScrollEventHandler			WaveScrollerManualScroll;
		public event WaveScrollerMouseNotificationEventHandler		WaveScrollerMouseNotification;
		/// <summary>
		/// Single clicks and double clicks on analyzer graphic items share one delegate and one
		/// args type.
		/// </summary>
		public event WaveAnalyzerGraphicItemClickEventHandler		WaveAnalyzerGraphicItemClick;
		public event WaveAnalyzerGraphicItemClickEventHandler		WaveAnalyzerGraphicItemDblClick;
		public event EventHandler									SoundClosed;
		public event CdDriveReadErrorEventHandler					CdDriveReadError;
		public event CdDriveSpeedChangeEventHandler					CdDriveSpeedChange;
		public event WaveAnalyzerSpectralViewStartEventHandler		WaveAnalyzerSpectralViewStart;
		public event WaveAnalyzerSpectralViewPercEventHandler		WaveAnalyzerSpectralViewPerc;
		public event WaveAnalyzerSpectralViewDoneEventHandler		WaveAnalyzerSpectralViewDone;
		public event ZipOperationStartEventHandler					ZipOperationStart;
		public event ZipOperationPercEventHandler					ZipOperationPerc;
		public event ZipOperationDoneEventHandler					ZipOperationDone;
		/// <summary>
		/// These three session lifecycle events share DownloaderEventHandler with plain EventArgs.
		/// Unlike the progress and failure events, they carry no nUniqueId to tell sessions apart.
		/// </summary>
		public event DownloaderEventHandler							DownloaderSessionStarted;
		public event DownloaderEventHandler							DownloaderSessionStopped;
		public event DownloaderEventHandler							DownloaderSessionCompleted;
		public event DownloaderSessionProgressEventHandler			DownloaderSessionProgress;
		public event DownloaderSessionFailedEventHandler			DownloaderSessionFailed;
		public event CoreAudioSessionVolumeChangeEventHandler		CoreAudioSessionVolumeChange;
		public event CoreAudioDevicePartVolumeChangeEventHandler	CoreAudioDevicePartVolumeChange;
		public event EventHandler									MetaTagChanged;
	}
#region generic callback events declaration sections /////////////////////////////////////////
	#region recording session events
	/// <summary>
	/// This delegate is declared inside the AudioSoundRecorder namespace, so it takes precedence
	/// over System.EventHandler for code in that namespace. Every event above typed EventHandler
	/// therefore uses this type. Its signature matches System.EventHandler, but the two are
	/// distinct delegate types. A System.EventHandler instance cannot be assigned to these events
	/// without wrapping, though method groups and lambdas bind to either.
	/// </summary>
	public delegate void				EventHandler(object sender, System.EventArgs e);
	public delegate void				CdPlayerEventHandler(object sender, CSIntPtrEventArgs e);
	/// <summary>This private class is intended only to add a parameter to a CD-ROM Player event.</summary>
	public class						CSIntPtrEventArgs: EventArgs 
	{
		/// <summary>
		/// Raw native pointer with no length or type alongside it; how to read it depends on which
		/// event raised it.
		/// </summary>
		public						IntPtr	ptDataPointer;
	}
	public delegate void				CdPlayerExEventHandler(object sender, CSEventArgsEx e);
	/// <summary>This private class is intended only to add some parameters to a CD-ROM Player event.</summary>
	public class						CSEventArgsEx: EventArgs 
	{
		public int						nPlayerIndex;			// which cd rom drive
		public int						nExtraValue;			// general purpose ...
		public IntPtr					ptDataPointer;			// our own custom pointer
	}
	public delegate void				CddbInfoEventHandler(object sender, cddbInfoEventArgs e);
	/// <summary>This private class is intended only to add a parameter to a CD-DA Album Info event.</summary>
	public class						cddbInfoEventArgs: EventArgs 
	{
		public int						nPlayer;
		public string					strAlbumName;
		public string					strAlbumArtist;
		public string					strAlbumISRC;
		public string					strAlbumUPC;
		public string					strAlbumComposer;
		/// <summary>
		/// Year, genre, disc number and total discs are all signed 16-bit values.
		/// </summary>
		public Int16					nYear;
		public Int16					nGenre;
		public Int16					nDiscNumber;
		public Int16					nTotalDiscs;
	}
	public delegate void				RecordingStoppedEventHandler(object sender, RecordingStoppedEventArgs e);
	/// <summary>
	/// The explicit values 0 through 8 keep each reason's number fixed even if members are
	/// reordered, so an integer stop code always maps to the same member. Only value 0 carries the
	/// ERR_ prefix; the rest use WRN_.
	/// </summary>
	public enum enumStoppedReason
	{
		ERR_RECORDING_STOPPED_REACH_NEW_OUT_FILE	= 0,
		WRN_RECORDING_STOPPED_BY_BUTTON				= 1,
		WRN_RECORDING_STOPPED_BY_METHOD				= 2,
		WRN_RECORDING_STOPPED_NOMORE_CHANNELS		= 3,
		WRN_RECORDING_STOPPED_NOMORE_DISKSPACE		= 4,
		WRN_RECORDING_STOPPED_SOUNDCARD_INACTIVE	= 5,
		WRN_RECORDING_STOPPED_SOUNDCARD_UNPLUGGED	= 6,
		WRN_RECORDING_STOPPED_NOLONGERSUPPORTED		= 7,
		WRN_RECORDING_STOPPED_WASAPI_UNSUPDATETYPE	= 8
	}

	public delegate void				VUMeterValueChangeEventHandler(object sender, VUMeterValueChangeEventArgs e);
	public delegate void				WaveformValueChangeEventHandler(object sender, WaveformValueChangeEventArgs e);
	public delegate void				CdPlayerStatusChangedEventHandler(object sender, CdPlayerStatusChangedEventArgs e);
	#endregion
	#region waveform analyzer events
	public delegate void				WaveAnalysisPercEventHandler(object sender, WaveAnalysisPercEventArgs e);
	public delegate void				WaveAnalysisStopEventHandler(object sender, WaveAnalysisStopEventArgs e);
	public delegate void				WaveAnalysisDoneEventHandler(object sender, WaveAnalysisDoneEventArgs e);
	public delegate void				SoundEditStartedEventHandler(object sender, EventArgs e);
	public delegate void				SoundEditDoneEventHandler(object sender, SoundEditDoneEventArgs e);
	public delegate void				RecordingFinalizationStartedEventHandler(object sender, EventArgs e);
	public delegate void				RecordingFinalizationDoneEventHandler(object sender, RecordingFinalizationDoneEventArgs e);
	public delegate void				WaveAnalyzerSelectionChangeEventHandler(object sender, WaveAnalyzerSelectionChangeEventArgs e);
	public delegate void				WaveAnalyzerDisplayRangeChangeEventHandler(object sender, WaveAnalyzerDisplayRangeChangeEventArgs e);
	public delegate void				WaveAnalyzerDisplayWidthChangeEventHandler(object sender, WaveAnalyzerDisplayWidthChangeEventArgs e);
	public delegate void				SoundExportStartedEventHandler(object sender, EventArgs e);
	public delegate void				SoundExportDoneEventHandler(object sender, SoundExportDoneEventArgs e);
	public delegate void				SoundPlaybackDoneEventHandler(object sender, EventArgs e);
	public delegate void				SoundPlaybackStoppedEventHandler(object sender, EventArgs e);
	public delegate void				SoundPlaybackPausedEventHandler(object sender, EventArgs e);
	public delegate void				SoundPlaybackPlayingEventHandler(object sender, EventArgs e);
	public delegate void				ConnectionToUrlStartedEventHandler(object sender, EventArgs e);
	public delegate void				ConnectionToUrlDoneEventHandler(object sender, ConnectionToUrlDoneEventArgs e);
	public delegate void				SoundUploadStartedEventHandler(object sender, EventArgs e);
	public delegate void				SoundUploadPercEventHandler(object sender, SoundUploadPercEventArgs e);
	public delegate void				SoundUploadDoneEventHandler(object sender, SoundUploadDoneEventArgs e);
	public delegate void				RecordingPercEventHandler(object sender, RecordingPercEventArgs e);
	public delegate void				SoundExportPercEventHandler(object sender, SoundExportPercEventArgs e);
	public delegate void				InputFormatsAvailableEventHandler(object sender, EventArgs e);
	public delegate void				WarnNoOutputDeviceEventHandler(object sender, EventArgs e);
	public delegate void				WarnNoInputDeviceEventHandler(object sender, EventArgs e);
	public delegate void				WaveAnalyzerMouseActionEventHandler(object sender, WaveAnalyzerMouseActionEventArgs e);
	public delegate void				WaveAnalyzerMouseNotificationEventHandler(object sender, WaveAnalyzerMouseNotificationEventArgs e);
	public delegate void				WavChunkSavedEventHandler(object sender, WavChunkSavedEventArgs e);
	public delegate void				WaveAnalyzerLineMovedEventHandler(object sender, EventArgs e);
	/// <summary>
	/// The begin, moving, end and reached events for vertical analyzer lines all pass this one args
	/// class.
	/// </summary>
	public delegate void				WaveAnalyzerLineMoveBeginEventHandler(object sender, WaveAnalyzerLineMoveEventArgs e);
	/// <summary>This private class is intended only to add parameters to the WaveAnalyzerLineMoveBegin event.</summary>
	public class						WaveAnalyzerLineMoveEventArgs: EventArgs 
	{
		public enumWaveAnalyzerVertLines	LineNumber;
		/// <summary>
		/// The wave position is 64-bit, while the mouse coordinates are int and Point values.
		/// </summary>
		public long							lWavePos;
		public int							nMouseX;
		public Point						pntMouse;
	}
	public delegate void				WaveAnalyzerLineMovingEventHandler(object sender, WaveAnalyzerLineMoveEventArgs e);
	public delegate void				WaveAnalyzerLineMoveEndEventHandler(object sender, WaveAnalyzerLineMoveEventArgs e);
	public delegate void				WaveAnalyzerLineReachedEventHandler(object sender, WaveAnalyzerLineMoveEventArgs e);
	/// <summary>
	/// All five horizontal-line events, including leaved, share WaveAnalyzerHorzLineMoveEventArgs.
	/// </summary>
	public delegate void				WaveAnalyzerHorzLineMoveBeginEventHandler(object sender, WaveAnalyzerHorzLineMoveEventArgs e);
	/// <summary>This private class is intended only to add parameters to the WaveAnalyzerHorzLineMoveBegin event.</summary>
	public class						WaveAnalyzerHorzLineMoveEventArgs: EventArgs 
	{
		public enumWaveAnalyzerHorzLines	LineNumber;
		/// <summary>
		/// Color and position are plain ints rather than Color or Point values.
		/// </summary>
		public int							LineColor;
		public int							LinePos;
		public int							nMouseX;
		public Point						pntMouse;
	}
	public delegate void				WaveAnalyzerHorzLineMovingEventHandler(object sender, WaveAnalyzerHorzLineMoveEventArgs e);
	public delegate void				WaveAnalyzerHorzLineMoveEndEventHandler(object sender, WaveAnalyzerHorzLineMoveEventArgs e);
	public delegate void				WaveAnalyzerHorzLineReachedEventHandler(object sender, WaveAnalyzerHorzLineMoveEventArgs e);
	public delegate void				WaveAnalyzerHorzLineLeavedEventHandler(object sender, WaveAnalyzerHorzLineMoveEventArgs e);
	/// <summary>
	/// Reaching and leaving a wave range share one args type.
	/// </summary>
	public delegate void				WaveAnalyzerWaveRangeReachedEventHandler(object sender, WaveAnalyzerWaveRangeEventArgs e);
	public delegate void				WaveAnalyzerWaveRangeLeavedEventHandler(object sender, WaveAnalyzerWaveRangeEventArgs e);
	public delegate void				WaveAnalyzerPaintDoneEventHandler(object sender, EventArgs e);

	public delegate void				CdRippingAutomationTotalPercEventHandler(object sender, CdRippingAutomationTotalPercEventArgs e);
	public delegate void				CdRippingAutomationStoppedEventHandler(object sender, CdRippingAutomationStoppedEventArgs e);
	public delegate void				RecordingOutputFileSwitchEventHandler(object sender, RecordingOutputFileSwitchEventArgs e);
	public delegate void				CoreAudioDeviceVolumeChangeEventHandler(object sender, CoreAudioDeviceVolumeChangeEventArgs e);
	/// <summary>
	/// Carries device-level and session-level values side by side. The current, new and reset
	/// levels each appear in a plain form and a Session form, along with the control's type, units,
	/// range and description. Mute flags are ints, not bools.
	/// </summary>
	public class						CoreAudioDeviceVolumeChangeEventArgs: EventArgs
	{
		public int						nDeviceInputOutput;
		public int						nCompID;
		public int						nChannelID;
		public int						nIsMute;
		public int						nMinLevel;
		public int						nMaxLevel;
		public int						nCurrLevel;
		public int						nCurrSessionMute;
		public int						nCurrSessionLevel;
		public int						nNewLevel;
		public int						nNewSessionLevel;
		public int						nResetLevel;
		public int						nResetSessionLevel;
		public int						nCtrlType;
		public int						nCtrlUnits;
		public int						nCtrlMin;
		public int						nCtrlMax;
		public string					strCtrlDescription;
	}
	public delegate void				CoreAudioDeviceVuMeterChangeEventHandler(object sender, CoreAudioDeviceVuMeterChangeEventArgs e);
	/// <summary>
	/// The left and right meter readings are separate ints, one per channel.
	/// </summary>
	public class						CoreAudioDeviceVuMeterChangeEventArgs: EventArgs
	{
		public int						nDeviceInputOutput;
		public int						nCompID;
		public int						nLeftVuMeter;
		public int						nRightVuMeter;
	}
	public delegate void				CoreAudioDeviceStateChangeEventHandler(object sender, CoreAudioDeviceStateChangeEventArgs e);
	public delegate void				CoreAudioDeviceDefaultChangeEventHandler(object sender, CoreAudioDeviceDefaultChangeEventArgs e);
	public delegate void				RecordingSizeSplitEventHandler(object sender, RecordingSizeSplitEventArgs e);
	public delegate void				AudioExtractFromVideoPercEventHandler(object sender, AudioExtractFromVideoPercEventArgs e);
	public delegate void				AudioExtractFromVideoDoneEventHandler(object sender, AudioExtractFromVideoDoneEventArgs e);
	public delegate void				WaveScrollerManualScrollEventHandler(object sender, WaveScrollerManualScrollEventArgs e);
	/// <summary>
	/// Every size and position here is a 64-bit long.
	/// </summary>
	public class						WaveScrollerManualScrollEventArgs: EventArgs 
	{
		public long						lSoundSize;
		public long						lStartingPos;
		public long						lEndingPos;
		public long						lVisibleDuration;
		public long						lWaveScrollerPos;
	}
	public delegate void				WaveScrollerMouseNotificationEventHandler(object sender, WaveScrollerMouseNotificationEventArgs e);
	/// <summary>
	/// The window message and flags are unsigned, and the press position is given both in pixels
	/// and in milliseconds.
	/// </summary>
	public class						WaveScrollerMouseNotificationEventArgs: EventArgs 
	{
		public uint						uiMsg;
		public Point					pntMouse;
		public enumMouseNotifyEvents	nMouseNotifyEvent;
		public IntPtr					hWndWaveformScroller;
		public enumMouseActions			nAction;
		public uint						nFlags;
		public int						xPos;
		public int						yPos;
		public int						nPressPosInPix;
		public int						nPressPosInMs;
	}
	public delegate void				WaveAnalyzerGraphicItemClickEventHandler(object sender, WaveAnalyzerGraphicItemClickEventArgs e);
	public class						WaveAnalyzerGraphicItemClickEventArgs: EventArgs 
	{
		public int						nGFWAVGraphicType;
		public int						nGFWAVHotItemType;
		/// <summary>
		/// The stamp position is 64-bit, while the stamp value is an int.
		/// </summary>
		public long						lGFWAVStampPosition;
		public int						nGFWAVStampValue;
		public int						nMouseX;
		public Point					pntMouse;
	}
	public delegate void				CdDriveReadErrorEventHandler(object sender, CdDriveReadErrorEventArgs e);
	/// <summary>
	/// Byte counts and positions are 32-bit ints, so they top out at 2,147,483,647 bytes, about 2
	/// GB. Drive and track indices are shorts, and both a get and a set error code are reported.
	/// </summary>
	public class						CdDriveReadErrorEventArgs: EventArgs 
	{
		public int						nAudioTrackNumber;
		public int						nLBA;
		public int						nBytesReadSoFar;
		public Int32					nGetCodeError;
		public Int32					nSetCodeError;
		public short					nCdDriveIndex;
		public short					nCdTrackIndex;
		public int						nPositionInBytes;
		public int						nPositionInMs;
	}
	public delegate void				CdDriveSpeedChangeEventHandler(object sender, CdDriveSpeedChangeEventArgs e);
	/// <summary>
	/// The speed is an int and the drive index a short, the same width as the drive index in the
	/// read-error args.
	/// </summary>
	public class						CdDriveSpeedChangeEventArgs: EventArgs 
	{
		public int						nNewSpeed;
		public short					nCdDriveIndex;
	}
	public delegate void				WaveAnalyzerSpectralViewStartEventHandler(object sender, EventArgs e);
	public delegate void				WaveAnalyzerSpectralViewPercEventHandler(object sender, WaveAnalyzerSpectralViewPercEventArgs e);
	/// <summary>This private class is intended only to add parameters to the WaveAnalyzerSpectralViewPerc event.</summary>
	public class						WaveAnalyzerSpectralViewPercEventArgs: EventArgs 
	{
		public int						nPerc;
		public short					nPercentage;
	}
	public delegate void				WaveAnalyzerSpectralViewDoneEventHandler(object sender, EventArgs e);
	public delegate void				ZipOperationStartEventHandler(object sender, EventArgs e);
	public delegate void				ZipOperationPercEventHandler(object sender, ZipOperationPercEventArgs e);
	/// <summary>This private class is intended only to add parameters to the ZipOperationPerc event.</summary>
	public class						ZipOperationPercEventArgs: EventArgs 
	{
		public int						nPerc;
		public short					nPercentage;
	}
	public delegate void				ZipOperationDoneEventHandler(object sender, ZipOperationDoneEventArgs e);
	/// <summary>This private class is intended only to add parameters to the ZipOperationDone event.</summary>
	public class						ZipOperationDoneEventArgs: EventArgs 
	{
		/// <summary>
		/// Uses enumErrorCodes, the same type as the control's last-error state.
		/// </summary>
		public enumErrorCodes			nResult;
	}
	public delegate void				DwnLoadStartedEventHandler(object sender, EventArgs e);
	public delegate void				DwnLoadStoppedEventHandler(object sender, EventArgs e);
	public delegate void				DwnLoadCompletedEventHandler(object sender, EventArgs e);
	public delegate void				DownloaderEventHandler(object sender, EventArgs e);
	public delegate void				DownloaderSessionProgressEventHandler(object sender, DownloaderSessionProgressEventArgs e);
	/// <summary>This private class is intended only to add parameters to the DownloaderSessionProgress event.</summary>
	public class						DownloaderSessionProgressEventArgs: EventArgs 
	{
		public long						lTotalSize;
		public long						lTotalDownloaded;
		public long						lCurrentChunk;
		public long						lChunkDownloaded;
		public double					nSpeedKB;
		public int						nUniqueId;
		public short					nProgressPerc;
	}
	public delegate void				DownloaderSessionFailedEventHandler(object sender, DownloaderSessionFailedEventArgs e);
	/// <summary>This private class is intended only to add parameters to the DownloaderSessionFailed event.</summary>
	public class						DownloaderSessionFailedEventArgs: EventArgs 
	{
		public long						lStatusCode;
		public string					strErrorDetail;
		public int						nUniqueId;
		public enumErrorCodes			nDjErrorCode;
		public short					nExceptionCause;
		public int						nWinSdkErrorCode;
	}

	public delegate void				CoreAudioSessionVolumeChangeEventHandler(object sender, CoreAudioSessionVolumeChangeEventArgs e);
	/// <summary>
	/// Holds the level both as integer fields and as a float, and mute both as an int and as a
	/// bool.
	/// </summary>
	public class						CoreAudioSessionVolumeChangeEventArgs: EventArgs
	{
		public int						nDeviceInputOutput;
		public int						nIsMute;
		public int						nMinLevel;
		public int						nMaxLevel;
		public int						nCurrLevel;
		public int						nNewLevel;
		public int						nResetLevel;
		public float					fVolumeLevel;
		public bool						bMute;
	}
	public delegate void				CoreAudioDevicePartVolumeChangeEventHandler(object sender, CoreAudioDevicePartVolumeChangeEventArgs e);
	/// <summary>
	/// Adds the part's own units, value range and description, plus the device index, data flow and
	/// part index that locate the part.
	/// </summary>
	public class						CoreAudioDevicePartVolumeChangeEventArgs: EventArgs
	{
		public int						nDeviceInputOutput;
		public int						nCompID;
		public int						nChannelID;
		public int						nIsMute;
		public int						nMinLevel;
		public int						nMaxLevel;
		public int						nCurrLevel;
		public int						nNewLevel;
		public int						nResetLevel;
		public int						nUnits;
		public int						nMinVal;
		public int						nMaxVal;
		public int						nCurrVal;
		public string					strDescription;
		public int						nDeviceIndex;
		public enumCoreAudioDataFlows	nDataFlow;
		public int						nPartIndex;
	}
	public delegate void				MetaTagChangedEventHandler(object sender, EventArgs e);
	#endregion
#endregion
}
