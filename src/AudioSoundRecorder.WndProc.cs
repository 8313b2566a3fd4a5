/*
 * Turns window messages sent to the recorder control into .NET events, and tears down the native
 * engine state when the window is destroyed. WndProc handles WM_DESTROY cleanup first and one
 * message outside the switch, then narrows WParam and LParam to 32-bit ints and dispatches on the
 * message as a DjMessages value. Most cases unpack 16-bit halves of those ints into an event-args
 * object, sometimes add a value read back from the DJ wrapper by player or recorder index, and
 * raise the matching event when it has subscribers. A few cases act on the engine instead, such as
 * stopping the recorder, stopping a download session or re-analyzing a file. The field m_errorLast
 * carries the last reported error from one message to the next, and messages that no case matches
 * go on to the base UserControl handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

using AdjMmsEngWrapper;

namespace AudioSoundRecorder
{
    public partial class AudioSoundRecorder : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Runs on the control's window thread, so every event below is raised synchronously from
        /// inside message processing. A handler that blocks or throws does so inside WndProc.
        /// Messages matched by a switch case are consumed here and never reach base.WndProc, and
        /// neither does the message handled by the early return further down; all other messages
        /// fall through to the default branch.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Teardown is skipped in design mode, so a control placed on a designer surface never
            // releases engine resources it never fully set up. This block does not return, so
            // WM_DESTROY itself still reaches the switch below and, since no case names it, is
            // passed on to base.WndProc.
            if (m.Msg == (int)DjMessages.WM_DESTROY && !this.DesignMode)
            {
                // The flag is cleared before any native call, so a second WM_DESTROY for the same
                // control finds it false and skips the release sequence. The sequence stops the
                // real-time clock, destroys the graphic bars bound to this control's handle,
                // releases one player starting at m_nPlayerIndex, removes the recorder, and calls
                // DotNetExit last, after the per-control resources are gone. It then resets
                // m_errorLast to ERR_NOERROR.
                if (m_bInitialized)
                {
                    m_bInitialized = false;
                    DJ.StopRealTimeClock();
                    DJ.GraphicBarsDestroyFromCtrl(m_hCtrlHandle);
                    DJ.RemoveAllocatedPlayers(m_nPlayerIndex, 1);
                    DJ.RemoveRecorder(m_nRecorderIndex);
                    DJ.DotNetExit();
                    m_errorLast = enumErrorCodes.ERR_NOERROR;
                }
                // Runs on every non-design WM_DESTROY, whether or not the initialized block above
                // ran, so graphic bars tied to m_hCtrlHandle are destroyed even when the control
                // never completed initialization.
                DJ.GraphicBarsDestroyFromCtrl(m_hCtrlHandle);
            }

            // Matched by its raw number before the DjMessages switch. The handler returns right
            // away, so the parameters are never decoded and neither the switch nor base.WndProc
            // sees this message.
            if (m.Msg == 0x2B10)
            {
                DJ.EnumInputFormats();
                return;
            }

            // Every case reads these two narrowed copies instead of m.WParam and m.LParam, so all
            // packed values below are treated as 32-bit quantities on both 32-bit and 64-bit
            // processes.
            int nWParam;
            int nLParam;
            // On a 64-bit process IntPtr.ToInt32 throws OverflowException when the pointer value
            // does not fit in 32 bits. Shifting left 32 and then arithmetically right 32
            // sign-extends the low 32 bits, and the cast to int keeps exactly those bits. Example:
            // a WParam of 0x00000001FFFFFFFE becomes 0xFFFFFFFE00000000 after the left shift, then
            // 0xFFFFFFFFFFFFFFFE after the right shift, so nWParam ends up as -2 without an
            // exception.
            if (IntPtr.Size == 8)
            {
                nWParam = ((int)((long)m.WParam << 32 >> 32));
                nLParam = ((int)((long)m.LParam << 32 >> 32));
            }
            else
            {
                // On a 32-bit process IntPtr holds exactly 32 bits, so ToInt32 cannot overflow and
                // returns the value unchanged.
                nWParam = m.WParam.ToInt32();
                nLParam = m.LParam.ToInt32();
            }

            // Any message number is accepted by this cast, including values with no named member;
            // such values simply match no case and reach the default branch.
            DjMessages nMessage = (DjMessages)m.Msg;
            switch (nMessage)
            {
                // The left peak sits in the low 16 bits and the right peak in the high 16 bits.
                // Because 0xFFFF0000 is a uint literal, the masked expression is computed as a
                // long, stays non-negative, and the shift yields 0 to 65535 before the cast to
                // short reinterprets it. Example: nLParam 0x12340056 gives nPeakLeft 86 and
                // nPeakRight 4660. A half of 0xFFFF would become -1 after the cast.
                case DjMessages.UM_VUMETER:
                    VUMeterValueChangeEventArgs VUMeterValueChangeEvent = new VUMeterValueChangeEventArgs();
                    VUMeterValueChangeEvent.nPeakLeft = (short)(nLParam & 0xFFFF);
                    VUMeterValueChangeEvent.nPeakRight = (short)((nLParam & 0xFFFF0000) >> 16);
                    if (VUMeterValueChange != null)
                        VUMeterValueChange(this, VUMeterValueChangeEvent);
                    break;

                // Same packing as the VU meter case: the minimum peak is taken from the low half
                // and the maximum peak from the high half, each reinterpreted as a signed 16-bit
                // value.
                case DjMessages.UM_WAVEFORM_CHANGE:
                    WaveformValueChangeEventArgs WaveformValueChangeEvent = new WaveformValueChangeEventArgs();
                    WaveformValueChangeEvent.nPeakMin = (short)(nLParam & 0xFFFF);
                    WaveformValueChangeEvent.nPeakMax = (short)((nLParam & 0xFFFF0000) >> 16);
                    if (WaveformValueChange != null)
                        WaveformValueChange(this, WaveformValueChangeEvent);
                    break;

                // Carries no payload, so subscribers learn only that a change happened and must
                // query the engine themselves for details.
                case DjMessages.UM_DEVICECHANGE:
                    EventArgs e = new EventArgs();
                    if (DeviceChange != null)
                        DeviceChange(this, e);
                    break;

                // Only records the code, with no event. This value is what UM_CONNECTION_DONE
                // reports when its own LParam is zero, and the cover-art cases and WM_DESTROY
                // overwrite it, so which error it holds depends on the order these messages arrive
                // in.
                case DjMessages.UM_SET_LAST_ERROR:
                    m_errorLast = (enumErrorCodes)nLParam;
                    break;

                // The drive index travels whole in WParam, narrowed to short, and the whole LParam
                // is cast to enumCdStatus, with no splitting into halves.
                case DjMessages.UM_CD_PLAYER_STATUS_CHANGED:
                    CdPlayerStatusChangedEventArgs CdPlayerStatusChangedEvent = new CdPlayerStatusChangedEventArgs();
                    CdPlayerStatusChangedEvent.nCdDriveIndex = (short)nWParam;
                    CdPlayerStatusChangedEvent.nStatus = (enumCdStatus)nLParam;
                    if (CdPlayerStatusChanged != null)
                        CdPlayerStatusChanged(this, CdPlayerStatusChangedEvent);
                    break;

                // Drive from WParam and track from LParam, each narrowed to short. Values outside
                // the 16-bit range wrap when narrowed.
                case DjMessages.UM_CD_RIPPING_START:
                    CdRippingEventArgs CdRippingEvent = new CdRippingEventArgs();
                    CdRippingEvent.nCdDriveIndex = (short)nWParam;
                    CdRippingEvent.nCdTrackIndex = (short)nLParam;
                    if (CdRippingStarted != null)
                        CdRippingStarted(this, CdRippingEvent);
                    break;

                // Drive from WParam, track from the low half of LParam, percentage from the high
                // half. Example: nLParam 0x00320004 means track 4 at 50 percent. The same args
                // object is raised through two events, CdRippingPerc and CdRippingPercentage, in
                // that order.
                case DjMessages.UM_CD_RIPPING_PERC:
                    CdRippingPercEventArgs CdRippingPercEvent = new CdRippingPercEventArgs();
                    CdRippingPercEvent.nCdDriveIndex = (short)nWParam;
                    CdRippingPercEvent.nCdTrackIndex = (short)(nLParam & 0xFFFF);
                    CdRippingPercEvent.nCdRippingPercentage = (short)((nLParam & 0xFFFF0000) >> 16);
                    if (CdRippingPerc != null)
                        CdRippingPerc(this, CdRippingPercEvent);
                    if (CdRippingPercentage != null)
                        CdRippingPercentage(this, CdRippingPercEvent);
                    break;

                // Reuses the CdRippingPercEvent variable declared in the UM_CD_RIPPING_PERC case,
                // which is in scope for the whole switch block; moving or renaming that
                // declaration affects this case and the two after it. The packing matches that
                // case, but only CdRippingTrackExtractPercentage is raised.
                case DjMessages.UM_CD_RIPPING_EXTRACTION_PERC:
                    CdRippingPercEvent = new CdRippingPercEventArgs();
                    CdRippingPercEvent.nCdDriveIndex = (short)nWParam;
                    CdRippingPercEvent.nCdTrackIndex = (short)(nLParam & 0xFFFF);
                    CdRippingPercEvent.nCdRippingPercentage = (short)((nLParam & 0xFFFF0000) >> 16);
                    if (CdRippingTrackExtractPercentage != null)
                        CdRippingTrackExtractPercentage(this, CdRippingPercEvent);
                    break;

                // Same packing and same shared variable as the extraction case; only the
                // normalize-progress event is raised.
                case DjMessages.UM_CD_RIPPING_NORMALIZE_PERC:
                    CdRippingPercEvent = new CdRippingPercEventArgs();
                    CdRippingPercEvent.nCdDriveIndex = (short)nWParam;
                    CdRippingPercEvent.nCdTrackIndex = (short)(nLParam & 0xFFFF);
                    CdRippingPercEvent.nCdRippingPercentage = (short)((nLParam & 0xFFFF0000) >> 16);
                    if (CdRippingNormalizePercentage != null)
                        CdRippingNormalizePercentage(this, CdRippingPercEvent);
                    break;

                // Same packing and shared variable again; only the encode-progress event is
                // raised.
                case DjMessages.UM_CD_RIPPING_ENCODE_PERC:
                    CdRippingPercEvent = new CdRippingPercEventArgs();
                    CdRippingPercEvent.nCdDriveIndex = (short)nWParam;
                    CdRippingPercEvent.nCdTrackIndex = (short)(nLParam & 0xFFFF);
                    CdRippingPercEvent.nCdRippingPercentage = (short)((nLParam & 0xFFFF0000) >> 16);
                    if (CdRippingEncodePercentage != null)
                        CdRippingEncodePercentage(this, CdRippingPercEvent);
                    break;

                // Completion is the high half of LParam tested as a non-negative long, so any
                // nonzero high half, 0x8000 included, counts as completed. The track index comes
                // from the low half. Example: nLParam 0x00010003 reports track 3 completed, while
                // 0x00000003 reports it stopped early.
                case DjMessages.UM_CD_RIPPING_STOP:
                    CdRippingStoppedEventArgs CdRippingStoppedEvent = new CdRippingStoppedEventArgs();
                    CdRippingStoppedEvent.nCdDriveIndex = (short)nWParam;
                    if (((nLParam & 0xFFFF0000) >> 16) > 0)
                        CdRippingStoppedEvent.bCompleted = true;
                    else
                        CdRippingStoppedEvent.bCompleted = false;

                    CdRippingStoppedEvent.nCdTrackIndex = (short)(nLParam & 0xFFFF);
                    if (CdRippingStopped != null)
                        CdRippingStopped(this, CdRippingStoppedEvent);
                    break;

                // Unlike the other ripping messages, WParam is split here: the drive index is in
                // its high half and the track index in its low half. Example: nWParam 0x00020005
                // gives drive 2 and track 5. The 32-bit size event is filled from LParam and
                // raised before the 64-bit one is built.
                case DjMessages.UM_CD_RIPPING_SIZE:
                    CdRippingSizeEventArgs CdRippingSizeEvent = new CdRippingSizeEventArgs();
                    CdRippingSizeEvent.nCdDriveIndex = (short)((nWParam & 0xFFFF0000) >> 16);
                    CdRippingSizeEvent.nCdTrackIndex = (short)(nWParam & 0xFFFF);
                    CdRippingSizeEvent.nDataSize = nLParam;
                    if (CdRippingSize != null)
                        CdRippingSize(this, CdRippingSizeEvent);

                    // Built and filled even when CdRippingSize64 has no subscriber, so the native
                    // size query runs on every UM_CD_RIPPING_SIZE message.
                    CdRippingSize64EventArgs CdRippingSize64Event = new CdRippingSize64EventArgs();
                    CdRippingSize64Event.nCdDriveIndex = (short)((nWParam & 0xFFFF0000) >> 16);
                    CdRippingSize64Event.nCdTrackIndex = (short)(nWParam & 0xFFFF);
                    // The 64-bit size is queried from this control's recorder, which does the rip.
                    CdRippingSize64Event.nDataSize = DJ.RecordedSoundGetSizeRealTime64(m_nRecorderIndex);
                    if (CdRippingSize64 != null)
                        CdRippingSize64(this, CdRippingSize64Event);
                    break;

                // The whole LParam is the server count, narrowed to short.
                case DjMessages.UM_CDDB_SERVERS_AVAIL:
                    CddbServersListAvailableEventArgs CddbServersListAvailableEvent = new CddbServersListAvailableEventArgs();
                    CddbServersListAvailableEvent.nServersCount = (short)nLParam;
                    if (CddbServersListAvailable != null)
                        CddbServersListAvailable(this, CddbServersListAvailableEvent);
                    break;

                // Success is reported whenever LParam is nonzero; zero means the album lookup
                // failed. The args carry only the drive index and the success flag.
                case DjMessages.UM_CDDB_ALBUM_INFO_AVAIL:
                    CddbInfoEventArgs CddbInfoEvent = new CddbInfoEventArgs();
                    CddbInfoEvent.nCdDriveIndex = (short)nWParam;
                    if (nLParam == 0)
                        CddbInfoEvent.bSuccess = false;
                    else
                        CddbInfoEvent.bSuccess = true;
                    if (CddbAlbumInfoAvailable != null)
                        CddbAlbumInfoAvailable(this, CddbInfoEvent);
                    break;

                case DjMessages.UM_RECORDING_START:
                    EventArgs RecordingStartedEvent = new EventArgs();
                    if (RecordingStarted != null)
                        RecordingStarted(this, RecordingStartedEvent);
                    break;

                // A zero LParam counts as a failed recording. In that case the recorder is stopped
                // with the false argument before the event is raised, so handlers see a recorder
                // that has already been told to stop. A nonzero LParam skips that call and reports
                // success.
                case DjMessages.UM_RECORDING_STOP:
                    RecordingStoppedEventArgs RecordingStoppedEvent = new RecordingStoppedEventArgs();
                    if (nLParam != 0)
                        RecordingStoppedEvent.bResult = true;
                    else
                    {
                        DJ.RecorderStop(m_nRecorderIndex, false);
                        RecordingStoppedEvent.bResult = false;
                    }

                    if (RecordingStopped != null)
                        RecordingStopped(this, RecordingStoppedEvent);
                    break;

                // The audible and silent data messages carry no payload; each only signals which
                // kind of data the engine is currently detecting.
                case DjMessages.UM_RECORDING_AUDIBLE_DATA:
                    EventArgs RecordingAudibleDataEvent = new EventArgs();
                    if (RecordingAudibleData != null)
                        RecordingAudibleData(this, RecordingAudibleDataEvent);
                    break;

                case DjMessages.UM_RECORDING_SILENT_DATA:
                    EventArgs RecordingSilentDataEvent = new EventArgs();
                    if (RecordingSilentData != null)
                        RecordingSilentData(this, RecordingSilentDataEvent);
                    break;

                case DjMessages.UM_RECORDING_PAUSED:
                    EventArgs RecordingPausedEvent = new EventArgs();
                    if (RecordingPaused != null)
                        RecordingPaused(this, RecordingPausedEvent);
                    break;

                case DjMessages.UM_RECORDING_RESUMED:
                    EventArgs RecordingResumedEvent = new EventArgs();
                    if (RecordingResumed != null)
                        RecordingResumed(this, RecordingResumedEvent);
                    break;

                // Each args object is built only when its event has a subscriber, so the native
                // 64-bit size query is skipped if nobody listens to RecordingSize64. The 32-bit
                // event takes its size straight from LParam and is raised first.
                case DjMessages.UM_RECORDING_SIZE:
                    if (RecordingSize != null)
                    {
                        RecordingSizeEventArgs RecordingSizeEvent = new RecordingSizeEventArgs();
                        RecordingSizeEvent.nDataSize = nLParam;
                        RecordingSize(this, RecordingSizeEvent);
                    }

                    if (RecordingSize64 != null)
                    {
                        RecordingSize64EventArgs RecordingSize64Event = new RecordingSize64EventArgs();
                        RecordingSize64Event.nDataSize = DJ.RecordedSoundGetSizeRealTime64(m_nRecorderIndex);
                        RecordingSize64(this, RecordingSize64Event);
                    }
                    break;

                // Up to three events come from one message, each built only if subscribed. The
                // 32-bit duration comes from LParam, the 64-bit one from the recorder's real-time
                // duration, and the third from the duration query that counts from the last output
                // switch. They are raised in that order.
                case DjMessages.UM_RECORDING_DURATION:
                    if (RecordingDuration != null)
                    {
                        RecordingDurationEventArgs RecordingDurationEvent = new RecordingDurationEventArgs();
                        RecordingDurationEvent.nDuration = nLParam;
                        RecordingDuration(this, RecordingDurationEvent);
                    }

                    if (RecordingDuration64 != null)
                    {
                        // The name RecordingDurationEvent is declared separately inside each if
                        // block, so the three blocks cannot see each other's objects.
                        RecordingDuration64EventArgs RecordingDurationEvent = new RecordingDuration64EventArgs();
                        RecordingDurationEvent.nDuration = DJ.RecordedSoundGetDurationRealTime64(m_nRecorderIndex);
                        RecordingDuration64(this, RecordingDurationEvent);
                    }


                    if (RecordingDurationAfterSwitch64 != null)
                    {
                        RecordingDuration64EventArgs RecordingDurationEvent = new RecordingDuration64EventArgs();
                       RecordingDurationEvent.nDuration = DJ.RecordedSoundSwitchGetDurationRealTime64(m_nRecorderIndex);
                        RecordingDurationAfterSwitch64(this, RecordingDurationEvent);
                    }

                    break;

                // Same pattern as the size and duration cases: the 32-bit position is read from
                // LParam and the 64-bit position is queried from this control's recorder only when
                // RecordingPosition64 has a subscriber.
                case DjMessages.UM_RECORDING_POSITION:
                    if (RecordingPosition != null)
                    {
                        RecordingPositionEventArgs RecordingPositionEvent = new RecordingPositionEventArgs();
                        RecordingPositionEvent.nPosition = nLParam;
                        RecordingPosition(this, RecordingPositionEvent);
                    }

                    if (RecordingPosition64 != null)
                    {
                        RecordingPosition64EventArgs RecordingPositionEvent = new RecordingPosition64EventArgs();
                        RecordingPositionEvent.nPosition = DJ.RecordedSoundGetPositionRealTime64(m_nRecorderIndex);
                        RecordingPosition64(this, RecordingPositionEvent);

                    }
                    break;

                // The plain event is raised only when LParam is zero. The extended event is always
                // raised, and it carries LParam as an error code after that code has been stored
                // into m_errorLast, so every cover-URL notification overwrites the last error,
                // including with a success code.
                case DjMessages.UM_CD_COVER_URLS_AVAIL:
                    CdPlayerExEventArgs CdCoverURLsAvailableExEvent;
                    if (nLParam == 0)
                    {
                        CdPlayerEventArgs CdCoverURLsAvailableEvent = new CdPlayerEventArgs();
                        CdCoverURLsAvailableEvent.nCdDriveIndex = (short)nWParam;
                        if (CdCoverURLsAvailable != null)
                            CdCoverURLsAvailable(this, CdCoverURLsAvailableEvent);
                    }

                    CdCoverURLsAvailableExEvent = new CdPlayerExEventArgs();
                    CdCoverURLsAvailableExEvent.nCdDriveIndex = (short)nWParam;
                    m_errorLast = (enumErrorCodes)nLParam;
                    CdCoverURLsAvailableExEvent.nResult = m_errorLast;
                    if (CdCoverURLsAvailableEx != null)
                        CdCoverURLsAvailableEx(this, CdCoverURLsAvailableExEvent);
                    break;

                case DjMessages.UM_CD_COVER_SMALL_FILE_AVAIL:
                    // Declared here but also assigned and used by the medium and large cases
                    // below, since switch-section locals share one scope.
                    CdCoverPictureFileAvailableExEventArgs CdCoverPictureFileAvailableExEvent;
                    // Same rule as the URL case: the plain file event fires only for a zero
                    // LParam, while the extended event always fires with the code stored in
                    // m_errorLast. The size field is fixed by which message arrived, here the
                    // small cover.
                    if (nLParam == 0)
                    {
                        CdCoverPictureFileAvailableEventArgs CdCoverPictureFileAvailableEvent = new CdCoverPictureFileAvailableEventArgs();
                        CdCoverPictureFileAvailableEvent.nCdDriveIndex = (short)nWParam;
                        CdCoverPictureFileAvailableEvent.nSize = enumCdCoverSizes.CD_COVER_SIZE_SMALL;

                        if (CdCoverPictureFileAvailable != null)
                            CdCoverPictureFileAvailable(this, CdCoverPictureFileAvailableEvent);
                    }

                    CdCoverPictureFileAvailableExEvent = new CdCoverPictureFileAvailableExEventArgs();
                    CdCoverPictureFileAvailableExEvent.nCdDriveIndex = (short)nWParam;
                    CdCoverPictureFileAvailableExEvent.nSize = enumCdCoverSizes.CD_COVER_SIZE_SMALL;
                    m_errorLast = (enumErrorCodes)nLParam;
                    CdCoverPictureFileAvailableExEvent.nResult = m_errorLast;
                    if (CdCoverPictureFileAvailableEx != null)
                        CdCoverPictureFileAvailableEx(this, CdCoverPictureFileAvailableExEvent);
                    break;

                // Identical to the small-cover case except that the size is CD_COVER_SIZE_MEDIUM;
                // it assigns the extended args variable declared in that case.
                case DjMessages.UM_CD_COVER_MEDIUM_FILE_AVAIL:
                    if (nLParam == 0)
                    {
                        CdCoverPictureFileAvailableEventArgs CdCoverPictureFileAvailableEvent = new CdCoverPictureFileAvailableEventArgs();
                        CdCoverPictureFileAvailableEvent.nCdDriveIndex = (short)nWParam;
                        CdCoverPictureFileAvailableEvent.nSize = enumCdCoverSizes.CD_COVER_SIZE_MEDIUM;
                        if (CdCoverPictureFileAvailable != null)
                            CdCoverPictureFileAvailable(this, CdCoverPictureFileAvailableEvent);
                    }

                    CdCoverPictureFileAvailableExEvent = new CdCoverPictureFileAvailableExEventArgs();
                    CdCoverPictureFileAvailableExEvent.nCdDriveIndex = (short)nWParam;
                    CdCoverPictureFileAvailableExEvent.nSize = enumCdCoverSizes.CD_COVER_SIZE_MEDIUM;
                    m_errorLast = (enumErrorCodes)nLParam;
                    CdCoverPictureFileAvailableExEvent.nResult = m_errorLast;
                    if (CdCoverPictureFileAvailableEx != null)
                        CdCoverPictureFileAvailableEx(this, CdCoverPictureFileAvailableExEvent);
                    break;

                // Identical to the small-cover case except that the size is CD_COVER_SIZE_LARGE.
                case DjMessages.UM_CD_COVER_LARGE_FILE_AVAIL:
                    if (nLParam == 0)
                    {
                        CdCoverPictureFileAvailableEventArgs CdCoverPictureFileAvailableEvent = new CdCoverPictureFileAvailableEventArgs();
                        CdCoverPictureFileAvailableEvent.nCdDriveIndex = (short)nWParam;
                        CdCoverPictureFileAvailableEvent.nSize = enumCdCoverSizes.CD_COVER_SIZE_LARGE;
                        if (CdCoverPictureFileAvailable != null)
                            CdCoverPictureFileAvailable(this, CdCoverPictureFileAvailableEvent);
                    }

                    CdCoverPictureFileAvailableExEvent = new CdCoverPictureFileAvailableExEventArgs();
                    CdCoverPictureFileAvailableExEvent.nCdDriveIndex = (short)nWParam;
                    CdCoverPictureFileAvailableExEvent.nSize = enumCdCoverSizes.CD_COVER_SIZE_LARGE;
                    m_errorLast = (enumErrorCodes)nLParam;
                    CdCoverPictureFileAvailableExEvent.nResult = m_errorLast;
                    if (CdCoverPictureFileAvailableEx != null)
                        CdCoverPictureFileAvailableEx(this, CdCoverPictureFileAvailableExEvent);
                    break;


                // Carries no values; spectrum data is not read here.
                case DjMessages.UM_SPECTRUM_CHANGE:
                    EventArgs SpectrumValueChangeEvent = new EventArgs();
                    if (SpectrumValueChange != null)
                        SpectrumValueChange(this, SpectrumValueChangeEvent);
                    break;

                case DjMessages.UM_WAVE_ANALYSIS_START:
                    EventArgs WaveAnalysisStartEvent = new EventArgs();
                    if (WaveAnalysisStart != null)
                        WaveAnalysisStart(this, WaveAnalysisStartEvent);
                    break;

                // The whole LParam is the percentage, narrowed to short.
                case DjMessages.UM_WAVE_ANALYSIS_PERC:
                    WaveAnalysisPercEventArgs WaveAnalysisPercEvent = new WaveAnalysisPercEventArgs();
                    WaveAnalysisPercEvent.nPercentage = (short)nLParam;
                    if (WaveAnalysisPerc != null)
                        WaveAnalysisPerc(this, WaveAnalysisPercEvent);
                    break;

                // LParam is the number of detected peaks and WParam is the analyzed player index.
                // The average peak length is that player's sound duration divided by the peak
                // count as a float. Example: a duration of 60000 and 240 peaks give 250.
                case DjMessages.UM_WAVE_ANALYSIS_STOP:
                    WaveAnalysisStopEventArgs WaveAnalysisStopEvent = new WaveAnalysisStopEventArgs();
                    Int32 numberOfWaveAnalysisDetectedPeaks = nLParam;
                    float peakDuration = ((float)DJ.GetSoundDuration((short)nWParam) / numberOfWaveAnalysisDetectedPeaks);
                    WaveAnalysisStopEvent.nTotalPeaksDetected = numberOfWaveAnalysisDetectedPeaks;
                    WaveAnalysisStopEvent.fPeakDurationInMs = peakDuration;

                    // WaveAnalysisStop is raised before WaveAnalysisDone. The two carry the same
                    // count and peak length, but only the Done args also gain the maximum peaks.
                    if (WaveAnalysisStop != null)
                        WaveAnalysisStop(this, WaveAnalysisStopEvent);

                    WaveAnalysisDoneEventArgs WaveAnalysisDoneEvent = new WaveAnalysisDoneEventArgs();
                    WaveAnalysisDoneEvent.nTotalPeaksDetected = numberOfWaveAnalysisDetectedPeaks;
                    WaveAnalysisDoneEvent.fPeakDurationInMs = peakDuration;
                    short nAnalyzedPlayerIndex = (short)nWParam;
                    // Maximum left and right peaks are read back only when at least one peak was
                    // detected; otherwise those fields keep their default values.
                    if (numberOfWaveAnalysisDetectedPeaks != 0)
                        DJ.GetSoundWaveformMaxPeaks(nAnalyzedPlayerIndex, ref WaveAnalysisDoneEvent.nMaxPeakLeft, ref WaveAnalysisDoneEvent.nMaxPeakRight);

                    if (WaveAnalysisDone != null)
                        WaveAnalysisDone(this, WaveAnalysisDoneEvent);
                    break;

                // The edit command arrives in WParam and is cast straight to the enum.
                case DjMessages.UM_SOUND_EDIT_STARTED:
                    SoundEditStartedEventArgs SoundEditStartedEvent = new SoundEditStartedEventArgs();
                    SoundEditStartedEvent.nCommand = (enumSoundEditCommands)nWParam;
                    if (SoundEditStarted != null)
                        SoundEditStarted(this, SoundEditStartedEvent);
                    break;

                // The result is the high half of LParam narrowed to short before being compared
                // with zero, so any nonzero high half, 0x8000 included, means success. The command
                // comes from the low half. Example: nLParam 0x00010007 reports command 7
                // succeeded, while 0x00000007 reports it failed.
                case DjMessages.UM_SOUND_EDIT_DONE:
                    SoundEditDoneEventArgs SoundEditDoneEvent = new SoundEditDoneEventArgs();
                    if ((short)((nLParam & 0xFFFF0000) >> 16) == 0)
                        SoundEditDoneEvent.bResult = false;
                    else
                        SoundEditDoneEvent.bResult = true;
                    SoundEditDoneEvent.nCommand = (enumSoundEditCommands)(nLParam & 0xFFFF);
                    if (SoundEditDone != null)
                        SoundEditDone(this, SoundEditDoneEvent);
                    break;

                case DjMessages.UM_REC_FINALIZATION_STARTED:
                    EventArgs RecordingFinalizationStartedEvent = new EventArgs();
                    if (RecordingFinalizationStarted != null)
                        RecordingFinalizationStarted(this, RecordingFinalizationStartedEvent);
                    break;

                // The whole LParam is cast to enumErrorCodes as the finalization result.
                case DjMessages.UM_REC_FINALIZATION_DONE:
                    RecordingFinalizationDoneEventArgs RecordingFinalizationDoneEvent = new RecordingFinalizationDoneEventArgs();
                    RecordingFinalizationDoneEvent.nResult = (enumErrorCodes)(nLParam);
                    if (RecordingFinalizationDone != null)
                        RecordingFinalizationDone(this, RecordingFinalizationDoneEvent);
                    break;

                // The message only names the player in WParam; the selection and its begin and end
                // positions are read back from the engine. If that query returns nonzero, the
                // method returns with no event and no base call.
                case DjMessages.UM_WAVEANALYZER_SELECTION:
                    WaveAnalyzerSelectionChangeEventArgs WaveAnalyzerSelectionChangeEvent = new WaveAnalyzerSelectionChangeEventArgs();
                    short nPlayerIndex = (short)nWParam;
                    if (DJ.WaveformAnalyzerGetSelection(nPlayerIndex, ref WaveAnalyzerSelectionChangeEvent.bSelectionAvailable, ref WaveAnalyzerSelectionChangeEvent.nBeginPosInMs, ref WaveAnalyzerSelectionChangeEvent.nEndPosInMs) != 0)
                        return;

                    if (WaveAnalyzerSelectionChange != null)
                        WaveAnalyzerSelectionChange(this, WaveAnalyzerSelectionChangeEvent);
                    break;

                // Like the selection case, the range is fetched from the engine for the player in
                // WParam, and a nonzero return drops the message silently. The nPlayerIndex
                // variable is the one declared in the selection case.
                case DjMessages.UM_WAVEANALYZER_RANGE:
                    WaveAnalyzerDisplayRangeChangeEventArgs WaveAnalyzerDisplayRangeChangeEvent = new WaveAnalyzerDisplayRangeChangeEventArgs();
                    nPlayerIndex = (short)nWParam;
                    if (DJ.WaveformAnalyzerGetDisplayRange(nPlayerIndex, ref WaveAnalyzerDisplayRangeChangeEvent.nBeginPosInMs, ref WaveAnalyzerDisplayRangeChangeEvent.nEndPosInMs) != 0)
                        return;

                    if (WaveAnalyzerDisplayRangeChange != null)
                        WaveAnalyzerDisplayRangeChange(this, WaveAnalyzerDisplayRangeChangeEvent);
                    break;

                // Same pattern: width in milliseconds and in pixels is read back for the player in
                // WParam, and a nonzero return from the query drops the message.
                case DjMessages.UM_WAVEANALYZER_WIDTH:
                    WaveAnalyzerDisplayWidthChangeEventArgs WaveAnalyzerDisplayWidthChangeEvent = new WaveAnalyzerDisplayWidthChangeEventArgs();
                    nPlayerIndex = (short)nWParam;
                    if (DJ.WaveformAnalyzerGetDisplayWidth(nPlayerIndex, ref WaveAnalyzerDisplayWidthChangeEvent.nWidthInMs, ref WaveAnalyzerDisplayWidthChangeEvent.nWidthInPixels) != 0)
                        return;

                    if (WaveAnalyzerDisplayWidthChange != null)
                        WaveAnalyzerDisplayWidthChange(this, WaveAnalyzerDisplayWidthChangeEvent);
                    break;

                case DjMessages.UM_SOUND_EXPORT_STARTED:
                    EventArgs SoundExportStartedEvent = new EventArgs();
                    if (SoundExportStarted != null)
                        SoundExportStarted(this, SoundExportStartedEvent);
                    break;

                // The whole LParam is the export result code.
                case DjMessages.UM_SOUND_EXPORT_DONE:
                    SoundExportDoneEventArgs SoundExportDoneEvent = new SoundExportDoneEventArgs();
                    SoundExportDoneEvent.nResult = (enumErrorCodes)(nLParam);
                    if (SoundExportDone != null)
                        SoundExportDone(this, SoundExportDoneEvent);
                    break;

                // The four playback-state messages carry no payload and map one to one onto events
                // with plain EventArgs.
                case DjMessages.UM_SOUNDDONE:
                    EventArgs SoundPlaybackDoneEvent = new EventArgs();
                    if (SoundPlaybackDone != null)
                        SoundPlaybackDone(this, SoundPlaybackDoneEvent);
                    break;

                case DjMessages.UM_SOUNDPLAYING:
                    EventArgs SoundPlaybackPlayingEvent = new EventArgs();
                    if (SoundPlaybackPlaying != null)
                        SoundPlaybackPlaying(this, SoundPlaybackPlayingEvent);
                    break;

                case DjMessages.UM_SOUNDPAUSED:
                    EventArgs SoundPlaybackPausedEvent = new EventArgs();
                    if (SoundPlaybackPaused != null)
                        SoundPlaybackPaused(this, SoundPlaybackPausedEvent);
                    break;

                case DjMessages.UM_SOUNDSTOP:
                    EventArgs SoundPlaybackStoppedEvent = new EventArgs();
                    if (SoundPlaybackStopped != null)
                        SoundPlaybackStopped(this, SoundPlaybackStoppedEvent);
                    break;

                case DjMessages.UM_CONNECTION_STARTED:
                    EventArgs ConnectionToUrlStartedEvent = new EventArgs();
                    if (ConnectionToUrlStarted != null)
                        ConnectionToUrlStarted(this, ConnectionToUrlStartedEvent);
                    break;

                // A zero LParam reports whatever m_errorLast currently holds, which may have been
                // set by an earlier UM_SET_LAST_ERROR or by a cover-art message. Any nonzero
                // LParam reports ERR_NOERROR.
                case DjMessages.UM_CONNECTION_DONE:
                    ConnectionToUrlDoneEventArgs ConnectionToUrlDoneEvent = new ConnectionToUrlDoneEventArgs();
                    if (nLParam == 0)
                    {
                        ConnectionToUrlDoneEvent.nResult = m_errorLast;
                    }
                    else
                        ConnectionToUrlDoneEvent.nResult = enumErrorCodes.ERR_NOERROR;

                    if (ConnectionToUrlDone != null)
                        ConnectionToUrlDone(this, ConnectionToUrlDoneEvent);
                    break;

                case DjMessages.UM_SOUND_UPLOAD_STARTED:
                    EventArgs SoundUploadStartedEvent = new EventArgs();
                    if (SoundUploadStarted != null)
                        SoundUploadStarted(this, SoundUploadStartedEvent);
                    break;

                // The upload, recording and export progress messages each carry their percentage
                // as the whole LParam, narrowed to short.
                case DjMessages.UM_SOUND_UPLOAD_PERC:
                    SoundUploadPercEventArgs SoundUploadPercEvent = new SoundUploadPercEventArgs();
                    SoundUploadPercEvent.nPercentage = (short)nLParam;
                    if (SoundUploadPerc != null)
                        SoundUploadPerc(this, SoundUploadPercEvent);
                    break;

                case DjMessages.UM_SOUND_UPLOAD_DONE:
                    SoundUploadDoneEventArgs SoundUploadDoneEvent = new SoundUploadDoneEventArgs();
                    SoundUploadDoneEvent.nResult = (enumErrorCodes)(nLParam);
                    if (SoundUploadDone != null)
                        SoundUploadDone(this, SoundUploadDoneEvent);
                    break;

                case DjMessages.UM_RECORDING_PERC:
                    RecordingPercEventArgs RecordingPercEvent = new RecordingPercEventArgs();
                    RecordingPercEvent.nPercentage = (short)nLParam;
                    if (RecordingPerc != null)
                        RecordingPerc(this, RecordingPercEvent);
                    break;

                case DjMessages.UM_SOUND_EXPORT_PERC:
                    SoundExportPercEventArgs SoundExportPercEvent = new SoundExportPercEventArgs();
                    SoundExportPercEvent.nPercentage = (short)nLParam;
                    if (SoundExportPerc != null)
                        SoundExportPerc(this, SoundExportPercEvent);
                    break;

                case DjMessages.UM_INPUT_FORMATS_AVAILABLE:
                    EventArgs InputFormatsAvailableEvent = new EventArgs();
                    if (InputFormatsAvailable != null)
                        InputFormatsAvailable(this, InputFormatsAvailableEvent);
                    break;

                case DjMessages.UM_NO_OUTPUT_DEVICE_AVAIL:
                    EventArgs WarnNoOutputDeviceEvent = new EventArgs();
                    if (WarnNoOutputDevice != null)
                        WarnNoOutputDevice(this, WarnNoOutputDeviceEvent);
                    break;

                case DjMessages.UM_NO_INPUT_DEVICE_AVAIL:
                    EventArgs WarnNoInputDeviceEvent = new EventArgs();
                    if (WarnNoInputDevice != null)
                        WarnNoInputDevice(this, WarnNoInputDeviceEvent);
                    break;

                // LParam is a position handed back to the engine, which fills a
                // MOUSE_ACTION_DESC_2 for the player in WParam. A nonzero return ends processing.
                // One descriptor feeds two events: WaveAnalyzerMouseAction without coordinates
                // first, then WaveAnalyzerMouseNotification, which also carries xPos and yPos.
                case DjMessages.UM_WAVEANALYZER_MOUSE_ACTION:
                    nPlayerIndex = (short)(nWParam);
                    int nMouseActionPosition = nLParam;
                    MOUSE_ACTION_DESC_2 MouseActionDescriptor2 = new MOUSE_ACTION_DESC_2();
                    if (DJ.WaveformAnalyzerMouseActionGet2(nPlayerIndex, nMouseActionPosition, MouseActionDescriptor2) != 0)
                        return;

                    WaveAnalyzerMouseActionEventArgs WaveAnalyzerMouseActionEvent = new WaveAnalyzerMouseActionEventArgs();
                    WaveAnalyzerMouseActionEvent.nAction = (enumMouseActions)MouseActionDescriptor2.nAction;
                    WaveAnalyzerMouseActionEvent.nFlags = MouseActionDescriptor2.nFlags;
                    WaveAnalyzerMouseActionEvent.nPressPosInPix = MouseActionDescriptor2.nPressPosInPix;
                    WaveAnalyzerMouseActionEvent.nPressPosInMs = MouseActionDescriptor2.nPressPosInMs;
                    if (WaveAnalyzerMouseAction != null)
                        WaveAnalyzerMouseAction(this, WaveAnalyzerMouseActionEvent);

                    WaveAnalyzerMouseNotificationEventArgs WaveAnalyzerMouseNotificationEvent = new WaveAnalyzerMouseNotificationEventArgs();
                    WaveAnalyzerMouseNotificationEvent.nAction = (enumMouseActions)MouseActionDescriptor2.nAction;
                    WaveAnalyzerMouseNotificationEvent.nFlags = MouseActionDescriptor2.nFlags;
                    WaveAnalyzerMouseNotificationEvent.xPos = MouseActionDescriptor2.xPos;
                    WaveAnalyzerMouseNotificationEvent.yPos = MouseActionDescriptor2.yPos;
                    WaveAnalyzerMouseNotificationEvent.nPressPosInPix = MouseActionDescriptor2.nPressPosInPix;
                    WaveAnalyzerMouseNotificationEvent.nPressPosInMs = MouseActionDescriptor2.nPressPosInMs;
                    if (WaveAnalyzerMouseNotification != null)
                        WaveAnalyzerMouseNotification(this, WaveAnalyzerMouseNotificationEvent);
                    break;

                // The whole LParam is the chunk number, narrowed to short.
                case DjMessages.UM_WAV_CHUNK_SAVED:
                    WavChunkSavedEventArgs WavChunkSavedEvent = new WavChunkSavedEventArgs();
                    WavChunkSavedEvent.nChunkNumber = (short)nLParam;
                    if (WavChunkSaved != null)
                        WavChunkSaved(this, WavChunkSavedEvent);
                    break;

                // Handled entirely inside the control: the recorder is stopped with the true
                // argument and no event is raised. Contrast UM_RECORDING_STOP, which stops with
                // false only when LParam is zero.
                case DjMessages.UM_RECORDING_NEEDS_STOP:
                    DJ.RecorderStop(m_nRecorderIndex, true);
                    break;

                // The line ID is the low half of LParam. The moved-by-code flag is the high half
                // cast to Int16, so it counts only when positive: a high half of 0x0001 sets it,
                // while 0x8000 becomes -32768 and leaves it false. The position is read from the
                // engine for the player in WParam.
                case DjMessages.UM_WAVEANALYZER_LINE_MOVED:
                    WaveAnalyzerLineMovedEventArgs WaveAnalyzerLineMovedEvent = new WaveAnalyzerLineMovedEventArgs();
                    WaveAnalyzerLineMovedEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    Int16 nMovedByCodeFlag = (Int16)((nLParam & 0xFFFF0000) >> 16);
                    WaveAnalyzerLineMovedEvent.bMovedByCode = false;
                    if (nMovedByCodeFlag > 0)
                        WaveAnalyzerLineMovedEvent.bMovedByCode = true;
                    WaveAnalyzerLineMovedEvent.nPosInMs = DJ.WaveformAnalyzerVerticalLineGetPosition((short)nWParam, WaveAnalyzerLineMovedEvent.nUniqueID);
                    if (WaveAnalyzerLineMoved != null)
                        WaveAnalyzerLineMoved.Invoke(this, WaveAnalyzerLineMovedEvent);

                    // The Moving event gets copies of the three values already computed for the
                    // Moved event, so both see the same position and the engine is queried only
                    // once.
                    WaveAnalyzerLineMovingEventArgs WaveAnalyzerLineMovingEvent = new WaveAnalyzerLineMovingEventArgs();
                    WaveAnalyzerLineMovingEvent.nUniqueID = WaveAnalyzerLineMovedEvent.nUniqueID;
                    WaveAnalyzerLineMovingEvent.bMovedByCode = WaveAnalyzerLineMovedEvent.bMovedByCode;
                    WaveAnalyzerLineMovingEvent.nPosInMs = WaveAnalyzerLineMovedEvent.nPosInMs;
                    if (WaveAnalyzerLineMoving != null)
                        WaveAnalyzerLineMoving.Invoke(this, WaveAnalyzerLineMovingEvent);
                    break;

                // Begin, end and reached messages for vertical lines carry only the line ID in the
                // low half of LParam; the position is fetched per message for the player in
                // WParam.
                case DjMessages.UM_WAVEANALYZER_LINE_MOVE_BEGIN:
                    WaveAnalyzerLineEventArgs WaveAnalyzerLineMoveBeginEvent = new WaveAnalyzerLineEventArgs();
                    WaveAnalyzerLineMoveBeginEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    WaveAnalyzerLineMoveBeginEvent.nPosInMs = DJ.WaveformAnalyzerVerticalLineGetPosition((short)nWParam, WaveAnalyzerLineMoveBeginEvent.nUniqueID);
                    if (WaveAnalyzerLineMoveBegin != null)
                        WaveAnalyzerLineMoveBegin.Invoke(this, WaveAnalyzerLineMoveBeginEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_LINE_MOVE_END:
                    WaveAnalyzerLineEventArgs WaveAnalyzerLineMoveEndEvent = new WaveAnalyzerLineEventArgs();
                    WaveAnalyzerLineMoveEndEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    WaveAnalyzerLineMoveEndEvent.nPosInMs = DJ.WaveformAnalyzerVerticalLineGetPosition((short)nWParam, WaveAnalyzerLineMoveEndEvent.nUniqueID);
                    if (WaveAnalyzerLineMoveEnd != null)
                        WaveAnalyzerLineMoveEnd.Invoke(this, WaveAnalyzerLineMoveEndEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_LINE_REACHED:
                    WaveAnalyzerLineEventArgs WaveAnalyzerLineReachedEvent = new WaveAnalyzerLineEventArgs();
                    WaveAnalyzerLineReachedEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    WaveAnalyzerLineReachedEvent.nPosInMs = DJ.WaveformAnalyzerVerticalLineGetPosition((short)nWParam, WaveAnalyzerLineReachedEvent.nUniqueID);
                    if (WaveAnalyzerLineReached != null)
                        WaveAnalyzerLineReached.Invoke(this, WaveAnalyzerLineReachedEvent);
                    break;

                // The window handle arrives as a 32-bit LParam and is widened to IntPtr, so on a
                // 64-bit process only handles that fit in 32 bits come through intact.
                case DjMessages.UM_WAVEANALYZER_PAINT_DONE:
                    WaveAnalyzerPaintDoneEventArgs WaveAnalyzerPaintDoneEvent = new WaveAnalyzerPaintDoneEventArgs();
                    WaveAnalyzerPaintDoneEvent.hWnd = (IntPtr)nLParam;
                    if (WaveAnalyzerPaintDone != null)
                        WaveAnalyzerPaintDone(this, WaveAnalyzerPaintDoneEvent);
                    break;

                case DjMessages.UM_CD_RIPPING_AUTOMATION_START:
                    CdPlayerEventArgs CdRippingAutomationStartedEvent = new CdPlayerEventArgs();
                    CdRippingAutomationStartedEvent.nCdDriveIndex = (short)nWParam;
                    if (CdRippingAutomationStarted != null)
                        CdRippingAutomationStarted(this, CdRippingAutomationStartedEvent);
                    break;

                // Only the low half of LParam is used as the overall percentage; the high half is
                // ignored.
                case DjMessages.UM_CD_RIPPING_AUTOMATION_TOTAL_PERC:
                    CdRippingAutomationTotalPercEventArgs CdRippingAutomationTotalPercEvent = new CdRippingAutomationTotalPercEventArgs();
                    CdRippingAutomationTotalPercEvent.nCdDriveIndex = (short)nWParam;
                    CdRippingAutomationTotalPercEvent.nPercentage = (short)(nLParam & 0xFFFF);
                    if (CdRippingAutomationTotalPerc != null)
                        CdRippingAutomationTotalPerc(this, CdRippingAutomationTotalPercEvent);
                    break;

                // Unlike UM_CD_RIPPING_STOP, completion here comes from the low half of LParam,
                // and any positive low half means completed.
                case DjMessages.UM_CD_RIPPING_AUTOMATION_STOP:
                    CdRippingAutomationStoppedEventArgs CdRippingAutomationStoppedEvent = new CdRippingAutomationStoppedEventArgs();
                    CdRippingAutomationStoppedEvent.nCdDriveIndex = (short)nWParam;
                    if ((nLParam & 0xFFFF) > 0)
                        CdRippingAutomationStoppedEvent.bCompleted = true;
                    else
                        CdRippingAutomationStoppedEvent.bCompleted = false;

                    if (CdRippingAutomationStopped != null)
                        CdRippingAutomationStopped(this, CdRippingAutomationStoppedEvent);
                    break;

                // The whole LParam is the ID of the file that recording has switched to.
                case DjMessages.UM_REC_OUTPUT_FILE_SWITCH:
                    RecordingOutputFileSwitchEventArgs RecordingOutputFileSwitchEvent = new RecordingOutputFileSwitchEventArgs
                    {
                        nFileId = nLParam
                    };

                    if (RecordingOutputFileSwitch != null)
                        RecordingOutputFileSwitch.Invoke(this, RecordingOutputFileSwitchEvent);

                    break;

                // The new state is in the low half of LParam and the data flow in the high half,
                // with the device index in WParam.
                case DjMessages.UM_COREAUDIO_DEVICE_STATE_CHANGED:
                    CoreAudioDeviceStateChangeEventArgs CoreAudioDeviceStateChangeEvent = new CoreAudioDeviceStateChangeEventArgs();
                    CoreAudioDeviceStateChangeEvent.nDeviceIndex = (short)nWParam;
                    CoreAudioDeviceStateChangeEvent.nNewState = (enumCoreAudioDeviceStates)(nLParam & 0xFFFF);
                    CoreAudioDeviceStateChangeEvent.nDataFlow = (enumCoreAudioDataFlows)((nLParam & 0xFFFF0000) >> 16);
                    if (CoreAudioDeviceStateChange != null)
                        CoreAudioDeviceStateChange.Invoke(this, CoreAudioDeviceStateChangeEvent);
                    break;

                case DjMessages.UM_COREAUDIO_DEVICE_ADDED:
                    EventArgs CoreAudioDeviceAddedEvent = new EventArgs();
                    if (CoreAudioDeviceAdded != null)
                        CoreAudioDeviceAdded.Invoke(this, CoreAudioDeviceAddedEvent);
                    break;

                case DjMessages.UM_COREAUDIO_DEVICE_REMOVED:
                    EventArgs CoreAudioDeviceRemovedEvent = new EventArgs();
                    if (CoreAudioDeviceRemoved != null)
                        CoreAudioDeviceRemoved.Invoke(this, CoreAudioDeviceRemovedEvent);
                    break;

                // Same layout as the state-change case, but the low half is the device role rather
                // than a state.
                case DjMessages.UM_COREAUDIO_DEVICE_DEFAULT_CHANGE:
                    CoreAudioDeviceDefaultChangeEventArgs CoreAudioDeviceDefaultChangeEvent = new CoreAudioDeviceDefaultChangeEventArgs();
                    CoreAudioDeviceDefaultChangeEvent.nDeviceIndex = (short)nWParam;
                    CoreAudioDeviceDefaultChangeEvent.nRole = (enumCoreAudioRoles)(nLParam & 0xFFFF);
                    CoreAudioDeviceDefaultChangeEvent.nDataFlow = (enumCoreAudioDataFlows)((nLParam & 0xFFFF0000) >> 16);
                    if (CoreAudioDeviceDefaultChange != null)
                        CoreAudioDeviceDefaultChange.Invoke(this, CoreAudioDeviceDefaultChangeEvent);
                    break;

                // Volume and VU meter changes carry the device index in WParam and the whole
                // LParam as the data flow, with no splitting.
                case DjMessages.UM_COREAUDIO_DEVICE_VOLUME_CHANGE:
                    CoreAudioDeviceEventArgs CoreAudioDeviceVolumeChangeEvent = new CoreAudioDeviceEventArgs();
                    CoreAudioDeviceVolumeChangeEvent.nDeviceIndex = (short)nWParam;
                    CoreAudioDeviceVolumeChangeEvent.nDataFlow = (enumCoreAudioDataFlows)nLParam;
                    if (CoreAudioDeviceVolumeChange != null)
                        CoreAudioDeviceVolumeChange.Invoke(this, CoreAudioDeviceVolumeChangeEvent);
                    break;

                case DjMessages.UM_COREAUDIO_DEVICE_VUMETER_CHANGE:
                    CoreAudioDeviceEventArgs CoreAudioDeviceVuMeterChangeEvent = new CoreAudioDeviceEventArgs();
                    CoreAudioDeviceVuMeterChangeEvent.nDeviceIndex = (short)nWParam;
                    CoreAudioDeviceVuMeterChangeEvent.nDataFlow = (enumCoreAudioDataFlows)nLParam;
                    if (CoreAudioDeviceVuMeterChange != null)
                        CoreAudioDeviceVuMeterChange.Invoke(this, CoreAudioDeviceVuMeterChangeEvent);
                    break;

                // Left and right sizes are read from the engine using WParam as the index. The
                // call's return value is not checked, so the event is raised even if the query
                // fails.
                case DjMessages.UM_RECORDING_SIZE_SPLIT:
                    RecordingSizeSplitEventArgs RecordingSizeSplitEvent = new RecordingSizeSplitEventArgs();
                    DJ.GetRecordingSplitSize((short)nWParam, ref RecordingSizeSplitEvent.nDataSizeLeft, ref RecordingSizeSplitEvent.nDataSizeRight);
                    if (RecordingSizeSplit != null)
                        RecordingSizeSplit.Invoke(this, RecordingSizeSplitEvent);
                    break;

                case DjMessages.UM_AUDIO_EXTRACT_START:
                    EventArgs AudioExtractFromVideoStartEvent = new EventArgs();
                    if (AudioExtractFromVideoStart != null)
                        AudioExtractFromVideoStart.Invoke(this, AudioExtractFromVideoStartEvent);
                    break;

                case DjMessages.UM_AUDIO_EXTRACT_PERC:
                    AudioExtractFromVideoPercEventArgs AudioExtractFromVideoPercEvent = new AudioExtractFromVideoPercEventArgs();
                    AudioExtractFromVideoPercEvent.nPercentage = (short)nLParam;
                    if (AudioExtractFromVideoPerc != null)
                        AudioExtractFromVideoPerc(this, AudioExtractFromVideoPercEvent);
                    break;

                // LParam is first narrowed to Int16, so its low 16 bits are sign-extended before
                // the enum cast. Example: nLParam 0x0000FFFF yields error code -1, not 65535.
                case DjMessages.UM_AUDIO_EXTRACT_DONE:
                    AudioExtractFromVideoDoneEventArgs AudioExtractFromVideoDoneEvent = new AudioExtractFromVideoDoneEventArgs();
                    AudioExtractFromVideoDoneEvent.nResult = (enumErrorCodes)(Int16)nLParam;
                    if (AudioExtractFromVideoDone != null)
                        AudioExtractFromVideoDone.Invoke(this, AudioExtractFromVideoDoneEvent);
                    break;

                // The engine fills both the descriptor and the scroller window handle from the
                // position in LParam. A nonzero return ends processing. It reuses
                // nMouseActionPosition from the analyzer mouse case and declares
                // hWndWaveformScroller, which the manual-scroll case below reuses.
                case DjMessages.UM_WAVESCROLLER_MOUSE_ACTION:
                    nMouseActionPosition = nLParam;
                    IntPtr hWndWaveformScroller = (System.IntPtr)0;
                    MOUSE_ACTION_DESC_2 MouseActionDescriptor = new MOUSE_ACTION_DESC_2();
                    if (DJ.WaveformScrollerMouseActionGet(nMouseActionPosition, MouseActionDescriptor, ref hWndWaveformScroller) != 0)
                        return;

                    WaveScrollerMouseNotificationEventArgs WaveScrollerMouseNotificationEvent = new WaveScrollerMouseNotificationEventArgs();
                    WaveScrollerMouseNotificationEvent.hWndWaveformScroller = hWndWaveformScroller;
                    WaveScrollerMouseNotificationEvent.nAction = (enumMouseActions)MouseActionDescriptor.nAction;
                    WaveScrollerMouseNotificationEvent.nFlags = MouseActionDescriptor.nFlags;
                    WaveScrollerMouseNotificationEvent.xPos = MouseActionDescriptor.xPos;
                    WaveScrollerMouseNotificationEvent.yPos = MouseActionDescriptor.yPos;
                    WaveScrollerMouseNotificationEvent.nPressPosInPix = MouseActionDescriptor.nPressPosInPix;
                    WaveScrollerMouseNotificationEvent.nPressPosInMs = MouseActionDescriptor.nPressPosInMs;
                    if (WaveScrollerMouseNotification != null)
                        WaveScrollerMouseNotification.Invoke(this, WaveScrollerMouseNotificationEvent);
                    break;

                // WParam is the player index and LParam the scroller window handle. The new
                // position is read from the player's current position, not taken from the message.
                case DjMessages.UM_WAVESCROLLER_MANUAL_SCROLL:
                    nPlayerIndex = (short)(nWParam);
                    hWndWaveformScroller = (System.IntPtr)nLParam;
                    WaveScrollerMabualScrollEventArgs WaveScrollerManualScrollEvent = new WaveScrollerMabualScrollEventArgs();
                    WaveScrollerManualScrollEvent.hWndWaveformScroller = hWndWaveformScroller;
                    WaveScrollerManualScrollEvent.nNewPosInMs = DJ.GetCurrentPos(nPlayerIndex);
                    if (WaveScrollerManualScroll != null)
                        WaveScrollerManualScroll.Invoke(this, WaveScrollerManualScrollEvent);
                    break;

                // Same ID and moved-by-code unpacking as the vertical line-moved case, reusing its
                // nMovedByCodeFlag variable, but start and end positions are read through the
                // graphic-item position query. That query's return value is not checked.
                case DjMessages.UM_WAVEANALYZER_HORZLINE_MOVED:
                    WaveAnalyzerHorzLineMovingEventArgs WaveAnalyzerHorzLineMovingEvent = new WaveAnalyzerHorzLineMovingEventArgs();
                    WaveAnalyzerHorzLineMovingEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    nMovedByCodeFlag = (Int16)((nLParam & 0xFFFF0000) >> 16);
                    WaveAnalyzerHorzLineMovingEvent.bMovedByCode = false;
                    if (nMovedByCodeFlag > 0)
                        WaveAnalyzerHorzLineMovingEvent.bMovedByCode = true;
                    DJ.WaveformAnalyzerGraphicItemPositionGet((short)nWParam, WaveAnalyzerHorzLineMovingEvent.nUniqueID, ref WaveAnalyzerHorzLineMovingEvent.nStartPosInMs, ref WaveAnalyzerHorzLineMovingEvent.nEndPosInMs);
                    if (WaveAnalyzerHorzLineMoving != null)
                        WaveAnalyzerHorzLineMoving.Invoke(this, WaveAnalyzerHorzLineMovingEvent);
                    break;

                // The horizontal-line begin, end, reached and left messages, and the two
                // wave-range messages after them, share one layout: the item ID is in the low half
                // of LParam and the start and end positions are fetched for the player in WParam.
                case DjMessages.UM_WAVEANALYZER_HORZLINE_MOVE_BEGIN:
                    WaveAnalyzerHorzLineEventArgs WaveAnalyzerHorzLineMoveBeginEvent = new WaveAnalyzerHorzLineEventArgs();
                    WaveAnalyzerHorzLineMoveBeginEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    DJ.WaveformAnalyzerGraphicItemPositionGet((short)nWParam, WaveAnalyzerHorzLineMoveBeginEvent.nUniqueID, ref WaveAnalyzerHorzLineMoveBeginEvent.nStartPosInMs, ref WaveAnalyzerHorzLineMoveBeginEvent.nEndPosInMs);
                    if (WaveAnalyzerHorzLineMoveBegin != null)
                        WaveAnalyzerHorzLineMoveBegin.Invoke(this, WaveAnalyzerHorzLineMoveBeginEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_HORZLINE_MOVE_END:
                    WaveAnalyzerHorzLineEventArgs WaveAnalyzerHorzLineMoveEndEvent = new WaveAnalyzerHorzLineEventArgs();
                    WaveAnalyzerHorzLineMoveEndEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    DJ.WaveformAnalyzerGraphicItemPositionGet((short)nWParam, WaveAnalyzerHorzLineMoveEndEvent.nUniqueID, ref WaveAnalyzerHorzLineMoveEndEvent.nStartPosInMs, ref WaveAnalyzerHorzLineMoveEndEvent.nEndPosInMs);
                    if (WaveAnalyzerHorzLineMoveEnd != null)
                        WaveAnalyzerHorzLineMoveEnd.Invoke(this, WaveAnalyzerHorzLineMoveEndEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_HORZLINE_REACHED:
                    WaveAnalyzerHorzLineEventArgs WaveAnalyzerHorzLineReachedEvent = new WaveAnalyzerHorzLineEventArgs();
                    WaveAnalyzerHorzLineReachedEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    DJ.WaveformAnalyzerGraphicItemPositionGet((short)nWParam, WaveAnalyzerHorzLineReachedEvent.nUniqueID, ref WaveAnalyzerHorzLineReachedEvent.nStartPosInMs, ref WaveAnalyzerHorzLineReachedEvent.nEndPosInMs);
                    if (WaveAnalyzerHorzLineReached != null)
                        WaveAnalyzerHorzLineReached.Invoke(this, WaveAnalyzerHorzLineReachedEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_HORZLINE_LEAVED:
                    WaveAnalyzerHorzLineEventArgs WaveAnalyzerHorzLineLeavedEvent = new WaveAnalyzerHorzLineEventArgs();
                    WaveAnalyzerHorzLineLeavedEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    DJ.WaveformAnalyzerGraphicItemPositionGet((short)nWParam, WaveAnalyzerHorzLineLeavedEvent.nUniqueID, ref WaveAnalyzerHorzLineLeavedEvent.nStartPosInMs, ref WaveAnalyzerHorzLineLeavedEvent.nEndPosInMs);
                    if (WaveAnalyzerHorzLineLeaved != null)
                        WaveAnalyzerHorzLineLeaved.Invoke(this, WaveAnalyzerHorzLineLeavedEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_WAVERANGE_REACHED:
                    WaveAnalyzerWaveRangeEventArgs WaveAnalyzerWaveRangeReachedEvent = new WaveAnalyzerWaveRangeEventArgs();
                    WaveAnalyzerWaveRangeReachedEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    DJ.WaveformAnalyzerGraphicItemPositionGet((short)nWParam, WaveAnalyzerWaveRangeReachedEvent.nUniqueID, ref WaveAnalyzerWaveRangeReachedEvent.nStartPosInMs, ref WaveAnalyzerWaveRangeReachedEvent.nEndPosInMs);
                    if (WaveAnalyzerWaveRangeReached != null)
                        WaveAnalyzerWaveRangeReached.Invoke(this, WaveAnalyzerWaveRangeReachedEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_WAVERANGE_LEAVED:
                    WaveAnalyzerWaveRangeEventArgs WaveAnalyzerWaveRangeLeavedEvent = new WaveAnalyzerWaveRangeEventArgs();
                    WaveAnalyzerWaveRangeLeavedEvent.nUniqueID = (short)(nLParam & 0xFFFF);
                    DJ.WaveformAnalyzerGraphicItemPositionGet((short)nWParam, WaveAnalyzerWaveRangeLeavedEvent.nUniqueID, ref WaveAnalyzerWaveRangeLeavedEvent.nStartPosInMs, ref WaveAnalyzerWaveRangeLeavedEvent.nEndPosInMs);
                    if (WaveAnalyzerWaveRangeLeaved != null)
                        WaveAnalyzerWaveRangeLeaved.Invoke(this, WaveAnalyzerWaveRangeLeavedEvent);
                    break;

                // The descriptor's nAction field is reported as the mouse button. The item type is
                // then fetched separately by ID and starts at zero, so if the type query leaves it
                // untouched the event reports type zero. A nonzero return from the descriptor
                // query ends processing first.
                case DjMessages.UM_WAVEANALYZER_GRAPHITEM_CLICK:
                    nPlayerIndex = (short)(nWParam);
                    nMouseActionPosition = nLParam;
                    MOUSE_ACTION_DESC_3 MouseActionDescriptor3 = new MOUSE_ACTION_DESC_3();
                    if (DJ.WaveformAnalyzerMouseActionGet3(nPlayerIndex, nMouseActionPosition, MouseActionDescriptor3) != 0)
                        return;

                    WaveAnalyzerGraphItemClickEventArgs WaveAnalyzerGraphItemClickEvent = new WaveAnalyzerGraphItemClickEventArgs();
                    WaveAnalyzerGraphItemClickEvent.nButton = (enumMouseButtons)MouseActionDescriptor3.nAction;
                    WaveAnalyzerGraphItemClickEvent.nUniqueID = MouseActionDescriptor3.nUniqueIdGraphItem;
                    WaveAnalyzerGraphItemClickEvent.nFlags = MouseActionDescriptor3.nFlags;
                    WaveAnalyzerGraphItemClickEvent.nUniqueID = MouseActionDescriptor3.nUniqueIdGraphItem;
                    WaveAnalyzerGraphItemClickEvent.xPos = MouseActionDescriptor3.xPos;
                    WaveAnalyzerGraphItemClickEvent.yPos = MouseActionDescriptor3.yPos;
                    short nGraphicItemType = 0;
                    DJ.WaveformAnalyzerGraphicItemGetType((short)nWParam, WaveAnalyzerGraphItemClickEvent.nUniqueID, ref nGraphicItemType);
                    WaveAnalyzerGraphItemClickEvent.nGraphicItemType = (enumGraphicItemType)nGraphicItemType;
                    if (WaveAnalyzerGraphicItemClick != null)
                        WaveAnalyzerGraphicItemClick.Invoke(this, WaveAnalyzerGraphItemClickEvent);
                    break;

                // Same steps as the single-click case, with its own descriptor object, but raised
                // as the double-click event. It reuses the nPlayerIndex, nMouseActionPosition and
                // nGraphicItemType variables declared in earlier cases.
                case DjMessages.UM_WAVEANALYZER_GRAPHITEM_DBLCLICK:
                    nPlayerIndex = (short)(nWParam);
                    nMouseActionPosition = nLParam;
                    MOUSE_ACTION_DESC_3 MouseActionDescriptorDblClick = new MOUSE_ACTION_DESC_3();
                    if (DJ.WaveformAnalyzerMouseActionGet3(nPlayerIndex, nMouseActionPosition, MouseActionDescriptorDblClick) != 0)
                        return;

                    WaveAnalyzerGraphItemClickEventArgs WaveAnalyzerGraphItemDblClickEvent = new WaveAnalyzerGraphItemClickEventArgs();
                    WaveAnalyzerGraphItemDblClickEvent.nButton = (enumMouseButtons)MouseActionDescriptorDblClick.nAction;
                    WaveAnalyzerGraphItemDblClickEvent.nUniqueID = MouseActionDescriptorDblClick.nUniqueIdGraphItem;
                    WaveAnalyzerGraphItemDblClickEvent.nFlags = MouseActionDescriptorDblClick.nFlags;
                    WaveAnalyzerGraphItemDblClickEvent.nUniqueID = MouseActionDescriptorDblClick.nUniqueIdGraphItem;
                    WaveAnalyzerGraphItemDblClickEvent.xPos = MouseActionDescriptorDblClick.xPos;
                    WaveAnalyzerGraphItemDblClickEvent.yPos = MouseActionDescriptorDblClick.yPos;
                    nGraphicItemType = 0;
                    DJ.WaveformAnalyzerGraphicItemGetType((short)nWParam, WaveAnalyzerGraphItemDblClickEvent.nUniqueID, ref nGraphicItemType);
                    WaveAnalyzerGraphItemDblClickEvent.nGraphicItemType = (enumGraphicItemType)nGraphicItemType;
                    if (WaveAnalyzerGraphicItemDblClick != null)
                        WaveAnalyzerGraphicItemDblClick.Invoke(this, WaveAnalyzerGraphItemDblClickEvent);
                    break;

                case DjMessages.UM_RECORDER_SOUNDCLOSED:
                    EventArgs SoundClosedEvent = new EventArgs();
                    if (SoundClosed != null)
                        SoundClosed.Invoke(this, SoundClosedEvent);
                    break;

                // WParam is a player index and LParam the failing read position in bytes. Track,
                // drive and millisecond position are read back from the engine's ripping info for
                // that player; the drive index comes back as Int32 and is narrowed to short.
                case DjMessages.UM_CD_ERROR:
                    short nCdErrorPlayerIndex = (short)(nWParam);
                    int nCdErrorReadPosition = nLParam;
                    CdDriveReadErrorEventArgs CdDriveReadErrorEvent = new CdDriveReadErrorEventArgs();
                    CdDriveReadErrorEvent.nPositionInBytes = nCdErrorReadPosition;
                    Int32 nInt32CdDriveIndex = 0;
                    DJ.CdRippingInfoGet(nCdErrorPlayerIndex, ref CdDriveReadErrorEvent.nCdTrackIndex, ref nInt32CdDriveIndex, ref CdDriveReadErrorEvent.nPositionInMs);
                    CdDriveReadErrorEvent.nCdDriveIndex = (short)nInt32CdDriveIndex;
                    if (CdDriveReadError != null)
                        CdDriveReadError.Invoke(this, CdDriveReadErrorEvent);
                    break;

                // WParam is the player index and LParam the new speed. The ripping info query is
                // used here to learn the drive index for the event.
                case DjMessages.UM_CD_SPEED_CHANGE:
                    short nCdSpeedPlayerIndex = (short)(nWParam);
                    int nSpeedCd = nLParam;
                    CdDriveSpeedChangeEventArgs CdDriveSpeedChangeEvent = new CdDriveSpeedChangeEventArgs();
                    Int32 nCdDriveIndex = 0;
                    Int16 nCdTrackIndex = 0;
                    Int32 nReadPosInMs = 0;
                    DJ.CdRippingInfoGet(nCdSpeedPlayerIndex, ref nCdTrackIndex, ref nCdDriveIndex, ref nReadPosInMs);
                    CdDriveSpeedChangeEvent.nCdDriveIndex = (short)nCdDriveIndex;
                    CdDriveSpeedChangeEvent.nNewSpeed = nSpeedCd;
                    if (CdDriveSpeedChange != null)
                        CdDriveSpeedChange.Invoke(this, CdDriveSpeedChangeEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_SPECTRAL_START:
                    EventArgs WaveAnalyzerSpectralViewStartEvent = new EventArgs();
                    if (WaveAnalyzerSpectralViewStart != null)
                        WaveAnalyzerSpectralViewStart.Invoke(this, WaveAnalyzerSpectralViewStartEvent);
                    break;

                case DjMessages.UM_WAVEANALYZER_SPECTRAL_PERC:
                    WaveAnalyzerSpectralViewPercEventArgs WaveAnalyzerSpectralViewPercEvent = new WaveAnalyzerSpectralViewPercEventArgs();
                    WaveAnalyzerSpectralViewPercEvent.nPercentage = (short)(nLParam);
                    if (WaveAnalyzerSpectralViewPerc != null)
                        WaveAnalyzerSpectralViewPerc.Invoke(this, WaveAnalyzerSpectralViewPercEvent);
                    break;

                // The whole LParam is the spectral-view result code; the zip operation messages
                // below follow the same start, percentage and result layout.
                case DjMessages.UM_WAVEANALYZER_SPECTRAL_STOP:
                    WaveAnalyzerSpectralViewDoneEventArgs WaveAnalyzerSpectralViewDoneEvent = new WaveAnalyzerSpectralViewDoneEventArgs();
                    WaveAnalyzerSpectralViewDoneEvent.nResult = (enumErrorCodes)(nLParam);
                    if (WaveAnalyzerSpectralViewDone != null)
                        WaveAnalyzerSpectralViewDone.Invoke(this, WaveAnalyzerSpectralViewDoneEvent);
                    break;

                case DjMessages.UM_ZIP_OPERATION_START:
                    EventArgs ZipOperationStartEvent = new EventArgs();
                    if (ZipOperationStart != null)
                        ZipOperationStart.Invoke(this, ZipOperationStartEvent);
                    break;

                case DjMessages.UM_ZIP_OPERATION_PERC:
                    ZipOperationPercEventArgs ZipOperationPercEvent = new ZipOperationPercEventArgs();
                    ZipOperationPercEvent.nPercentage = (short)(nLParam);
                    if (ZipOperationPerc != null)
                        ZipOperationPerc.Invoke(this, ZipOperationPercEvent);
                    break;

                case DjMessages.UM_ZIP_OPERATION_STOP:
                    ZipOperationDoneEventArgs ZipOperationDoneEvent = new ZipOperationDoneEventArgs();
                    ZipOperationDoneEvent.nResult = (enumErrorCodes)(nLParam);
                    if (ZipOperationDone != null)
                        ZipOperationDone.Invoke(this, ZipOperationDoneEvent);
                    break;

                // Downloader messages identify the session by the whole WParam, passed through
                // unnarrowed as nUniqueId.
                case DjMessages.UM_DOWNLOADER_SESSION_COMPLETED:
                    DownloaderEventArgs DownloaderSessionCompletedEvent = new DownloaderEventArgs();
                    DownloaderSessionCompletedEvent.nUniqueId = nWParam;
                    if (DownloaderSessionCompleted != null)
                        DownloaderSessionCompleted.Invoke(this, DownloaderSessionCompletedEvent);
                    break;

                // The engine error code is the low half of LParam, sign-extended through Int16.
                // For local or remote file failures the high half is a cause value. The two
                // timeouts get a cause of zero, and any other code also gets zero but sets the
                // flag that reinterprets the full LParam below.
                case DjMessages.UM_DOWNLOADER_SESSION_FAILED:
                    DownloaderSessionFailedEventArgs DownloaderSessionFailedEvent = new DownloaderSessionFailedEventArgs();
                    DownloaderSessionFailedEvent.nUniqueId = nWParam;
                    DownloaderSessionFailedEvent.nDjErrorCode = (enumErrorCodes)(Int16)(nLParam & 0xFFFF);
                    Boolean bReportDownloadFailureToApplication = false;
                    switch (DownloaderSessionFailedEvent.nDjErrorCode)
                    {
                        case enumErrorCodes.ERR_DOWNLOADER_LOCAL_FILE_FAILURE:
                            DownloaderSessionFailedEvent.nExceptionCause = (Int16)((nLParam & 0xFFFF0000) >> 16);
                            break;

                        case enumErrorCodes.ERR_DOWNLOADER_REMOTE_FILE_FAILURE:
                            DownloaderSessionFailedEvent.nExceptionCause = (Int16)((nLParam & 0xFFFF0000) >> 16);
                            break;

                        case enumErrorCodes.ERR_DOWNLOADER_CONNECTION_TIMEOUT:
                            DownloaderSessionFailedEvent.nExceptionCause = 0;
                            break;

                        case enumErrorCodes.ERR_DOWNLOADER_DATA_TIMEOUT:
                            DownloaderSessionFailedEvent.nExceptionCause = 0;
                            break;

                        default:
                            DownloaderSessionFailedEvent.nExceptionCause = 0;
                            bReportDownloadFailureToApplication = true;
                            break;
                    }

                    // For codes outside the four listed, the whole 32-bit LParam is kept as
                    // nWinSdkErrorCode and compared, as an unsigned value, with three known codes.
                    // The external-stop code raises DownloaderSessionStopped and returns at once,
                    // so no failure event fires and DownloaderSessionStop is not called. The other
                    // two codes replace nDjErrorCode with URL-not-found or file-not-found. Any
                    // other value leaves the codes as they are.
                    if (bReportDownloadFailureToApplication)
                    {
                        DownloaderSessionFailedEvent.nWinSdkErrorCode = nLParam;

                        const UInt32 nDownloaderExternalStopErrorCode = 0x80004004;
                        const UInt32 nError404UrlNotFound = 0x800C0005;
                        const UInt32 nError2xxButFileNotFound = 0x800C0006;

                        switch ((UInt32)DownloaderSessionFailedEvent.nWinSdkErrorCode)
                        {
                            case nDownloaderExternalStopErrorCode:
                                DownloaderEventArgs DownloaderSessionStoppedEvent = new DownloaderEventArgs();
                                DownloaderSessionStoppedEvent.nUniqueId = nWParam;
                                if (DownloaderSessionStopped != null)
                                    DownloaderSessionStopped.Invoke(this, DownloaderSessionStoppedEvent);
                                return;

                            case nError404UrlNotFound:
                                DownloaderSessionFailedEvent.nDjErrorCode = enumErrorCodes.ERR_DOWNLOADER_URL_NOT_FOUND;
                                break;

                            case nError2xxButFileNotFound:
                                DownloaderSessionFailedEvent.nDjErrorCode = enumErrorCodes.ERR_DOWNLOADER_FILE_NOT_FOUND;
                                break;
                        }
                    }

                    // Every failure that gets this far is reported first and then the session is
                    // stopped with its ID, so handlers run while the session still exists in the
                    // engine.
                    if (DownloaderSessionFailed != null)
                        DownloaderSessionFailed.Invoke(this, DownloaderSessionFailedEvent);

                    DJ.DownloaderSessionStop(DownloaderSessionFailedEvent.nUniqueId);
                    break;

                // The whole LParam is the progress percentage, narrowed to Int16.
                case DjMessages.UM_DOWNLOADER_SESSION_PROGRESS:
                    DownloaderSessionProgressEventArgs DownloaderSessionProgressEvent = new DownloaderSessionProgressEventArgs();
                    DownloaderSessionProgressEvent.nUniqueId = nWParam;
                    DownloaderSessionProgressEvent.nProgressPerc = (Int16)(nLParam);
                    if (DownloaderSessionProgress != null)
                        DownloaderSessionProgress.Invoke(this, DownloaderSessionProgressEvent);
                    break;

                case DjMessages.UM_DOWNLOADER_SESSION_STARTED:
                    DownloaderEventArgs DownloaderSessionStartedEvent = new DownloaderEventArgs();
                    DownloaderSessionStartedEvent.nUniqueId = nWParam;
                    if (DownloaderSessionStarted != null)
                        DownloaderSessionStarted.Invoke(this, DownloaderSessionStartedEvent);
                    break;

                // The message carries no values; volume level and mute state are read for session
                // 0, so this event always reports that session whatever triggered the message.
                case DjMessages.UM_COREAUDIO_SESSION_VOLUME_CHANGE:
                    CoreAudioSessionVolumeChangeEventArgs CoreAudioSessionVolumeChangeEvent = new CoreAudioSessionVolumeChangeEventArgs();
                    DJ.GetSessionVolume(0, ref CoreAudioSessionVolumeChangeEvent.fVolumeLevel);
                    DJ.GetSessionMute(0, ref CoreAudioSessionVolumeChangeEvent.bMute);
                    if (CoreAudioSessionVolumeChange != null)
                        CoreAudioSessionVolumeChange.Invoke(this, CoreAudioSessionVolumeChangeEvent);
                    break;

                // The layout is the reverse of the state-change case: data flow is in the low half
                // and the part index in the high half. The device index is the whole WParam, not
                // narrowed to short.
                case DjMessages.UM_COREAUDIO_DEVICE_PART_CHANGE:
                    CoreAudioDevicePartVolumeChangeEventArgs CoreAudioDevicePartVolumeChangeEvent = new CoreAudioDevicePartVolumeChangeEventArgs();
                    CoreAudioDevicePartVolumeChangeEvent.nDeviceIndex = nWParam;
                    CoreAudioDevicePartVolumeChangeEvent.nDataFlow = (enumCoreAudioDataFlows)(nLParam & 0xFFFF);
                    CoreAudioDevicePartVolumeChangeEvent.nPartIndex = (int)((nLParam & 0xFFFF0000) >> 16);
                    if (CoreAudioDevicePartVolumeChange != null)
                        CoreAudioDevicePartVolumeChange.Invoke(this, CoreAudioDevicePartVolumeChangeEvent);
                    break;

                // The file of the player in WParam is re-analyzed before MetaTagChanged is raised,
                // so the analysis call has finished before any handler runs.
                case DjMessages.UM_METATAGCHANGED:
                    {
                        DJ.AnalyzeFile((short)nWParam);
                        EventArgs MetaTagChangedEvent = new EventArgs();
                        if (MetaTagChanged != null)
                            MetaTagChanged.Invoke(this, MetaTagChangedEvent);
                        break;
                    }

                // Only messages that no case matches reach the base handler, including WM_DESTROY
                // after the teardown at the top.
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
