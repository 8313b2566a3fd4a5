using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;	// this enables the hiding of a method in VB.NET

namespace AudioSoundRecorder
{
    /// <summary>
    /// Waveform analyzer of a recorder instance: displays the sound waveform inside a parent window,
    /// manages zoom, selection, graphic items and settings, and renders waveform bitmaps.
    /// </summary>
    public class WaveformAnalyzer
    {

        /// <summary>
        /// Set only through Init; every call in this class dereferences it, so calling any method
        /// before Init throws a NullReferenceException.
        /// </summary>
        AudioSoundRecorder m_recorder;

        /// <summary>Create a new analyzer object.</summary>
        public WaveformAnalyzer()
        {

        }

        /// <summary>
        /// Must run before any other member is used, because all of them go through the recorder
        /// passed here.
        /// </summary>
        internal void Init(AudioSoundRecorder sender)
        {
            m_recorder = sender;
        }


        /// <summary>
        /// Create the new empty WaveformAnalyzer instance.
        /// </summary>
        /// <param name="hWndParent">Specifies the parent window handle (Form, etc.) of the control.</param>
        /// <param name="nLeft">Specifies left offset in pixels (of the parent, not screen).</param>
        /// <param name="nTop">Specifies top offset in pixels (of the parent, not screen).</param>
        /// <param name="nWidth">Specifies width in pixels of the control.</param>
        /// <param name="nHeight">Specifies height in pixels of the control.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes Create(IntPtr hWndParent, int nLeft, int nTop, int nWidth, int nHeight)
        {

            // The control's parent back color is read here, so m_recorder.Parent must be set
            // before Create is called, or this line throws.
            int nParentBackColor = m_recorder.ColorToInt(( m_recorder.Parent ).BackColor);
            // Each recorder's analyzer is addressed in the engine by its recorder index plus 1000.
            // Every method in this class sends the same offset, so all calls for one recorder
            // reach the same engine object. The result is also kept in m_errorLast so callers can
            // read it later.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerCreateDotNet((short)(m_recorder.m_nRecorderIndex + 1000), hWndParent, nLeft, nTop, nWidth, nHeight, nParentBackColor) );
            return m_recorder.m_errorLast;

        }

        /// <summary>
        /// Overload for callers with no parent control to read: the background color is given
        /// directly, and the call is otherwise the same as the other Create.
        /// </summary>
        public enumErrorCodes Create(IntPtr hWndParent, int nLeft, int nTop, int nWidth, int nHeight, Color colorParentBackColor)
        {
            // ColorToInt turns the managed Color into the integer form the engine expects. The
            // same conversion is used for every color sent in this class.
            int nParentBackColor = m_recorder.ColorToInt(colorParentBackColor);
            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerCreateDotNet((short)(m_recorder.m_nRecorderIndex + 1000), hWndParent, nLeft, nTop, nWidth, nHeight, nParentBackColor));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Reassigns new position and size of the window.
        /// </summary>
        /// <param name="nLeft">Use for specify left position.</param>
        /// <param name="nTop">Use for specify top position.</param>
        /// <param name="nWidth">Use for specify width.</param>
        /// <param name="nHeight">Use for specify height.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes Move(int nLeft, int nTop, int nWidth, int nHeight)
        {
            // Coordinates are in pixels relative to the parent window, matching the coordinates
            // given to Create.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerMove((short)(m_recorder.m_nRecorderIndex + 1000), nLeft, nTop, nWidth, nHeight));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Show or hide the analyzer.
        /// </summary>
        /// <param name="bShow">Use bShow = true to Make visible, bShow = false to Make invisible</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes Show(bool bShow)
        {
            // Only the analyzer window's visibility changes; the analyzer and its settings stay as
            // they are.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerShow((short)(m_recorder.m_nRecorderIndex + 1000), bShow));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Destroy the analyzer object.
        /// </summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes Destroy()
        {
            // After Destroy, the engine calls below that use the same index act on an analyzer
            // that no longer exists, so Create has to be called again before using them.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerDestroy((short)(m_recorder.m_nRecorderIndex + 1000)));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Refresh the screen picture.
        /// </summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes Refresh()
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerRefresh((short)(m_recorder.m_nRecorderIndex + 1000)));
            return m_recorder.m_errorLast;
        }


        /// <summary>Analyze full sound waveform of the loaded file.</summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes AnalyzeFullSound()
        {
            // The engine reads the whole loaded sound here. AnalyzeAbort can stop the work before
            // it finishes.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerAnalyzeSound((short)(m_recorder.m_nRecorderIndex + 1000)));
            return m_recorder.m_errorLast;
        }


        /// <summary>Cancel analyzing the sound waveform.</summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes AnalyzeAbort()
        {
            // Sends to CancelAnalyseSoundWaveform, the counterpart of the analysis started by
            // AnalyzeFullSound.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.CancelAnalyseSoundWaveform((short)(m_recorder.m_nRecorderIndex + 1000)));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Creates sound waveform on sized bitmap.
        /// </summary>
        /// <param name="nStartPos">Starting sample position. nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified).</param>
        /// <param name="nEndPos">Ending sample position.</param>
        /// <param name="nBitmapWidth">Bitmap width.</param>
        /// <param name="nBitmapHeight">Bitmap height.</param>
        /// <param name="nWaveformType">Waveform type.</param>
        /// <param name="strPathname">Stores bitmap in a file if strPathname is not empty.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes CreateFileBitmapView(int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, enumWaveformTypes nWaveformType, String strPathname)
        {

            // The second argument to CheckUnicodePathname is true for files this class writes and
            // false for files it reads, throughout this class.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);

            // The result is kept in a local first and copied to m_errorLast only after the zero
            // test. Both branches end with the same value in m_errorLast.
            enumErrorCodes retVal = ( enumErrorCodes )( m_recorder.DJ.CreateSoundWaveformOnSizedBitmap((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos, nBitmapWidth, nBitmapHeight, (short)nWaveformType, strPathname));
            // Zero is stored as ERR_NOERROR rather than as a cast of zero. Any other value is
            // passed on as it came.
            if (retVal == 0) 
            {
                // On success the error is set explicitly, so a code left from an earlier call
                // cannot remain.
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                return m_recorder.m_errorLast;

            }
            else
            {
                m_recorder.m_errorLast = retVal;
                return m_recorder.m_errorLast;
            }

        }


        /// <summary>
        /// Creates sound waveform on sized bitmap and stores it in internal memory.
        /// </summary>
        /// <param name="nStartPos">Starting sample position. nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified).</param>
        /// <param name="nEndPos">Ending sample position.</param>
        /// <param name="nBitmapWidth">Bitmap width.</param>
        /// <param name="nBitmapHeight">Bitmap height.</param>
        /// <returns>Bitmap handle when success, NULL otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public IntPtr CreateMemoryBitmapView(int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, enumWaveformTypes nWaveformType)
        {

            // An empty pathname asks the engine to keep the bitmap in memory instead of writing a
            // file. GetSoundWaveformBitmap then fetches it.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.CreateSoundWaveformOnSizedBitmap((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos, nBitmapWidth, nBitmapHeight, (short)nWaveformType, ""));

            // The handle is only fetched when drawing succeeded; otherwise a zero handle is
            // returned and the cause stays in m_errorLast.
            if (m_recorder.m_errorLast != 0) 
            {
                return ( IntPtr )0;
            }
            else
            {
                // The engine returns the handle as an integer, and it is cast to IntPtr here.
                return ( IntPtr )( m_recorder.DJ.GetSoundWaveformBitmap((short)(m_recorder.m_nRecorderIndex + 1000)));
            }


        }


        /// <summary>Returns width in pixels for the specified range.</summary>
        /// <returns>Width in pixels, or a negative error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public int GetBitmapViewWidth(int nStartPos, int nEndPos)
        {

            // Unlike BitmapViewGetWidth, this passes the raw result on and does not update
            // m_errorLast, so a negative error here leaves the earlier code in place.
            return m_recorder.DJ.GetSoundWaveformPeaksNumForRange((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos);

        }


        /// <summary>Remove all buffers from memory used to keep imported data from the loaded file. Not required to use by the user.
        /// Can save memory when too much big wave files are imported into the analyzer.</summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes FreeMemory()
        {
            // Only the engine's imported-data buffers are released. The analyzer itself stays
            // alive and can analyze the sound again.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerFreeMemory((short)(m_recorder.m_nRecorderIndex + 1000)));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets the displayed waveform range.
        /// </summary>
        /// <param name="nBeginPosInMs">Use for get the range begin position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Use for get the range end position (in milliseconds).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes GetDisplayRange(ref int nBeginPosInMs, ref int nEndPosInMs)
        {

            // Both values come back in milliseconds through the ref parameters; what they hold
            // when the call fails depends on the engine.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGetDisplayRange((short)(m_recorder.m_nRecorderIndex + 1000), ref nBeginPosInMs, ref nEndPosInMs));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets the displayed waveform range.
        /// </summary>
        /// <param name="nBeginPosInMs">The desired range begin position (in milliseconds).</param>
        /// <param name="nEndPosInMs">The desired range end position (in milliseconds).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SetDisplayRange(int nBeginPosInMs, int nEndPosInMs)
        {
            // Positions are in milliseconds, unlike the bitmap methods, which take sample
            // positions.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetDisplayRange((short)(m_recorder.m_nRecorderIndex + 1000), nBeginPosInMs, nEndPosInMs));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets the selected waveform range.
        /// </summary>
        /// <param name="bSelectionAvailable">Use for get availability of the selected waveform range.</param>
        /// <param name="nBeginPosInMs">Use for get the selection begin position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Use for get the selection end position (in milliseconds).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes GetSelection(ref bool bSelectionAvailable, ref int nBeginPosInMs, ref int nEndPosInMs)
        {

            // bSelectionAvailable reports whether a selection exists; the begin and end values
            // only mean something when it is true.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGetSelection((short)(m_recorder.m_nRecorderIndex + 1000), ref bSelectionAvailable, ref nBeginPosInMs, ref nEndPosInMs));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets the selected waveform range.
        /// </summary>
        /// <param name="bSelectionAvailable">Use for make available/unavailable the selected waveform range.</param>
        /// <param name="nBeginPosInMs">Use for set the selection begin position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Use for set the selection end position (in milliseconds).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SetSelection(bool bSelectionAvailable, int nBeginPosInMs, int nEndPosInMs)
        {
            // With bSelectionAvailable false, the selection is cleared, whatever begin and end
            // values are passed.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetSelection((short)(m_recorder.m_nRecorderIndex + 1000), bSelectionAvailable, nBeginPosInMs, nEndPosInMs));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets the displayed waveform width.
        /// </summary>
        /// <param name="nWidthInMs">Use for get the displayed range (in milliseconds).</param>
        /// <param name="nWidthInPixels">Use for get the displayed picture size (in pixels).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes GetDisplayWidth(ref int nWidthInMs, ref int nWidthInPixels)
        {

            // Returns both the time span shown and its size in pixels, so callers can work out the
            // scale. For example, 10000 ms over 1000 pixels is 10 ms per pixel.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGetDisplayWidth((short)(m_recorder.m_nRecorderIndex + 1000), ref nWidthInMs, ref nWidthInPixels));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Scrolls displayed picture to the left or to the right, keeping current picture size.
        /// </summary>
        /// <param name="nPixels">Specifies pixels to scroll the picture (positive to the left, negative to the right).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes Scroll(int nPixels)
        {
            // The sign picks the direction: positive values scroll to the left, negative to the
            // right. The zoom level does not change.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerScroll((short)(m_recorder.m_nRecorderIndex + 1000), nPixels));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Zooms to the selected range, if any.
        /// </summary>
        /// <param name="bRemoveSelectionAfterZoom">Specifies if to remove the selected waveform range after zooming.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes ZoomToSelection(bool bRemoveSelectionAfterZoom)
        {
            // The engine decides what happens when there is no selection.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerZoomToSelection((short)(m_recorder.m_nRecorderIndex + 1000), bRemoveSelectionAfterZoom));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Zooms to the full sound width.
        /// </summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes ZoomToFullSound()
        {
            // Shows the whole sound in the window and drops the current zoom.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerZoomToFullSound((short)(m_recorder.m_nRecorderIndex + 1000)));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Zooms in with the predefined zoom factor.
        /// </summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes ZoomIn()
        {
            // 0 selects zoom in and 1 selects zoom out, per the enum named in the trailing
            // comment. ZoomOut uses the other value.
            int nZoomIn = 0;	// enum enumWaveAnalyzerZoomDirection
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerZoom((short)(m_recorder.m_nRecorderIndex + 1000), nZoomIn));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Zooms out with the predefined zoom factor.
        /// </summary>
        /// <returns>Error code.</returns>
        public enumErrorCodes ZoomOut()
        {
            // 1 selects zoom out; this has to stay different from the 0 used by ZoomIn.
            int nZoomOut = 1;	// enum enumWaveAnalyzerZoomDirection
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerZoom((short)(m_recorder.m_nRecorderIndex + 1000), nZoomOut));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets tracker cursors.
        /// </summary>
        /// <param name="nCursorMode">Use for specify the tracker mode.</param>
        /// <param name="hCursorResize">Use for specify the resize tracker cursor handle.</param>
        /// <param name="hCursorPan">Use for specify the pan tracker cursor handle.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SetTrackerCursors(enumTrackerCursorModes nCursorMode, IntPtr hCursorResize, IntPtr hCursorPan)
        {

            // The cursor mode is narrowed to short, which is the width the engine's call takes.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetCursors((short)(m_recorder.m_nRecorderIndex + 1000), (short)nCursorMode, hCursorResize, hCursorPan));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Gets the analyzer settings.
        /// </summary>
        /// <param name="settings">Reference to the returned data buffer.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes GetGraphicalSettings(ref WAVEFORM_ANALYZER_SETTINGS settings)
        {

            // Color channels are reused for each color below. GetRGB overwrites all three every
            // time, so no value carries over from one color to the next.
            int nR;
            int nG;
            int nB;
            // The engine fills a flat structure that uses integers for colors and shorts for
            // flags; it is translated field by field into the public struct below.
            AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL();

            // The fields are converted below even when this call fails. The caller must check the
            // returned code before trusting settings.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGetSettings((short)(m_recorder.m_nRecorderIndex + 1000), ref dllSettings));

            // convert colors
            settings.bAppearance3d = dllSettings.bAppearance3d == 1 ? true : false;
            // Each engine color is split into RGB and rebuilt with alpha 255, so every color read
            // here is opaque, whatever alpha it was set with.
            int nValue = dllSettings.colorWaveLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWaveLine = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorWaveBackground;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWaveBackground = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorWavePositionLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWavePositionLine = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorWavePlaybackLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWavePlaybackLine = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorRulersBackground;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorRulersBackground = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorRulersLines;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorRulersLines = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorRulersText;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorRulersText = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorScrollbarsBackground;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorScrollbarsBackground = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorScrollbarsThumb;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorScrollbarsThumb = Color.FromArgb(255, nR, nG, nB);
            // Flags count as true only for the value 1. Any other non-zero value becomes false.
            if (dllSettings.bRulerAmplitudeVisibleLeft == 1)
            {
                settings.bRulerAmplitudeVisibleLeft = true;
            }
            else
            {
                settings.bRulerAmplitudeVisibleLeft = false;
            }
            if (dllSettings.bRulerAmplitudeVisibleRight == 1)
            {
                settings.bRulerAmplitudeVisibleRight = true;
            }
            else
            {
                settings.bRulerAmplitudeVisibleRight = false;
            }
            if (dllSettings.bRulerTimeVisibleTop == 1)
            {
                settings.bRulerTimeVisibleTop = true;
            }
            else
            {
                settings.bRulerTimeVisibleTop = false;
            }
            if (dllSettings.bRulerTimeVisibleBottom == 1)
            {
                settings.bRulerTimeVisibleBottom = true;
            }
            else
            {
                settings.bRulerTimeVisibleBottom = false;
            }
            // Repeats the bRulerTimeVisibleBottom conversion above with the same source and
            // target, so the result is unchanged.
            if (dllSettings.bRulerTimeVisibleBottom == 1)
            {
                settings.bRulerTimeVisibleBottom = true;
            }
            else
            {
                settings.bRulerTimeVisibleBottom = false;
            }
            if (dllSettings.bScrollbarVisibleTop == 1)
            {
                settings.bScrollbarVisibleTop = true;
            }
            else
            {
                settings.bScrollbarVisibleTop = false;
            }
            if (dllSettings.bScrollbarVisibleBottom == 1)
            {
                settings.bScrollbarVisibleBottom = true;
            }
            else
            {
                settings.bScrollbarVisibleBottom = false;
            }
            // Enum values are cast without range checks, so a value the engine sends outside the
            // enum's range reaches the caller unchanged.
            settings.nResolution = (enumAnalyzerResolutions)dllSettings.nResolution;
            settings.fZoomFactor = dllSettings.fZoomFactor;
            settings.nStereoVisualizationMode = (enumWaveformStereoModes)dllSettings.nStereoVisualizationMode;
            settings.nWavePositionLineType = (enumWaveformLineModes)dllSettings.nWavePositionLineType;
            settings.nWavePlaybackLineType = (enumWaveformLineModes)dllSettings.nWavePlaybackLineType;
            if (dllSettings.bWavePlaybackLineVisible == 1)
            {
                settings.bWavePlaybackLineVisible = true;
            }
            else
            {
                settings.bWavePlaybackLineVisible = false;
            }
            // Returns the code from the engine call, not one from the conversions.
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Gets the analyzer settings.
        /// </summary>
        /// <param name="settings">Reference to the returned data buffer.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes GetGraphicalSettings2(ref WAVEFORM_ANALYZER_SETTINGS_2 settings)
        {

            int nR;
            int nG;
            int nB;
            // The second settings structure has the fields of the first plus vertical zoom, extra
            // colors, scale type and redraw flag. It is read through the separate Settings2 engine
            // call.
            AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL_2 dllSettings = new AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL_2();

            // As in GetGraphicalSettings, the conversion runs even on failure, so the result code
            // must be checked first.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGetSettings2((short)(m_recorder.m_nRecorderIndex + 1000), ref dllSettings));

            // convert colors
            settings.bAppearance3d = dllSettings.bAppearance3d == 1 ? true : false;
            int nValue = dllSettings.colorWaveLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWaveLine = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorWaveBackground;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWaveBackground = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorWavePositionLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWavePositionLine = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorWavePlaybackLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorWavePlaybackLine = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorRulersBackground;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorRulersBackground = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorRulersLines;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorRulersLines = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorRulersText;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorRulersText = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorScrollbarsBackground;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorScrollbarsBackground = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorScrollbarsThumb;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorScrollbarsThumb = Color.FromArgb(255, nR, nG, nB);
            if (dllSettings.bRulerAmplitudeVisibleLeft == 1)
            {
                settings.bRulerAmplitudeVisibleLeft = true;
            }
            else
            {
                settings.bRulerAmplitudeVisibleLeft = false;
            }
            if (dllSettings.bRulerAmplitudeVisibleRight == 1)
            {
                settings.bRulerAmplitudeVisibleRight = true;
            }
            else
            {
                settings.bRulerAmplitudeVisibleRight = false;
            }
            if (dllSettings.bRulerTimeVisibleTop == 1)
            {
                settings.bRulerTimeVisibleTop = true;
            }
            else
            {
                settings.bRulerTimeVisibleTop = false;
            }
            if (dllSettings.bRulerTimeVisibleBottom == 1)
            {
                settings.bRulerTimeVisibleBottom = true;
            }
            else
            {
                settings.bRulerTimeVisibleBottom = false;
            }
            // Repeats the conversion just above with no change in effect.
            if (dllSettings.bRulerTimeVisibleBottom == 1)
            {
                settings.bRulerTimeVisibleBottom = true;
            }
            else
            {
                settings.bRulerTimeVisibleBottom = false;
            }
            if (dllSettings.bScrollbarVisibleTop == 1)
            {
                settings.bScrollbarVisibleTop = true;
            }
            else
            {
                settings.bScrollbarVisibleTop = false;
            }
            if (dllSettings.bScrollbarVisibleBottom == 1)
            {
                settings.bScrollbarVisibleBottom = true;
            }
            else
            {
                settings.bScrollbarVisibleBottom = false;
            }
            settings.nResolution = (enumAnalyzerResolutions)dllSettings.nResolution;
            // This version splits the single zoom factor into horizontal and vertical factors; the
            // vertical one is copied further below.
            settings.fHorizontalZoomFactor = dllSettings.fHorizontalZoomFactor;
            settings.nStereoVisualizationMode = (enumWaveformStereoModes)dllSettings.nStereoVisualizationMode;
            settings.nWavePositionLineType = (enumWaveformLineModes)dllSettings.nWavePositionLineType;
            settings.nWavePlaybackLineType = (enumWaveformLineModes)dllSettings.nWavePlaybackLineType;
            if (dllSettings.bWavePlaybackLineVisible == 1)
            {
                settings.bWavePlaybackLineVisible = true;
            }
            else
            {
                settings.bWavePlaybackLineVisible = false;
            }
            settings.fVerticalZoomFactor = dllSettings.fVerticalZoomFactor;
            nValue = dllSettings.colorVolumeLevelLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorVolumeLevelLine = Color.FromArgb(255, nR, nG, nB);
            nValue = dllSettings.colorTimeLine;
            m_recorder.GetRGB(nValue, out nR, out nG, out nB);
            settings.colorTimeLine = Color.FromArgb(255, nR, nG, nB);
            if (dllSettings.bUseHalfColorsForPeaks == 1)
            {
                settings.bUseHalfColorsForPeaks = true;
            }
            else
            {
                settings.bUseHalfColorsForPeaks = false;
            }
            settings.nScaleType = (enumVolumeScales)dllSettings.nScaleType;
            if (dllSettings.bInvalidateAll == 1)
            {
                settings.bInvalidateAll = true;
            }
            else
            {
                settings.bInvalidateAll = false;
            }
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets the analyzer settings.
        /// </summary>
        /// <param name="settings">Reference to the returned data buffer.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes SetGraphicalSettings(WAVEFORM_ANALYZER_SETTINGS settings)
        {
            // Starts from a new structure, so every field the engine reads must be set below; an
            // unset field goes to the engine as zero.
            AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL();

            // true is sent as 1 and false as 0, matching the value 1 that the getters test for.
            dllSettings.bAppearance3d = settings.bAppearance3d == true ? ( short )1 : ( short )0;
            dllSettings.colorWaveLine = m_recorder.ColorToInt(settings.colorWaveLine);
            dllSettings.colorWaveBackground = m_recorder.ColorToInt(settings.colorWaveBackground);
            dllSettings.colorWavePositionLine = m_recorder.ColorToInt(settings.colorWavePositionLine);
            dllSettings.colorWavePlaybackLine = m_recorder.ColorToInt(settings.colorWavePlaybackLine);
            dllSettings.colorRulersBackground = m_recorder.ColorToInt(settings.colorRulersBackground);
            dllSettings.colorRulersLines = m_recorder.ColorToInt(settings.colorRulersLines);
            dllSettings.colorRulersText = m_recorder.ColorToInt(settings.colorRulersText);
            dllSettings.colorScrollbarsBackground = m_recorder.ColorToInt(settings.colorScrollbarsBackground);
            dllSettings.colorScrollbarsThumb = m_recorder.ColorToInt(settings.colorScrollbarsThumb);
            dllSettings.bRulerAmplitudeVisibleLeft = settings.bRulerAmplitudeVisibleLeft == true ? ( short )1 : ( short )0;
            dllSettings.bRulerAmplitudeVisibleRight = settings.bRulerAmplitudeVisibleRight == true ? ( short )1 : ( short )0;
            dllSettings.bRulerTimeVisibleTop = settings.bRulerTimeVisibleTop == true ? ( short )1 : ( short )0;
            dllSettings.bRulerTimeVisibleBottom = settings.bRulerTimeVisibleBottom == true ? ( short )1 : ( short )0;
            dllSettings.bScrollbarVisibleTop = settings.bScrollbarVisibleTop == true ? ( short )1 : ( short )0;
            dllSettings.bScrollbarVisibleBottom = settings.bScrollbarVisibleBottom == true ? ( short )1 : ( short )0;
            dllSettings.nResolution = (int)settings.nResolution;
            // The zoom factor is sent unchanged, with no range check here.
            dllSettings.fZoomFactor = settings.fZoomFactor;
            dllSettings.nStereoVisualizationMode = (int)settings.nStereoVisualizationMode;
            dllSettings.nWavePositionLineType = (int)settings.nWavePositionLineType;
            dllSettings.nWavePlaybackLineType = (int)settings.nWavePlaybackLineType;
            dllSettings.bWavePlaybackLineVisible = settings.bWavePlaybackLineVisible == true ? ( short )1 : ( short )0;

            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetSettings((short)(m_recorder.m_nRecorderIndex + 1000), ref dllSettings));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the analyzer settings.
        /// </summary>
        /// <param name="settings">Reference to the returned data buffer.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes SetGraphicalSettings2(WAVEFORM_ANALYZER_SETTINGS_2 settings)
        {
            // All fields of the second layout are filled, so any field left out would reach the
            // engine as zero.
            AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL_2 dllSettings = new AdjMmsEngWrapper.WAVEFORM_ANALYZER_SETTINGS_DLL_2();

            dllSettings.bAppearance3d = settings.bAppearance3d == true ? ( short )1 : ( short )0;
            dllSettings.colorWaveLine = m_recorder.ColorToInt(settings.colorWaveLine);
            dllSettings.colorWaveBackground = m_recorder.ColorToInt(settings.colorWaveBackground);
            dllSettings.colorWavePositionLine = m_recorder.ColorToInt(settings.colorWavePositionLine);
            dllSettings.colorWavePlaybackLine = m_recorder.ColorToInt(settings.colorWavePlaybackLine);
            dllSettings.colorRulersBackground = m_recorder.ColorToInt(settings.colorRulersBackground);
            dllSettings.colorRulersLines = m_recorder.ColorToInt(settings.colorRulersLines);
            dllSettings.colorRulersText = m_recorder.ColorToInt(settings.colorRulersText);
            dllSettings.colorScrollbarsBackground = m_recorder.ColorToInt(settings.colorScrollbarsBackground);
            dllSettings.colorScrollbarsThumb = m_recorder.ColorToInt(settings.colorScrollbarsThumb);
            dllSettings.bRulerAmplitudeVisibleLeft = settings.bRulerAmplitudeVisibleLeft == true ? ( short )1 : ( short )0;
            dllSettings.bRulerAmplitudeVisibleRight = settings.bRulerAmplitudeVisibleRight == true ? ( short )1 : ( short )0;
            dllSettings.bRulerTimeVisibleTop = settings.bRulerTimeVisibleTop == true ? ( short )1 : ( short )0;
            dllSettings.bRulerTimeVisibleBottom = settings.bRulerTimeVisibleBottom == true ? ( short )1 : ( short )0;
            dllSettings.bScrollbarVisibleTop = settings.bScrollbarVisibleTop == true ? ( short )1 : ( short )0;
            dllSettings.bScrollbarVisibleBottom = settings.bScrollbarVisibleBottom == true ? ( short )1 : ( short )0;
            dllSettings.nResolution = (int)settings.nResolution;
            dllSettings.fHorizontalZoomFactor = settings.fHorizontalZoomFactor;
            dllSettings.nStereoVisualizationMode = (int)settings.nStereoVisualizationMode;
            dllSettings.nWavePositionLineType = (int)settings.nWavePositionLineType;
            dllSettings.nWavePlaybackLineType = (int)settings.nWavePlaybackLineType;
            dllSettings.bWavePlaybackLineVisible = settings.bWavePlaybackLineVisible == true ? ( short )1 : ( short )0;
            dllSettings.fVerticalZoomFactor = settings.fVerticalZoomFactor;
            dllSettings.colorVolumeLevelLine = m_recorder.ColorToInt(settings.colorVolumeLevelLine);
            dllSettings.colorTimeLine = m_recorder.ColorToInt(settings.colorTimeLine);
            dllSettings.bUseHalfColorsForPeaks = settings.bUseHalfColorsForPeaks == true ? ( short )1 : ( short )0;
            dllSettings.nScaleType = (int)settings.nScaleType;
            // The redraw flag is sent together with the other settings in the same call.
            dllSettings.bInvalidateAll = settings.bInvalidateAll == true ? ( short )1 : ( short )0;

            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetSettings2((short)(m_recorder.m_nRecorderIndex + 1000), ref dllSettings));
            return m_recorder.m_errorLast;
        }



        /// <summary>
        /// Enables/disables mouse selection.
        /// </summary>
        /// <param name="bEnable">Specifies if the mouse selection is enabled.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes MouseSelectionEnable(bool bEnable)
        {
            // Only mouse selection is affected; SetSelection still sets a selection from code.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerEnableSelection((short)(m_recorder.m_nRecorderIndex + 1000), bEnable));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Adds a vertical line.
        /// The ID is a reference for showing/hiding or moving the line.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <param name="nPosition">Line position.</param>
        /// <param name="color">Line color.</param>
        /// <param name="nMode">Line mode.</param>
        /// <param name="nWidth">Line width.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineAdd(short nUniqueId, int nPosition, Color color, enumWaveformLineModes nMode, short nWidth)
        {

            // The line ID is chosen by the caller and used later to show, move or remove this
            // line. Each line needs its own ID.
            int nLineColor = m_recorder.ColorToInt(color);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineAdd((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, nPosition, nLineColor, (short)nMode, nWidth));
            return m_recorder.m_errorLast;

        }

        /// <summary>
        /// Sets property for the 'vertical line' specified by 'nUniqueId'. 
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <param name="color">Line color.</param>
        /// <param name="nMode">Line mode.</param>
        /// <param name="nWidth">Line width.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineParamsSet(short nUniqueId, Color color, enumWaveformLineModes nMode, short nWidth)
        {

            // Only color, mode and width change here; the position is set separately with
            // VerticalLineSetPosition.
            int nColorLine = m_recorder.ColorToInt(color);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineSetParams((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, nColorLine, (short)nMode, nWidth));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Removes specified vertical line
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineRemove(short nUniqueId)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineRemove((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Gets the current graphical position of the specified vertical line.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <returns>Position when non-negative, otherwise error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public int VerticalLineGetPosition(short nUniqueId)
        {
            // The engine returns either a position (zero or more) or an error code (negative) in
            // the same integer.
            int nRetVal = m_recorder.DJ.WaveformAnalyzerVerticalLineGetPosition((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId);
            // Zero is a valid position, so the test is >= 0, not > 0.
            if (nRetVal >= 0)
            {
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                return nRetVal;
            }
            else
            {
                // On failure the negative code is stored and also returned, so the caller must
                // treat a negative result as an error, not a position.
                m_recorder.m_errorLast = (enumErrorCodes)nRetVal;
                return (int)m_recorder.m_errorLast;
            }

        }

        /// <summary>
        /// Sets the desired graphical position of the specified vertical line.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineSetPosition(short nUniqueId, int nPosition)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineSetPosition((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, nPosition));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Sets specified vertical line visibility.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineShow(short nUniqueId, bool bShow)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineShow((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, bShow));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Sets background picture from file.
        /// </summary>
        /// <param name="strPathname">Specifies file name of the image to be displayed in the back of the wave.</param>
        /// <param name="nMode">Specifies how the picture will be drawn in the background.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SetBackPictureFromFile(String strPathname, enumBitmapModes nMode)
        {
            // False marks the path as one that is read, not written.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, false);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetBackPictureFromFile((short)(m_recorder.m_nRecorderIndex + 1000), strPathname, (short)nMode));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets background picture from handle.
        /// </summary>
        /// <param name="hBitmap">Specifies bitmap handle to be displayed in the back of the wave.</param>
        /// <param name="nMode">Specifies how the picture will be drawn in the background.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SetBackPictureFromHandle(IntPtr hBitmap, enumBitmapModes nMode)
        {
            // The handle is narrowed to int for the engine. On 64-bit processes this can cut off
            // the upper bits of the handle.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetBackPictureFromHandle((short)(m_recorder.m_nRecorderIndex + 1000), ( int )hBitmap, (short)nMode));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets vertical zoom of the Waveform Analyzer.
        /// </summary>
        /// <param name="nZoomPercentage">Specifies vertical zoom (in percents).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SetVerticalZoomFactor(short nZoomPercentage)
        {
            // The zoom is given in percent, for example 200 for double height.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetVerticalZoomFactor((short)(m_recorder.m_nRecorderIndex + 1000), nZoomPercentage));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets a specified wave analyzer rectangle.
        /// </summary>
        /// <param name="nIdRectangle">A rectangle to be returned.</param>
        /// <param name="nIdSecondary">A secondary specification of a rectangle.</param>
        /// <param name="nLeft">Use to get a specified left coordinate (in pixels).</param>
        /// <param name="nTop">Use to get a specified top coordinate (in pixels).</param>
        /// <param name="nWidth">Use to get a specified width (in pixels).</param>
        /// <param name="nHeight">Use to get a specified height (in pixels).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes GetRectangle(enumWaveAnalyzerRectangles nIdRectangle, short nIdSecondary, ref int nLeft, ref int nTop, ref int nWidth, ref int nHeight)
        {
            // nIdSecondary narrows which rectangle is meant within nIdRectangle; the engine
            // decides how it is used.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGetRectangle((short)(m_recorder.m_nRecorderIndex + 1000), (short)nIdRectangle, nIdSecondary, ref nLeft, ref nTop, ref nWidth, ref nHeight));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets the minimumal and the maximal waveform peak levels within the specified time range.
        /// </summary>
        /// <param name="nBeginPosInMs">Specifies the start position for values retrieving (in milliseconds).</param>
        /// <param name="nEndPosInMs">Specifies the end position for values retrieving (in milliseconds).</param>
        /// <param name="fPeakMin">Use for get the minimum value.</param>
        /// <param name="fPeakMax">Use for get the maximum value.</param>
        /// <param name="nWaveformType">Specifies the waveform type.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes GetMinMaxPeakLevelsForRange(int nBeginPosInMs, int nEndPosInMs, ref float fPeakMin, ref float fPeakMax, enumWaveformTypes nWaveformType)
        {
            // Positions are in milliseconds; the minimum and maximum come back through the float
            // refs.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetSoundWaveformMinMaxPeakLevelsForRange((short)(m_recorder.m_nRecorderIndex + 1000), nBeginPosInMs, nEndPosInMs, ref fPeakMin, ref fPeakMax, (short)nWaveformType));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Enables mouse interaction with vertical lines.
        /// </summary>
        /// <param name="bEnable">Specifies if to activate the functionality.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineMouseMoveEnable(bool bEnable)
        {
            // Applies only to vertical lines. GraphicItemsMouseMoveEnable handles the other
            // graphic items by mask.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerEnableVertLineMouseMove((short)(m_recorder.m_nRecorderIndex + 1000), bEnable));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Creates bitmap view to file.
        /// </summary>
        /// <param name="nStartPos">Starting sample position. nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified).</param>
        /// <param name="nEndPos">Ending sample position.</param>
        /// <param name="nBitmapWidth">Bitmap width.</param>
        /// <param name="nBitmapHeight">Bitmap height.</param>
        /// <param name="nWaveformType">Waveform type.</param>
        /// <param name="strPathname">Stores bitmap in a file if strPathname is not empty.</param>
        /// <param name="nFormat">Specifies a type of the image to be saved.</param>
        /// <param name="nFormatParameter">Provides picture format specific parameter (used for JPG and GIF formats, otherwise zero can be specified).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes BitmapViewSaveToFile(int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, enumWaveformTypes nWaveformType, String strPathname, enumGraphicFormats nFormat, int nFormatParameter)
        {
            // Path is one to be written, as the true argument marks.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);

            // Uses the extended engine call that also takes the image format and its parameter.
            // The simpler CreateFileBitmapView call has no format choice.
            enumErrorCodes retVal = ( enumErrorCodes )( m_recorder.DJ.CreateSoundWaveformOnSizedBitmap2((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos, nBitmapWidth, nBitmapHeight, (short)nWaveformType, strPathname, (short)nFormat, nFormatParameter));
            if (retVal == 0)
            {
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                return m_recorder.m_errorLast;
            }
            else
            {
                m_recorder.m_errorLast = retVal;
                return m_recorder.m_errorLast;
            }


        }

        /// <summary>
        /// Creates bitmap view to memory.
        /// </summary>
        /// <param name="nStartPos">Starting sample position. nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified).</param>
        /// <param name="nEndPos">Ending sample position.</param>
        /// <param name="nBitmapWidth">Bitmap width.</param>
        /// <param name="nBitmapHeight">Bitmap height.</param>
        /// <param name="nWaveformType">Waveform type.</param>
        /// <returns>Bitmap handle when success, NULL otherwise.</returns>
        public IntPtr BitmapViewSaveToMemory(int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, enumWaveformTypes nWaveformType)
        {
            // The same steps as CreateMemoryBitmapView: the empty path keeps the picture in
            // memory, and the handle is read only after success.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.CreateSoundWaveformOnSizedBitmap((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos, nBitmapWidth, nBitmapHeight, (short)nWaveformType, ""));

            if (m_recorder.m_errorLast != 0)
            {
                return ( IntPtr )0;
            }
            else
            {
                return ( IntPtr )( m_recorder.DJ.GetSoundWaveformBitmap((short)(m_recorder.m_nRecorderIndex + 1000)));
            }



        }


        /// <summary>
        /// Sets a position line width.
        /// </summary>
        /// <param name="nWidthInPixels">Specifies width in pixels of the position line.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes PositionLineWidthSet(int nWidthInPixels)
        {
            // The width is narrowed to short, so values above 32767 wrap around before reaching
            // the engine.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetPositionLineWidth((short)(m_recorder.m_nRecorderIndex + 1000), (short)(nWidthInPixels)));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Sets a playback line width.
        /// </summary>
        /// <param name="nWidthInPixels">Specifies width in pixels of the playback line.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes PlaybackLineWidthSet(int nWidthInPixels)
        {
            // Same narrowing to short as the position line width.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetPlaybackLineWidth((short)(m_recorder.m_nRecorderIndex + 1000), (short)( nWidthInPixels )));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Adds a named vertical line.
        /// The ID is a reference for showing/hiding, moving or naming the line.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <param name="strFriendlyName">Line name.</param>
        /// <param name="nPosition">Line position.</param>
        /// <param name="color">Line color.</param>
        /// <param name="nMode">Line mode.</param>
        /// <param name="nWidth">Line width.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineAddWithName(short nUniqueId, String strFriendlyName, int nPosition, Color color, enumWaveformLineModes nMode, short nWidth)
        {
            int nColorLine = m_recorder.ColorToInt(color);
            // The name is passed as a .NET string; marshaling is set by the engine's declaration.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineAddWithName((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, strFriendlyName, nPosition, nColorLine, (short)nMode, nWidth));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Gets the name of the specified vertical line.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <returns>Line name, or empty string on error.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public String VerticalLineNameGet(short nUniqueId)
        {

            // Fixed buffer of 1024 characters, and the same size is passed, so longer names get
            // cut to what fits.
            char[] strFriendlyName = new char[1024];
            short nRetVal = m_recorder.DJ.WaveformAnalyzerVerticalLineGetName((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, strFriendlyName, 1024);

            if (nRetVal == 0)
            {
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                // The whole buffer is turned into a string; the zero characters left after the
                // name are cut, then whitespace is trimmed.
                return new string(strFriendlyName).TrimEnd('\0').Trim();

            }
            else
            {
                // On failure, an empty string is returned and the reason is in m_errorLast. An
                // empty name therefore does not tell failure from an empty line name.
                m_recorder.m_errorLast = (enumErrorCodes)nRetVal;
                return "";
            }

        }


        /// <summary>
        /// Sets a name of the specified vertical line.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <param name="strFriendlyName">Line name.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLineNameSet(short nUniqueId, String strFriendlyName)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineSetName((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, strFriendlyName));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Saves all vertical lines into a specified XML file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to save into.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLinesSave(String strPathname)
        {
            // Saves the vertical lines only; graphic items have their own save, GraphicItemsSave.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLinesSave((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Loads all vertical lines from the specified XML file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to load from.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes VerticalLinesLoad(String strPathname)
        {
            // Loads vertical lines only; the path is checked as one to read.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, false);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLinesLoad((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Enables or disables Waveform Analyzer's scrollbars during audio playback.
        /// </summary>
        /// <param name="bEnable">Specifies if to show Waveform Analyzer's scrollbars (when they're configured to be shown at all).</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes EnableScrollbarsDuringPlayback(bool bEnable)
        {
            // Scrollbars still show only if the settings allow them at all, as the parameter note
            // says.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.EnableScrollbarsDuringPlayback((short)(m_recorder.m_nRecorderIndex + 1000), bEnable));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Draws the wave into the specified HDC.
        /// </summary>
        /// <param name="hDC">Device context to draw onto.</param>
        /// <param name="nPosLeft">Specifies left position of drawing area.</param>
        /// <param name="nPosTop">Specifies top position of drawing area.</param>
        /// <param name="nWidth">Specifies width of drawing area.</param>
        /// <param name="nHeight">Specifies height of the drawing area.</param>
        /// <param name="nWaveformStereoMode">Specifies how the stereo waveform will be displayed.</param>
        /// <param name="bUseHalfColorsForPeaks">Specifies if to draw peaks in half colors.</param>
        /// <param name="bShowMaskedGraphicItems">Specifies which graphic items will be displayed.</param>
        /// <param name="nStartPos">Specifies start position (in milliseconds) of waveform.</param>
        /// <param name="nEndPos">Specifies end position (in milliseconds) of waveform.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes BitmapViewDrawToHdc(IntPtr hDC, int nPosLeft, int nPosTop, int nWidth, int nHeight, enumWaveformStereoModes nWaveformStereoMode, Boolean bUseHalfColorsForPeaks, Boolean bShowMaskedGraphicItems, int nStartPos, int nEndPos)
        {
            // The DC handle is narrowed to int, as with the other handle passes in this class.
            // Positions here are in milliseconds.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.DrawWaveformOnHDC((short)(m_recorder.m_nRecorderIndex + 1000), ( int )hDC, nPosLeft, nPosTop, nWidth, nHeight, (short)nWaveformStereoMode, bUseHalfColorsForPeaks, bShowMaskedGraphicItems, nStartPos, nEndPos));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Sets the graphic items mask which is used for managing graphic items in bitmap view mode
        /// or for drawing onto HDC.
        /// </summary>
        /// <param name="nGraphicItemsMask">Bit mask of flags (see AA_WFAnalyzerGraphicItemsMask).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes BitmapViewGraphicItemsMaskSet(enumGraphicItemMaskValues nGraphicItemsMask)
        {
            // The same engine call as SnapshotViewGraphicItemsMaskSet, so one mask governs both
            // the bitmap view and the snapshot view.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsMaskSet((short)(m_recorder.m_nRecorderIndex + 1000), ( int )nGraphicItemsMask));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Adds a vertical line in bitmap view mode.
        /// The ID is a reference for showing/hiding or moving the line.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <param name="nPosition">Line position.</param>
        /// <param name="color">Line color.</param>
        /// <param name="nMode">Line mode.</param>
        /// <param name="nWidth">Line width.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes BitmapViewVerticalLineAdd(int nUniqueId, int nPosition, Color color, enumWaveformLineModes nMode, int nWidth)
        {
            int nLineColor = m_recorder.ColorToInt(color);
            // ID and width come in as int but are narrowed to short for the engine, so values
            // outside the short range wrap around.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineAdd((short)(m_recorder.m_nRecorderIndex + 1000), (short)nUniqueId, nPosition, nLineColor, (short)nMode, (short)nWidth));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Removes specified vertical line in bitmap view mode.
        /// </summary>
        /// <param name="nUniqueId">Line ID.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes BitmapViewVerticalLineRemove(short nUniqueId)
        {
            // Same engine call as VerticalLineRemove.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerVerticalLineRemove((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Returns width in pixels for specified range in bitmap view mode.
        /// </summary>
        /// <param name="nStartPos">Starting sample position.</param>
        /// <param name="nEndPos">Ending sample position.</param>
        /// <returns>When non-negative, it returns width in pixels. When negative, method fails with error code.</returns>
        public int BitmapViewGetWidth(int nStartPos, int nEndPos)
        {

            // The result holds either a width or an error, as with VerticalLineGetPosition; only
            // negative values are errors.
            int nRetVal = m_recorder.DJ.GetSoundWaveformPeaksNumForRange((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos);
            if (nRetVal >= 0)
            {
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                return nRetVal;
            }
            else
            {
                m_recorder.m_errorLast = (enumErrorCodes)nRetVal;
                // The negative code is returned as an int, so callers tell the two apart by sign.
                return (int)m_recorder.m_errorLast;
            }

        }

        /// <summary>
        /// Adds a vertical line. 
        /// </summary>
        /// <param name="strFriendlyName">Specifies line name or type.</param>
        /// <param name="nPositionInMs">Specifies line position (in milliseconds).</param>
        /// <param name="color">Specifies the line color.</param>
        /// <param name="nMode">Specifies the line type.</param>
        /// <param name="nWidth">Specifies the line width (in pixels).</param>
        /// <param name="nReserved">Reserved for later use.</param>
        /// <returns>Returns a unique id for the added line.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public short GraphicItemVerticalLineAdd(String strFriendlyName, int nPositionInMs, Color color, enumWaveformLineModes nMode, short nWidth, short nReserved)
        {
            // Cleared first, because m_errorLast changes only if the add fails. Without this, a
            // code from an earlier call would remain after a success.
            m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
            int nLineColor = m_recorder.ColorToInt(color);
            // The engine returns the new item's ID, with 0 meaning failure. The cause is then read
            // with GetLastError.
            short retVal = m_recorder.DJ.WaveformAnalyzerGraphicItemVerticalLineAdd((short)(m_recorder.m_nRecorderIndex + 1000), strFriendlyName, nPositionInMs, nLineColor, (short)nMode, nWidth, nReserved);
            if (retVal == 0)
            {
                // The error is taken from the engine's last-error state, because the return value
                // only carries the ID.
                m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetLastError());
            }
            return retVal;
        }


        /// <summary>
        /// Adds a vertical line. 
        /// </summary>
        /// <param name="strFriendlyName">Specifies line name or type.</param>
        /// <param name="strDescription">Specifies line description (or empty string).</param>
        /// <param name="nPositionInMs">Specifies line position (in milliseconds).</param>
        /// <param name="settings">Specifies line settings.</param>
        public short GraphicItemVerticalLineAdd(String strFriendlyName, String strDescription, int nPositionInMs, WANALYZER_VERTICAL_LINE settings)
        {

            // The extended form sends the style as a structure and also takes a description.
            AdjMmsEngWrapper.WANALYZER_VERTICAL_LINE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_VERTICAL_LINE_DLL();

            // Cleared before the call for the same reason as in the simpler overload.
            m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;

            dllSettings.color = m_recorder.ColorToInt(settings.color);
            dllSettings.nDashStyle = (int)settings.nDashStyle;
            dllSettings.nWidth = settings.nWidth;
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nHighCap = (int)settings.nHighCap;
            dllSettings.nLowCap = (int)settings.nLowCap;
            dllSettings.nDashCap = (int)settings.nDashCap;


            // Zero again means the add failed, and the reason is read with GetLastError.
            short retVal = m_recorder.DJ.WaveformAnalyzerGraphicItemVerticalLineAddEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                     strFriendlyName,
                                                                     strDescription,
                                                                     nPositionInMs,
                                                                     ref dllSettings);
            if (retVal == 0)
            {
                m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetLastError());
            }
            return retVal;
        }


        /// <summary>
        /// Sets the line parameters for a vertical line.
        /// </summary>
        /// <param name="nUniqueId">Specifies line ID.</param>
        /// <param name="color">Specifies the line color.</param>
        /// <param name="nMode">Specifies the line type.</param>
        /// <param name="nWidth">Specifies the line width (in pixels).</param>
        /// <param name="nReserved">Reserved for later use.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes GraphicItemVerticalLineParamsSet(short nUniqueID, Color color, enumWaveformLineModes nMode, short nWidth, short nReserved)
        {

            int nLineColor = m_recorder.ColorToInt(color);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemVerticalLineSetParams((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, nLineColor, (short)nMode, nWidth, nReserved));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the line parameters for a vertical line.
        /// </summary>
        /// <param name="nUniqueId">Specifies line ID.</param>
        /// <param name="settings">Specifies line settings.</param>
        public enumErrorCodes GraphicItemVerticalLineParamsSet(short nUniqueID, WANALYZER_VERTICAL_LINE settings)
        {

            AdjMmsEngWrapper.WANALYZER_VERTICAL_LINE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_VERTICAL_LINE_DLL();

            dllSettings.color = m_recorder.ColorToInt(settings.color);
            dllSettings.nDashStyle = (int)settings.nDashStyle;
            dllSettings.nWidth = settings.nWidth;
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nHighCap = (int)settings.nHighCap;
            dllSettings.nLowCap = (int)settings.nLowCap;
            dllSettings.nDashCap = (int)settings.nDashCap;

            // Replaces all the style fields of the line at once, so fields left unset in settings
            // go to the engine as their defaults.
            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemVerticalLineSetParamsEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                        nUniqueID,
                                                                        ref dllSettings));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Returns line parameters for a vertical line.
        /// </summary>
        /// <param name="nUniqueId">Specifies line ID.</param>
        /// <param name="settings">Returns line settings.</param>
        public enumErrorCodes GraphicItemVerticalLineParamsGet(short nUniqueID, ref WANALYZER_VERTICAL_LINE settings)
        {

            AdjMmsEngWrapper.WANALYZER_VERTICAL_LINE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_VERTICAL_LINE_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemVerticalLineGetParamsEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                      nUniqueID,
                                                                      ref dllSettings));
            // Returns before conversion on failure, so settings keeps what the caller passed in.
            // The older getters do not do this.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            // IntToColor writes the color straight into the ref field.
            m_recorder.IntToColor(dllSettings.color, ref settings.color);
            settings.nDashStyle = (enumWaveformLineDashStyles)dllSettings.nDashStyle;
            settings.nWidth = dllSettings.nWidth;
            settings.nTranspFactor = dllSettings.nTranspFactor;
            settings.nHighCap = (enumLineCaps)dllSettings.nHighCap;
            settings.nLowCap = (enumLineCaps)dllSettings.nLowCap;
            settings.nDashCap = (enumLineDashCaps)dllSettings.nDashCap;

            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Adds a horizontal line. 
        /// </summary>
        /// <param name="strFriendlyName">Specifies line name or type.</param>
        /// <param name="nStartPosInMs">Specifies line start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Specifies line end position (in milliseconds).</param>
        /// <param name="color">Specifies the line color.</param>
        /// <param name="nHeadlineType">Specifies the line type.</param>
        /// <param name="nChannel">Specifies channel of the horizontal line.</param>
        /// <param name="nHeightInPix">Specifies the waveform height (in pixels).</param>
        /// <param name="nVertPosInPerc">Specifies vertical position (in percentages).</param>
        /// <param name="nReserved">Reserved for later use.</param>
        /// <returns>Returns a unique id for the added line.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public short GraphicItemHorizontalLineAdd(String strFriendlyName, int nStartPosInMs, int nEndPosInMs, Color color, enumHorizontalLineHeadlineType nHeadlineType, enumHorizontalLineChannel nChannel, short nHeightInPix, short nVertPosInPerc, short nReserved)
        {
            // Cleared up front; only a zero ID below puts an error into m_errorLast.
            m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
            int nLineColor = m_recorder.ColorToInt(color);
            // Zero as the returned ID means failure, as with vertical lines.
            short retVal = m_recorder.DJ.WaveformAnalyzerGraphicItemHorizontalLineAdd((short)(m_recorder.m_nRecorderIndex + 1000), strFriendlyName, nStartPosInMs, nEndPosInMs, nLineColor, (short)nHeadlineType, (short)nChannel, nHeightInPix, nVertPosInPerc, nReserved);
            if (retVal == 0)
            {
                m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetLastError());

            }
            return retVal;
        }


        /// <summary>
        /// Adds a horizontal line. 
        /// </summary>
        /// <param name="strFriendlyName">Specifies line name or type.</param>
        /// <param name="strDescription">Specifies line description (or empty string).</param>
        /// <param name="nStartPosInMs">Specifies line start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Specifies line end position (in milliseconds).</param>
        /// <param name="settings">Specifies horizontal line settings.</param>
        public short GraphicItemHorizontalLineAdd(String strFriendlyName, String strDescription, int nStartPosInMs, int nEndPosInMs, WANALYZER_HORIZONTAL_LINE settings)
        {

            AdjMmsEngWrapper.WANALYZER_HORIZONTAL_LINE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_HORIZONTAL_LINE_DLL();

            m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;

            dllSettings.color = m_recorder.ColorToInt(settings.color);
            dllSettings.nChannel = (int)settings.nChannel;
            dllSettings.nDashStyle = (int)settings.nDashStyle;
            dllSettings.nHeightInPix = settings.nHeightInPix;
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nVertPosInPerc = settings.nVertPosInPerc;
            dllSettings.nLeftCap = (int)settings.nLeftCap;
            dllSettings.nRightCap = (int)settings.nRightCap;
            dllSettings.nDashCap = (int)settings.nDashCap;



            // Extended add with a description and a structure of settings; zero means failure.
            short retVal = m_recorder.DJ.WaveformAnalyzerGraphicItemHorizontalLineAddEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                          strFriendlyName,
                                                                          strDescription,
                                                                          nStartPosInMs, 
                                                                          nEndPosInMs,
                                                                          ref dllSettings);
            if (retVal == 0)
            {
                m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetLastError());
            }
            return retVal;
        }


        /// <summary>
        /// Sets the line parameters for a horizontal line.
        /// </summary>
        /// <param name="nUniqueId">Specifies line ID.</param>
        /// <param name="color">Specifies the line color.</param>
        /// <param name="nHeadlineType">Specifies the line type.</param>
        /// <param name="nChannel">Specifies channel of the horizontal line.</param>
        /// <param name="nHeightInPix">Specifies the waveform height (in pixels).</param>
        /// <param name="nVertPosInPerc">Specifies vertical position (in percentages).</param>
        /// <param name="nReserved">Reserved for later use.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes GraphicItemHorizontalLineParamsSet(short nUniqueID, Color color, enumHorizontalLineHeadlineType nHeadlineType, enumHorizontalLineChannel nChannel, short nHeightInPix, short nVertPosInPerc, short nReserved)
        {

            int nLineColor = m_recorder.ColorToInt(color);
            // Changes all style values of the existing line, keyed by its ID.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemHorizontalLineSetParams((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, nLineColor, (short)nHeadlineType, (short)nChannel, nHeightInPix, nVertPosInPerc, nReserved));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the line parameters for a horizontal line.
        /// </summary>
        /// <param name="nUniqueId">Specifies line ID.</param>
        /// <param name="settings">Specifies line settings.</param>
        public enumErrorCodes GraphicItemHorizontalLineParamsSet(short nUniqueID, WANALYZER_HORIZONTAL_LINE settings)
        {

            AdjMmsEngWrapper.WANALYZER_HORIZONTAL_LINE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_HORIZONTAL_LINE_DLL();

            dllSettings.color = m_recorder.ColorToInt(settings.color);
            dllSettings.nChannel = (int)settings.nChannel;
            dllSettings.nDashStyle = (int)settings.nDashStyle;
            dllSettings.nHeightInPix = settings.nHeightInPix;
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nVertPosInPerc = settings.nVertPosInPerc;
            dllSettings.nLeftCap = (int)settings.nLeftCap;
            dllSettings.nRightCap = (int)settings.nRightCap;
            dllSettings.nDashCap = (int)settings.nDashCap;


            // Sends the whole structure; fields are not merged with the current values.
            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemHorizontalLineSetParamsEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                        nUniqueID,
                                                                        ref dllSettings));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Returns parameters for a horizontal line.
        /// </summary>
        /// <param name="nUniqueId">Specifies line ID.</param>
        /// <param name="settings">Returns the horizontal line parameters.</param>
        public enumErrorCodes GraphicItemHorizontalLineParamsGet(short nUniqueID, ref WANALYZER_HORIZONTAL_LINE settings)
        {

            AdjMmsEngWrapper.WANALYZER_HORIZONTAL_LINE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_HORIZONTAL_LINE_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemHorizontalLineGetParamsEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                      nUniqueID,
                                                                      ref dllSettings));
            // On failure settings is left as it came in.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            m_recorder.IntToColor(dllSettings.color, ref settings.color);
            settings.nChannel = (enumHorizontalLineChannel)dllSettings.nChannel;
            settings.nDashStyle = (enumWaveformLineDashStyles)dllSettings.nDashStyle;
            settings.nHeightInPix = dllSettings.nHeightInPix;
            settings.nTranspFactor = dllSettings.nTranspFactor;
            settings.nVertPosInPerc = dllSettings.nVertPosInPerc;
            settings.nLeftCap = (enumLineCaps)dllSettings.nLeftCap;
            settings.nRightCap = (enumLineCaps)dllSettings.nRightCap;
            settings.nDashCap = (enumLineDashCaps)dllSettings.nDashCap;

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Adds wave range. 
        /// </summary>
        /// <param name="strFriendlyName">Specifies range name or type.</param>
        /// <param name="nStartPosInMs">Specifies range start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Specifies range end position (in milliseconds).</param>
        /// <param name="colorBack">Specifies the background color.</param>
        /// <param name="colorWave">Specifies wave color.</param>
        /// <param name="nReserved">Reserved for later use.</param>
        /// <returns>Returns a unique id for the added wave item.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public short GraphicItemWaveRangeAdd(String strFriendlyName, int nStartPosInMs, int nEndPosInMs, Color colorBack, Color colorWave, short nReserved)
        {
            // Cleared first so a successful add does not leave an older error behind.
            m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
            int nColorBack = m_recorder.ColorToInt(colorBack);
            int nColorWave = m_recorder.ColorToInt(colorWave);
            // Returns the new item ID, or 0 with the cause read from GetLastError.
            short retVal = m_recorder.DJ.WaveformAnalyzerGraphicItemWaveRangeAdd((short)(m_recorder.m_nRecorderIndex + 1000), strFriendlyName, nStartPosInMs, nEndPosInMs, nColorBack, nColorWave, nReserved);
            if (retVal == 0)
            {
                m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetLastError());
            }
            return retVal;
        }


        /// <summary>
        /// Adds wave range. 
        /// </summary>
        /// <param name="strFriendlyName">Specifies range name or type.</param>
        /// <param name="strDescription">Specifies range description (or empty string).</param>
        /// <param name="nStartPosInMs">Specifies range start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Specifies range end position (in milliseconds).</param>
        /// <param name="settings">Specifies wave range settings.</param>
        public short GraphicItemWaveRangeAdd(String strFriendlyName, String strDescription, int nStartPosInMs, int nEndPosInMs, WANALYZER_WAVE_RANGE settings)
        {

            AdjMmsEngWrapper.WANALYZER_WAVE_RANGE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_WAVE_RANGE_DLL();

            m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;

            // This structure has separate peak and center wave colors, where the simpler overload
            // has a single wave color.
            dllSettings.colorBack = m_recorder.ColorToInt(settings.colorBack);
            dllSettings.colorWaveLinePeak = m_recorder.ColorToInt(settings.colorWaveLinePeak);
            dllSettings.colorWaveLineCenter = m_recorder.ColorToInt(settings.colorWaveLineCenter);


            // Zero means the add failed.
            short retVal = m_recorder.DJ.WaveformAnalyzerGraphicItemWaveRangeAddEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                      strFriendlyName,
                                                                      strDescription, 
                                                                      nStartPosInMs, 
                                                                      nEndPosInMs,
                                                                      ref dllSettings);
            if (retVal == 0)
            {
                m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetLastError());
            }
            return retVal;
        }


        /// <summary>
        /// Sets the wave range parameters.
        /// </summary>
        /// <param name="nUniqueId">Specifies range ID.</param>
        /// <param name="colorBack">Specifies the background color.</param>
        /// <param name="colorWave">Specifies wave color.</param>
        /// <param name="nReserved">Reserved for later use.</param>
        /// <returns>Error code.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes GraphicItemWaveRangeParamsSet(short nUniqueID, Color colorBack, Color colorWave, short nReserved)
        {
            int nColorBack = m_recorder.ColorToInt(colorBack);
            int nColorWave = m_recorder.ColorToInt(colorWave);
            // Back and wave colors are replaced together.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemWaveRangeSetParams((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, nColorBack, nColorWave, nReserved));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the wave range parameters.
        /// </summary>
        /// <param name="nUniqueId">Specifies range ID.</param>
        /// <param name="settings">Specifies wave range settings.</param>
        public enumErrorCodes GraphicItemWaveRangeParamsSet(short nUniqueID, WANALYZER_WAVE_RANGE settings)
        {

            AdjMmsEngWrapper.WANALYZER_WAVE_RANGE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_WAVE_RANGE_DLL();

            dllSettings.colorBack = m_recorder.ColorToInt(settings.colorBack);
            dllSettings.colorWaveLinePeak = m_recorder.ColorToInt(settings.colorWaveLinePeak);
            dllSettings.colorWaveLineCenter = m_recorder.ColorToInt(settings.colorWaveLineCenter);


            // All three colors are sent at once.
            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemWaveRangeSetParamsEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                        nUniqueID,
                                                                        ref dllSettings));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Returns the wave range parameters.
        /// </summary>
        /// <param name="nUniqueId">Specifies range ID.</param>
        /// <param name="settings">Returns the wave range parameters.</param>
        public enumErrorCodes GraphicItemWaveRangeParamsGet(short nUniqueID, ref WANALYZER_WAVE_RANGE settings)
        {

            AdjMmsEngWrapper.WANALYZER_WAVE_RANGE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_WAVE_RANGE_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemWaveRangeGetParamsEx((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                      nUniqueID,
                                                                      ref dllSettings));
            // On failure the caller's settings stay as they came in.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            m_recorder.IntToColor(dllSettings.colorBack, ref settings.colorBack);
            m_recorder.IntToColor(dllSettings.colorWaveLinePeak, ref settings.colorWaveLinePeak);
            m_recorder.IntToColor(dllSettings.colorWaveLineCenter, ref settings.colorWaveLineCenter);

            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the buddy picture from the pathname.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the specified buddy picture.</param>
        /// <param name="strPathname">Specifies the pathname to the picture.</param>
        /// <param name="settings">Specifies the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyPictureSetFromFile(short nUniqueID, String strPathname, WANALYZER_BUDDY_PICTURE settings)
        {
            // Path is one to read. nUniqueID names an existing item that the picture is attached
            // to.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, false);
            AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL();

            dllSettings.colorTransp = m_recorder.ColorToInt(settings.colorTransp);
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nAlignment = (int)settings.nAlignment;
            dllSettings.nResizeWidth = settings.nResizeWidth;
            dllSettings.nResizeHeight = settings.nResizeHeight;
            dllSettings.bKeepVisible = (short)(settings.bKeepVisible == true ? 1 : 0);


            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyPictureSet((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    nUniqueID,
                                                                    strPathname,
                                                                    ref dllSettings));

            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the buddy picture from the memory stream.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the specified buddy picture.</param>
        /// <param name="ms">Specifies the memory stream of the file.</param>
        /// <param name="settings">Specifies the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyPictureSetFromMemoryStream(short nUniqueID, System.IO.MemoryStream ms, WANALYZER_BUDDY_PICTURE settings)
        {

            AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL();

            dllSettings.colorTransp = m_recorder.ColorToInt(settings.colorTransp);
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nAlignment = (int)settings.nAlignment;
            dllSettings.nResizeWidth = settings.nResizeWidth;
            dllSettings.nResizeHeight = settings.nResizeHeight;
            dllSettings.bKeepVisible = (short)(settings.bKeepVisible == true ? 1 : 0);


            // GetBuffer returns the stream's whole internal array, which can be longer than the
            // data. The length passed next limits the engine to the real content.
            byte[] memBuffer = ms.GetBuffer(); 
            // Cast to int; streams over 2 GB would not fit.
            int nLenOfSource = ( int )ms.Length;

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyPictureSetFromMemory((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    nUniqueID,
                                                                    memBuffer,
                                                                    nLenOfSource,
                                                                    ref dllSettings));

            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the buddy picture from the handle.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the specified buddy picture.</param>
        /// <param name="hBitmap">Specifies the bitmap handle.</param>
        /// <param name="settings">Specifies the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyPictureSetFromHandle(short nUniqueID, IntPtr hBitmap, WANALYZER_BUDDY_PICTURE settings)
        {

            AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL();

            dllSettings.colorTransp = m_recorder.ColorToInt(settings.colorTransp);
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nAlignment = (int)settings.nAlignment;
            dllSettings.nResizeWidth = settings.nResizeWidth;
            dllSettings.nResizeHeight = settings.nResizeHeight;
            dllSettings.bKeepVisible = (short)(settings.bKeepVisible == true ? 1 : 0);


            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyPictureSetFromHandle((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    nUniqueID,
                                                                    ( int )hBitmap,
                                                                    ref dllSettings));

            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Gets the specified buddy picture.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the buddy picture.</param>
        /// <param name="hBitmap">Returns the buddy bitmap handle.</param>
        public enumErrorCodes GraphicItemBuddyPictureGet(short nUniqueID, ref IntPtr hBitmap)
        {

            // Receives the handle as int from the engine. It is copied into hBitmap even when the
            // call fails.
            int iph = 0;

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyPictureGet((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    nUniqueID,
                                                                    ref iph
                                                                    ));

            hBitmap = ( IntPtr )iph;

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets the buddy picture parameters.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the buddy picture.</param>
        /// <param name="settings">Specifies the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyPictureParamsSet(short nUniqueID, WANALYZER_BUDDY_PICTURE settings)
        {

            AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL();

            dllSettings.colorTransp = m_recorder.ColorToInt(settings.colorTransp);
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nAlignment = (int)settings.nAlignment;
            dllSettings.nResizeWidth = settings.nResizeWidth;
            dllSettings.nResizeHeight = settings.nResizeHeight;
            dllSettings.bKeepVisible = (short)(settings.bKeepVisible == true ? 1 : 0);


            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyPictureSetParams((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                        nUniqueID,
                                                                        ref dllSettings));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Returns the buddy picture parameters.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the buddy picture.</param>
        /// <param name="settings">Returns the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyPictureParamsGet(short nUniqueID, ref WANALYZER_BUDDY_PICTURE settings)
        {

            AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_PICTURE_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyPictureGetParams((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                      nUniqueID,
                                                                      ref dllSettings));
            // Settings are left unchanged on failure.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            m_recorder.IntToColor(dllSettings.colorTransp, ref settings.colorTransp);
            settings.nTranspFactor = dllSettings.nTranspFactor;
            settings.nAlignment = (enumBuddyAlignment)dllSettings.nAlignment;
            settings.nResizeWidth = dllSettings.nResizeWidth;
            settings.nResizeHeight = dllSettings.nResizeHeight;
            // Only 1 counts as true, matching the setters, which write 1 and 0.
            settings.bKeepVisible = dllSettings.bKeepVisible == 1 ? true : false;

            return m_recorder.m_errorLast;

        }



        /// <summary>
        /// Sets the buddy text.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the specified buddy picture.</param>
        /// <param name="strText">Specifies the text.</param>
        /// <param name="settings">Specifies the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyTextSet(short nUniqueID, String strText, WANALYZER_BUDDY_TEXT settings, ref System.Drawing.Font fontText)
        {

            AdjMmsEngWrapper.WANALYZER_BUDDY_TEXT_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_TEXT_DLL();

            dllSettings.colorText = m_recorder.ColorToInt(settings.colorText);
            dllSettings.colorTextOutline = m_recorder.ColorToInt(settings.colorTextOutline);
            dllSettings.nOutlineWidth = settings.nOutlineWidth;
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nAlignment = (int)settings.nAlignment;
            dllSettings.bKeepVisible = (short)(settings.bKeepVisible == true ? 1 : 0);


            // The font goes to the engine as LOGFONT fields plus a separate face name, not as a
            // font handle.
            AdjMmsEngWrapper.ADJ_LOGFONT_DLL dllLogFont = new AdjMmsEngWrapper.ADJ_LOGFONT_DLL();

            LOGFONT logFont = new LOGFONT();
            // ToLogFont fills the managed LOGFONT; its fields are then copied one by one into the
            // engine's layout.
            fontText.ToLogFont(logFont);

            dllLogFont.lfHeight = logFont.lfHeight;
            dllLogFont.lfWidth = logFont.lfWidth;
            dllLogFont.lfEscapement = logFont.lfEscapement;
            dllLogFont.lfOrientation = logFont.lfOrientation;
            dllLogFont.lfWeight = logFont.lfWeight;
            dllLogFont.lfItalic = logFont.lfItalic;
            dllLogFont.lfUnderline = logFont.lfUnderline;
            dllLogFont.lfStrikeOut = logFont.lfStrikeOut;
            dllLogFont.lfCharSet = logFont.lfCharSet;
            dllLogFont.lfOutPrecision = logFont.lfOutPrecision;
            dllLogFont.lfClipPrecision = logFont.lfClipPrecision;
            dllLogFont.lfQuality = logFont.lfQuality;
            dllLogFont.lfPitchAndFamily = logFont.lfPitchAndFamily;

            // The face name is sent as a separate string because the engine structure has no face
            // name field.
            string strFaceName = fontText.Name;


            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyTextSet((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                nUniqueID,
                                                                strText,
                                                                ref dllSettings,
                                                                ref dllLogFont,
                                                                strFaceName));

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Gets the specified buddy text.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the buddy picture.</param>
        /// <param name="strText">Returns the text.</param>
        /// <param name="fontText">Returns the text font.</param>
        public enumErrorCodes GraphicItemBuddyTextGet(short nUniqueID, ref String strText, ref System.Drawing.Font fontText)
        {

            // These lengths go in as buffer sizes and come back as the lengths the engine wrote.
            int nBufferLen = 1024;
            int nFaceNameBufferLen = 256;

            char[] buffText = new char[nBufferLen];
            char[] buffFaceName = new char[nFaceNameBufferLen];

            AdjMmsEngWrapper.ADJ_LOGFONT_DLL dllLogFont = new AdjMmsEngWrapper.ADJ_LOGFONT_DLL();


            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyTextGet((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    nUniqueID,
                                                                    buffText,
                                                                    ref nBufferLen,
                                                                    ref dllLogFont,
                                                                    buffFaceName,
                                                                    ref nFaceNameBufferLen));

            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            // nBufferLen now holds the returned text length, so only that many characters are
            // used.
            strText = new String(buffText, 0, nBufferLen);
            strText = strText.Trim();

            LOGFONT logFont = new LOGFONT();
            logFont.lfHeight = dllLogFont.lfHeight;
            logFont.lfWidth = dllLogFont.lfWidth;
            logFont.lfEscapement = dllLogFont.lfEscapement;
            logFont.lfOrientation = dllLogFont.lfOrientation;
            logFont.lfWeight = dllLogFont.lfWeight;
            logFont.lfItalic = dllLogFont.lfItalic;
            logFont.lfUnderline = dllLogFont.lfUnderline;
            logFont.lfStrikeOut = dllLogFont.lfStrikeOut;
            logFont.lfCharSet = dllLogFont.lfCharSet;
            logFont.lfOutPrecision = dllLogFont.lfOutPrecision;
            logFont.lfClipPrecision = dllLogFont.lfClipPrecision;
            logFont.lfQuality = dllLogFont.lfQuality;
            logFont.lfPitchAndFamily = dllLogFont.lfPitchAndFamily;

            // The face name buffer is used whole, ignoring the returned nFaceNameBufferLen; the
            // trailing zero characters are cut.
            logFont.lfFaceName = new String(buffFaceName);
            logFont.lfFaceName = logFont.lfFaceName.TrimEnd('\0').Trim();

            // A new Font is built from the LOGFONT and replaces the caller's reference. The
            // earlier Font object is not disposed here.
            fontText = System.Drawing.Font.FromLogFont(logFont);

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets the buddy text parameters.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the buddy picture.</param>
        /// <param name="settings">Specifies the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyTextParamsSet(short nUniqueID, WANALYZER_BUDDY_TEXT settings)
        {

            AdjMmsEngWrapper.WANALYZER_BUDDY_TEXT_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_TEXT_DLL();

            dllSettings.colorText = m_recorder.ColorToInt(settings.colorText);
            dllSettings.colorTextOutline = m_recorder.ColorToInt(settings.colorTextOutline);
            dllSettings.nOutlineWidth = settings.nOutlineWidth;
            dllSettings.nTranspFactor = settings.nTranspFactor;
            dllSettings.nAlignment = (int)settings.nAlignment;
            dllSettings.bKeepVisible = (short)(settings.bKeepVisible == true ? 1 : 0);


            // Changes the style only; the text and font set by GraphicItemBuddyTextSet stay.
            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyTextSetParams((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                        nUniqueID,
                                                                        ref dllSettings));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Gets the buddy text parameters.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the buddy picture.</param>
        /// <param name="settings">Specifies the buddy settings.</param>
        public enumErrorCodes GraphicItemBuddyTextParamsGet(short nUniqueID, ref WANALYZER_BUDDY_TEXT settings)
        {

            AdjMmsEngWrapper.WANALYZER_BUDDY_TEXT_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_BUDDY_TEXT_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGraphicItemBuddyTextGetParams((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    nUniqueID,
                                                                    ref dllSettings));

            // On failure, settings is left as passed in.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }
            m_recorder.IntToColor(dllSettings.colorText, ref settings.colorText);
            m_recorder.IntToColor(dllSettings.colorTextOutline, ref settings.colorTextOutline);
            settings.nOutlineWidth = dllSettings.nOutlineWidth;
            settings.nTranspFactor = dllSettings.nTranspFactor;
            settings.nAlignment = (enumBuddyAlignment)dllSettings.nAlignment;
            settings.bKeepVisible = dllSettings.bKeepVisible == 1 ? true : false;

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Removes a specified graphic item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        public enumErrorCodes GraphicItemRemove(short nUniqueID)
        {

            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemRemove((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets a position of a specified item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the picture.</param>
        /// <param name="nStartPosInMs">Specifies start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Specifies end position (in milliseconds).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes GraphicItemPositionSet(short nUniqueID, int nStartPosInMs, int nEndPosInMs)
        {

            // Same engine call as GraphicItemHorzPositionSet; both set the start and end in
            // milliseconds.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemPositionSet((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, nStartPosInMs, nEndPosInMs));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Gets a position of the specified item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the picture.</param>
        /// <param name="nStartPosInMs">Returns start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Returns end position (in milliseconds).</param>
        [EditorBrowsable(EditorBrowsableState.Never)]	// this enables the hiding of a method in VB.NET
        public enumErrorCodes GraphicItemPositionGet(short nUniqueID, ref int nStartPosInMs, ref int nEndPosInMs)
        {
            // Same engine call as GraphicItemHorzPositionGet.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemPositionGet((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, ref nStartPosInMs, ref nEndPosInMs));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets horizontal position of the specified item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the picture.</param>
        /// <param name="nStartPosInMs">Specifies start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Specifies end position (in milliseconds).</param>
        public enumErrorCodes GraphicItemHorzPositionSet(short nUniqueID, int nStartPosInMs, int nEndPosInMs)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemPositionSet((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, nStartPosInMs, nEndPosInMs));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets a horizontal position of the specified item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the picture.</param>
        /// <param name="nStartPosInMs">Returns start position (in milliseconds).</param>
        /// <param name="nEndPosInMs">Returns end position (in milliseconds).</param>
        public enumErrorCodes GraphicItemHorzPositionGet(short nUniqueID, ref int nStartPosInMs, ref int nEndPosInMs)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemPositionGet((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, ref nStartPosInMs, ref nEndPosInMs));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets vertical position of the specified item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        /// <param name="nPosInPerc">Specifies position (in percents).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes GraphicItemVertPositionSet(short nUniqueID, int nPosInPerc)
        {
            // Position is given in percent of the height.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemVertPositionSet((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, nPosInPerc));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Gets vertical position of the specified item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        /// <param name="nPosInPerc">Returns position (in percents).</param>
        public enumErrorCodes GraphicItemVertPositionGet(short nUniqueID, ref int nPosInPerc)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemVertPositionGet((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, ref nPosInPerc));
            return m_recorder.m_errorLast;
        }




        /// <summary>
        /// Returns name of the graphic item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        public String GraphicItemNameGet(short nUniqueId)
        {

            char[] strFriendlyName = new char[1024];
            // The buffer size goes in and the returned length comes out. Unlike
            // VerticalLineNameGet, the string is cut to the reported length.
            int nStrLen = strFriendlyName.Length;
            short nRetVal = m_recorder.DJ.WaveformAnalyzerGraphicItemGetName((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, strFriendlyName, ref nStrLen);

            if (nRetVal == 0)
            {
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                // Uses only the nStrLen characters the engine reported, so no zero characters from
                // the buffer remain.
                return new string(strFriendlyName, 0, nStrLen).Trim();
            }
            else
            {
                m_recorder.m_errorLast = (enumErrorCodes)nRetVal;
                // Empty string on failure; the code is in m_errorLast.
                return "";
            }

        }


        /// <summary>
        /// Sets name of the graphic item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        /// <param name="strFriendlyName">Specifies new item name.</param>
        public enumErrorCodes GraphicItemNameSet(short nUniqueId, String strFriendlyName)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemSetName((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, strFriendlyName));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Gets description of the graphic item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        public String GraphicItemDescriptionGet(short nUniqueId)
        {

            char[] strDescription = new char[1024];
            int nStrLen = strDescription.Length;

            short nRetVal = m_recorder.DJ.WaveformAnalyzerGraphicItemGetDescription((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, strDescription, ref nStrLen);
            if (nRetVal == 0)
            {
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                // Cut to the reported length, as in GraphicItemNameGet.
                return new string(strDescription, 0, nStrLen).Trim();
            }
            else
            {
                m_recorder.m_errorLast = (enumErrorCodes)nRetVal;
                return "";
            }
        }

        /// <summary>
        /// Sets description of the graphic item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        /// <param name="strDescription">Specifies new item description.</param>
        public enumErrorCodes GraphicItemDescriptionSet(short nUniqueId, String strDescription)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemSetDescription((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueId, strDescription));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Shows/hides the specified graphic item.
        /// </summary>
        /// <param name="nUniqueID">Specifies ID of the item.</param>
        /// <param name="bShow">Specifies if the item is shown or hidden.</param>
        public enumErrorCodes GraphicItemShow(short nUniqueID, Boolean bShow)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemShow((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, bShow));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets type of the specified item.
        /// </summary>
        /// <param name="nUniqueId">Specifies ID of the item.</param>
        /// <param name="nType">Returns type of the item (see AA_WFAnalyzerGraphicItemType).</param>
        public enumErrorCodes GraphicItemTypeGet(short nUniqueID, ref enumGraphicItemType nType)
        {
            // The engine returns a short, which is cast to the enum after the call. nType is set
            // even when the call fails.
            short nRetType = 0;
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemGetType((short)(m_recorder.m_nRecorderIndex + 1000), nUniqueID, ref nRetType));
            nType = (enumGraphicItemType)nRetType;
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Saves all graphical items into a specified XML file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to save into.</param>
        public enumErrorCodes GraphicItemsSave(String strPathname)
        {
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsSave((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Loads all graphical items from the specified XML file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to load from.</param>
        public enumErrorCodes GraphicItemsLoad(String strPathname)
        {
            strPathname = m_recorder.CheckUnicodePathname(strPathname, false);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsLoad((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Loads graphical item properties from memory stream.
        /// </summary>
        /// <param name="ms">Specifies the memory stream of the file.</param>
        public enumErrorCodes GraphicItemsLoadFromMemoryStream(System.IO.MemoryStream ms)
        {

            // Only ms.Length bytes of the buffer are meaningful; the length below bounds what the
            // engine reads.
            byte[] memBuffer = ms.GetBuffer();
            int nLenOfSource = ( int )ms.Length;

            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsLoadFromBuffer((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    memBuffer,
                                                                    nLenOfSource));

            return m_recorder.m_errorLast;

        }

        /// <summary>
        /// Enables/disables mouse for moving graphical items.
        /// </summary>
        /// <param name="nGraphicItemsMask">Specifies mask of graphic items to be changed (see AA_WFAnalyzerGraphicItemsMask).</param>
        /// <param name="bEnable">Specifies if to enable this mode.</param>
        public enumErrorCodes GraphicItemsMouseMoveEnable(enumGraphicItemMaskValues nGraphicItemsMask, Boolean bEnable)
        {
            // The mask picks which item types the mouse can move.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerEnableGraphicItemsMouseMove((short)(m_recorder.m_nRecorderIndex + 1000), ( int )nGraphicItemsMask, bEnable));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets number of graphic items of the specified type.
        /// </summary>
        /// <param name="nType">Specifies type of items.</param>
        /// <param name="nCount">Returns amount of items.</param>
        public enumErrorCodes GraphicItemsTypeCountGet(enumGraphicItemType nType, ref short nCount)
        {
            // The count gives the upper bound for the index passed to GraphicItemUniqueIdGet.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsCountGet((short)(m_recorder.m_nRecorderIndex + 1000), (short)nType, ref nCount));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets a unique ID of graphic items of the specified type.
        /// </summary>
        /// <param name="nType">Specifies type of items.</param>
        /// <param name="nIndex">Specifies index of the desired item (it must be less than a value returned by GraphicItemsTypeCountGet()).</param>
        /// <param name="nUniqueId">Returns unique ID of the item.</param>
        public enumErrorCodes GraphicItemUniqueIdGet(enumGraphicItemType nType, short nIndex, ref short nUniqueId)
        {
            // The index must be below the count from GraphicItemsTypeCountGet. The ID returned is
            // what the per-item methods take.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemUniqueIdGet((short)(m_recorder.m_nRecorderIndex + 1000), (short)nType, nIndex, ref nUniqueId));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Shows/hides graphic items of the specified type.
        /// </summary>
        /// <param name="nType">Specifies type of items.</param>
        /// <param name="bShow">Specifies if to show items.</param>
        public enumErrorCodes GraphicItemsTypeShow(enumGraphicItemType nType, Boolean bShow)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsTypeShow((short)(m_recorder.m_nRecorderIndex + 1000), (short)nType, bShow));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Removes all graphic items of the specified type.
        /// </summary>
        /// <param name="nType">Specifies type of items.</param>
        public enumErrorCodes GraphicItemsTypeRemove(enumGraphicItemType nType)
        {
            // Removes every item of the type; items of other types stay.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsTypeRemove((short)(m_recorder.m_nRecorderIndex + 1000), (short)nType));
            return m_recorder.m_errorLast;
        }



        /// <summary>
        /// Gets general graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the returned data buffer.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsGeneralGet(ref WANALYZER_GENERAL_SETTINGS settings)
        {

            AdjMmsEngWrapper.WANALYZER_GENERAL_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_GENERAL_SETTINGS_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGetGeneralSettings((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                             ref dllSettings));
            // On failure, returns before any field is written, so settings keeps the caller's
            // values.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            // convert colors
            settings.bAppearance3d = dllSettings.bAppearance3d == 1 ? true : false;
            settings.nResolution = (enumAnalyzerResolutions)dllSettings.nResolution;
            settings.fHorizontalZoomFactor = dllSettings.fHorizontalZoomFactor;
            settings.fVerticalZoomFactor = dllSettings.fVerticalZoomFactor;

            // Colors here go through IntToColor, not the GetRGB path used by the older getters.
            settings.nPositionLineWidth = dllSettings.nPositionLineWidth;
            settings.nPositionLineDashStyle = (enumWaveformLineDashStyles)dllSettings.nPositionLineDashStyle;
            m_recorder.IntToColor(dllSettings.colorPositionLine, ref settings.colorPositionLine);
            settings.nPlaybackLineWidth = dllSettings.nPlaybackLineWidth;
            settings.nPlaybackLineDashStyle = (enumWaveformLineDashStyles)dllSettings.nPlaybackLineDashStyle;
            settings.bPlaybackLineVisible = dllSettings.bPlaybackLineVisible == 1 ? true : false;
            m_recorder.IntToColor(dllSettings.colorPlaybackLine, ref settings.colorPlaybackLine);


            settings.nPositionLineHighCap = (enumLineCaps)dllSettings.nPositionLineHighCap;
            settings.nPositionLineLowCap = (enumLineCaps)dllSettings.nPositionLineLowCap;
            settings.nPositionLineDashCap = (enumLineDashCaps)dllSettings.nPositionLineDashCap;
            settings.nPositionLineTranspFactor = dllSettings.nPositionLineTranspFactor;

            settings.nPlaybackLineHighCap = (enumLineCaps)dllSettings.nPlaybackLineHighCap;
            settings.nPlaybackLineLowCap = (enumLineCaps)dllSettings.nPlaybackLineLowCap;
            settings.nPlaybackLineDashCap = (enumLineDashCaps)dllSettings.nPlaybackLineDashCap;
            settings.nPlaybackLineTranspFactor = dllSettings.nPlaybackLineTranspFactor;

            settings.bVerticalLinesOnTimeRuler = dllSettings.bVerticalLinesOnTimeRuler == 1 ? true : false;
            settings.bAutoRefresh = dllSettings.bAutoRefresh == 1 ? true : false;

            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets general graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the returned data buffer.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsGeneralSet(WANALYZER_GENERAL_SETTINGS settings)
        {

            // A fresh structure, so every field must be set; any not set goes to the engine as
            // zero.
            AdjMmsEngWrapper.WANALYZER_GENERAL_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_GENERAL_SETTINGS_DLL();

            // convert colors
            dllSettings.bAppearance3d = settings.bAppearance3d == true ? ( short )1 : ( short )0;
            dllSettings.nResolution = (int)settings.nResolution;
            dllSettings.fHorizontalZoomFactor = settings.fHorizontalZoomFactor;
            dllSettings.fVerticalZoomFactor = settings.fVerticalZoomFactor;

            dllSettings.nPositionLineWidth = settings.nPositionLineWidth;
            dllSettings.nPositionLineDashStyle = (int)settings.nPositionLineDashStyle;
            dllSettings.colorPositionLine = m_recorder.ColorToInt(settings.colorPositionLine);
            dllSettings.bPlaybackLineVisible = settings.bPlaybackLineVisible == true ? ( short )1 : ( short )0;
            dllSettings.nPlaybackLineWidth = settings.nPlaybackLineWidth;
            dllSettings.nPlaybackLineDashStyle = (int)settings.nPlaybackLineDashStyle;
            dllSettings.colorPlaybackLine = m_recorder.ColorToInt(settings.colorPlaybackLine);


            dllSettings.nPositionLineHighCap = (int)settings.nPositionLineHighCap;
            dllSettings.nPositionLineLowCap = (int)settings.nPositionLineLowCap;
            dllSettings.nPositionLineDashCap = (int)settings.nPositionLineDashCap;
            dllSettings.nPositionLineTranspFactor = settings.nPositionLineTranspFactor;
            dllSettings.nPlaybackLineHighCap = (int)settings.nPlaybackLineHighCap;
            dllSettings.nPlaybackLineLowCap = (int)settings.nPlaybackLineLowCap;
            dllSettings.nPlaybackLineDashCap = (int)settings.nPlaybackLineDashCap;
            dllSettings.nPlaybackLineTranspFactor = settings.nPlaybackLineTranspFactor;

            dllSettings.bVerticalLinesOnTimeRuler = settings.bVerticalLinesOnTimeRuler == true ? ( short )1 : ( short )0;
            dllSettings.bAutoRefresh = settings.bAutoRefresh == true ? ( short )1 : ( short )0;


            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerSetGeneralSettings((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                             ref dllSettings));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Gets scrollbars' graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the returned data buffer.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsScrollbarsGet(ref WANALYZER_SCROLLBARS_SETTINGS settings)
        {

            // Fields are read only after the success check below.
            AdjMmsEngWrapper.WANALYZER_SCROLLBARS_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_SCROLLBARS_SETTINGS_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGetScrollbarsSettings((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                             ref dllSettings));
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            // convert colors
            settings.nHeightInPixels = dllSettings.nHeightInPixels;
            settings.nType = (enumWaveScrollbarType)dllSettings.nType;
            settings.nGraphicItemsMask = (enumGraphicItemMaskValues)dllSettings.nGraphicItemsMask;

            settings.bVisibleTop = dllSettings.bVisibleTop == 1 ? true : false;
            settings.bVisibleBottom = dllSettings.bVisibleBottom == 1 ? true : false;

            m_recorder.IntToColor(dllSettings.colorBackground, ref settings.colorBackground);
            m_recorder.IntToColor(dllSettings.colorThumb, ref settings.colorThumb);
            m_recorder.IntToColor(dllSettings.colorVisibleRange, ref settings.colorVisibleRange);
            settings.nVisibleRangeType = (enumScrollbarWaveVisibleRangeType)dllSettings.nVisibleRangeType;
            settings.nVisibleRangeTranspGlassFactor = dllSettings.nVisibleRangeTranspGlassFactor;
            settings.nVisibleRangeLinesWidth = dllSettings.nVisibleRangeLinesWidth;
            settings.bEnabledDuringPlayback = dllSettings.bEnabledDuringPlayback == 1 ? true : false;
            settings.nTransparentGlassType = (enumTranspGlassType)dllSettings.nTransparentGlassType;
            settings.nTransparentGlassPos3D = dllSettings.nTransparentGlassPos3D;
            settings.bTransparentGlassInvert3D = dllSettings.bTransparentGlassInvert3D == 1 ? true : false;

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets scrollbars' graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the transmit data buffer.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsScrollbarsSet(WANALYZER_SCROLLBARS_SETTINGS settings)
        {

            AdjMmsEngWrapper.WANALYZER_SCROLLBARS_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_SCROLLBARS_SETTINGS_DLL();

            dllSettings.nHeightInPixels = settings.nHeightInPixels;
            dllSettings.nType = (int)settings.nType;
            // The mask decides which graphic items show in the scrollbar.
            dllSettings.nGraphicItemsMask = (int)settings.nGraphicItemsMask;

            dllSettings.bVisibleTop = settings.bVisibleTop == true ? ( short )1 : ( short )0;
            dllSettings.bVisibleBottom = settings.bVisibleBottom == true ? ( short )1 : ( short )0;

            dllSettings.colorBackground = m_recorder.ColorToInt(settings.colorBackground);
            dllSettings.colorThumb = m_recorder.ColorToInt(settings.colorThumb);
            dllSettings.colorVisibleRange = m_recorder.ColorToInt(settings.colorVisibleRange);
            dllSettings.nVisibleRangeType = (int)settings.nVisibleRangeType;
            dllSettings.nVisibleRangeTranspGlassFactor = settings.nVisibleRangeTranspGlassFactor;
            dllSettings.nVisibleRangeLinesWidth = settings.nVisibleRangeLinesWidth;
            dllSettings.bEnabledDuringPlayback = settings.bEnabledDuringPlayback == true ? ( short )1 : ( short )0;
            dllSettings.nTransparentGlassType = (int)settings.nTransparentGlassType;
            dllSettings.nTransparentGlassPos3D = settings.nTransparentGlassPos3D;
            dllSettings.bTransparentGlassInvert3D = settings.bTransparentGlassInvert3D == true ? ( short )1 : ( short )0;

            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetScrollbarsSettings((short)(m_recorder.m_nRecorderIndex + 1000), ref dllSettings));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Gets rulers' graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the returned transmit data buffer.</param>
        /// <param name="fontText">Returns the font of the rulers text.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsRulersGet(ref WANALYZER_RULERS_SETTINGS settings, ref System.Drawing.Font fontText)
        {

            // Passed as the buffer size and updated by the engine to the length written. The face
            // name below still uses the full buffer.
            int nFaceNameBufferLen = 256;
            char[] buffFaceName = new char[nFaceNameBufferLen];



            AdjMmsEngWrapper.WANALYZER_RULERS_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_RULERS_SETTINGS_DLL();
            AdjMmsEngWrapper.ADJ_LOGFONT_DLL dllLogFont = new AdjMmsEngWrapper.ADJ_LOGFONT_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGetRulersSettings((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                             ref dllSettings,
                                                                             ref dllLogFont, 
                                                                             buffFaceName,
                                                                             ref nFaceNameBufferLen));
            // On failure neither settings nor fontText is touched.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            // convert colors
            settings.nAmplitudeScale = (enumVolumeScales)dllSettings.nAmplitudeScale;

            settings.bVisibleLeft = dllSettings.bVisibleLeft == 1 ? true : false;
            settings.bTicksLeft = dllSettings.bTicksLeft == 1 ? true : false;
            settings.bVisibleRight = dllSettings.bVisibleRight == 1 ? true : false;
            settings.bTicksRight = dllSettings.bTicksRight == 1 ? true : false;
            settings.bVisibleTop = dllSettings.bVisibleTop == 1 ? true : false;
            settings.bTicksTop = dllSettings.bTicksTop == 1 ? true : false;
            settings.bVisibleBottom = dllSettings.bVisibleBottom == 1 ? true : false;
            settings.bTicksBottom = dllSettings.bTicksBottom == 1 ? true : false;

            m_recorder.IntToColor(dllSettings.colorBackground, ref settings.colorBackground);
            m_recorder.IntToColor(dllSettings.colorTicks, ref settings.colorTicks);
            m_recorder.IntToColor(dllSettings.colorText, ref settings.colorText);
            settings.nTopRulerHeightInPix = dllSettings.nTopRulerHeightInPix;
            settings.nBottomRulerHeightInPix = dllSettings.nBottomRulerHeightInPix;
            settings.nVertRulerWidthInPix = dllSettings.nVertRulerWidthInPix;
            settings.fTimeTicksFrequencyInPix = dllSettings.fTimeTicksFrequencyInPix;

            LOGFONT logFont = new LOGFONT();
            logFont.lfHeight = dllLogFont.lfHeight;
            logFont.lfWidth = dllLogFont.lfWidth;
            logFont.lfEscapement = dllLogFont.lfEscapement;
            logFont.lfOrientation = dllLogFont.lfOrientation;
            logFont.lfWeight = dllLogFont.lfWeight;
            logFont.lfItalic = dllLogFont.lfItalic;
            logFont.lfUnderline = dllLogFont.lfUnderline;
            logFont.lfStrikeOut = dllLogFont.lfStrikeOut;
            logFont.lfCharSet = dllLogFont.lfCharSet;
            logFont.lfOutPrecision = dllLogFont.lfOutPrecision;
            logFont.lfClipPrecision = dllLogFont.lfClipPrecision;
            logFont.lfQuality = dllLogFont.lfQuality;
            logFont.lfPitchAndFamily = dllLogFont.lfPitchAndFamily;

            // Built from the whole buffer; the trailing zero characters are cut.
            logFont.lfFaceName = new String(buffFaceName);
            logFont.lfFaceName = logFont.lfFaceName.TrimEnd('\0').Trim();

            // Replaces the caller's font reference with a new Font; the old one is not disposed
            // here.
            fontText = System.Drawing.Font.FromLogFont(logFont);

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets rulers' graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the transmit data buffer.</param>
        /// <param name="fontText">Font of the rulers text.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsRulersSet(WANALYZER_RULERS_SETTINGS settings, System.Drawing.Font fontText)
        {

            AdjMmsEngWrapper.WANALYZER_RULERS_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_RULERS_SETTINGS_DLL();

            // convert colors
            dllSettings.nAmplitudeScale = (int)settings.nAmplitudeScale;

            dllSettings.bVisibleLeft = settings.bVisibleLeft == true ? ( short )1 : ( short )0;
            dllSettings.bTicksLeft = settings.bTicksLeft == true ? ( short )1 : ( short )0;
            dllSettings.bVisibleRight = settings.bVisibleRight == true ? ( short )1 : ( short )0;
            dllSettings.bTicksRight = settings.bTicksRight == true ? ( short )1 : ( short )0;
            dllSettings.bVisibleTop = settings.bVisibleTop == true ? ( short )1 : ( short )0;
            dllSettings.bTicksTop = settings.bTicksTop == true ? ( short )1 : ( short )0;
            dllSettings.bVisibleBottom = settings.bVisibleBottom == true ? ( short )1 : ( short )0;
            dllSettings.bTicksBottom = settings.bTicksBottom == true ? ( short )1 : ( short )0;

            dllSettings.colorBackground = m_recorder.ColorToInt(settings.colorBackground);
            dllSettings.colorTicks = m_recorder.ColorToInt(settings.colorTicks);
            dllSettings.colorText = m_recorder.ColorToInt(settings.colorText);
            dllSettings.nTopRulerHeightInPix = settings.nTopRulerHeightInPix;
            dllSettings.nBottomRulerHeightInPix = settings.nBottomRulerHeightInPix;
            dllSettings.nVertRulerWidthInPix = settings.nVertRulerWidthInPix;
            dllSettings.fTimeTicksFrequencyInPix = settings.fTimeTicksFrequencyInPix;

            // ToHfont makes a GDI font handle that is sent as int and not released in this method.
            int hfont = ( int )fontText.ToHfont();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerSetRulersSettings((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                             ref dllSettings,
                                                                             hfont));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets waveform graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the returned transmit data buffer.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsWaveGet(ref WANALYZER_WAVEFORM_SETTINGS settings)
        {

            AdjMmsEngWrapper.WANALYZER_WAVEFORM_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_WAVEFORM_SETTINGS_DLL();

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerGetWaveSettings((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                       ref dllSettings));
            // Settings are left as they were if the engine call fails.
            if (m_recorder.m_errorLast != 0)
            {
                return m_recorder.m_errorLast;
            }

            // convert colors and enumerations
            settings.nStereoVisualizationMode = (enumWaveformStereoModes)dllSettings.nStereoVisualizationMode;
            m_recorder.IntToColor(dllSettings.colorWaveLinePeak, ref settings.colorWaveLinePeak);
            m_recorder.IntToColor(dllSettings.colorWaveLineCenter, ref settings.colorWaveLineCenter);
            settings.nWaveLineIntensityFactor = dllSettings.nWaveLineIntensityFactor;
            m_recorder.IntToColor(dllSettings.colorWaveBackground, ref settings.colorWaveBackground);
            settings.bUseHalfColorsForPeaks = dllSettings.bUseHalfColorsForPeaks == 1 ? true : false;
            m_recorder.IntToColor(dllSettings.colorWaveSelBackground, ref settings.colorWaveSelBackground);
            settings.nSelectionMode = (enumWaveformSelectionMode)dllSettings.nSelectionMode;
            m_recorder.IntToColor(dllSettings.colorWaveLineSelPeak, ref settings.colorWaveLineSelPeak);
            m_recorder.IntToColor(dllSettings.colorWaveLineSelCenter, ref settings.colorWaveLineSelCenter);
            m_recorder.IntToColor(dllSettings.colorTransparentGlass, ref settings.colorTransparentGlass);
            settings.nTransparentGlassFactor = dllSettings.nTransparentGlassFactor;
            m_recorder.IntToColor(dllSettings.colorVolumeLevelLine, ref settings.colorVolumeLevelLine);
            m_recorder.IntToColor(dllSettings.colorTimeLine, ref settings.colorTimeLine);
            settings.nTransparentGlassType = (enumTranspGlassType)dllSettings.nTransparentGlassType;
            settings.nTransparentGlassPos3D = dllSettings.nTransparentGlassPos3D;

            settings.bTransparentGlassInvert3D = dllSettings.bTransparentGlassInvert3D == 1 ? true : false;
            settings.bDrawLinesOverWave = dllSettings.bDrawLinesOverWave == 1 ? true : false;

            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets waveform graphical settings of the analyzer.
        /// </summary>
        /// <param name="settings">Reference to the transmit data buffer.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsWaveSet(WANALYZER_WAVEFORM_SETTINGS settings)
        {

            AdjMmsEngWrapper.WANALYZER_WAVEFORM_SETTINGS_DLL dllSettings = new AdjMmsEngWrapper.WANALYZER_WAVEFORM_SETTINGS_DLL();

            // convert colors and enumerations
            dllSettings.nStereoVisualizationMode = (int)settings.nStereoVisualizationMode;
            dllSettings.colorWaveLinePeak = m_recorder.ColorToInt(settings.colorWaveLinePeak);
            dllSettings.colorWaveLineCenter = m_recorder.ColorToInt(settings.colorWaveLineCenter);
            dllSettings.nWaveLineIntensityFactor = settings.nWaveLineIntensityFactor;
            dllSettings.colorWaveBackground = m_recorder.ColorToInt(settings.colorWaveBackground);
            dllSettings.bUseHalfColorsForPeaks = settings.bUseHalfColorsForPeaks == true ? ( short )1 : ( short )0;
            // The selection mode is narrowed to short, to fit the engine's field.
            dllSettings.nSelectionMode = (short)settings.nSelectionMode;
            dllSettings.colorWaveLineSelPeak = m_recorder.ColorToInt(settings.colorWaveLineSelPeak);
            dllSettings.colorWaveLineSelCenter = m_recorder.ColorToInt(settings.colorWaveLineSelCenter);
            dllSettings.colorWaveSelBackground = m_recorder.ColorToInt(settings.colorWaveSelBackground);
            dllSettings.colorTransparentGlass = m_recorder.ColorToInt(settings.colorTransparentGlass);
            dllSettings.nTransparentGlassFactor = settings.nTransparentGlassFactor;
            dllSettings.colorVolumeLevelLine = m_recorder.ColorToInt(settings.colorVolumeLevelLine);
            dllSettings.colorTimeLine = m_recorder.ColorToInt(settings.colorTimeLine);
            dllSettings.nTransparentGlassType = (int)settings.nTransparentGlassType;
            dllSettings.nTransparentGlassPos3D = settings.nTransparentGlassPos3D;

            dllSettings.bTransparentGlassInvert3D = settings.bTransparentGlassInvert3D == true ? ( short )1 : ( short )0;
            dllSettings.bDrawLinesOverWave = settings.bDrawLinesOverWave == true ? ( short )1 : ( short )0;

            m_recorder.m_errorLast = (enumErrorCodes)(m_recorder.DJ.WaveformAnalyzerSetWaveSettings((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                       ref dllSettings));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Saves all analyzer settings into a specified XML file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to save into.</param>
        public enumErrorCodes SettingsSave(String strPathname)
        {
            // Writes all analyzer settings at once; path is checked as one to write.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSaveSettings((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Loads all analyzer settings from the specified XML file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to load from.</param>
        public enumErrorCodes SettingsLoad(String strPathname)
        {
            // Replaces the current settings with the file's contents.
            strPathname = m_recorder.CheckUnicodePathname(strPathname, false);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerLoadSettings((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Loads analyzer settings from memory stream.
        /// </summary>
        /// <param name="ms">Specifies the memory stream of the file.</param>
        public enumErrorCodes SettingsLoadFromMemoryStream(System.IO.MemoryStream ms)
        {

            // GetBuffer can hold unused space past the data; the length below limits what is read.
            byte[] memBuffer = ms.GetBuffer();
            int nLenOfSource = ( int )ms.Length;

            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerLoadSettingsFromBuffer((short)(m_recorder.m_nRecorderIndex + 1000),
                                                                    memBuffer,
                                                                    nLenOfSource));

            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Saves all sound waveform peaks into a specified file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to save into.</param>
        public enumErrorCodes PeaksSave(String strPathname)
        {
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);
            // Saving peaks lets them be loaded later with PeaksLoad instead of analyzing the sound
            // again.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.SoundWaveformPeaksSave((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Loads all sound waveform peaks from the specified file.
        /// </summary>
        /// <param name="strPathname">Specifies the file to load from.</param>
        public enumErrorCodes PeaksLoad(String strPathname)
        {
            strPathname = m_recorder.CheckUnicodePathname(strPathname, false);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.SoundWaveformPeaksLoad((short)(m_recorder.m_nRecorderIndex + 1000), strPathname));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Loads sound waveform peaks from array.
        /// </summary>
        /// <param name="pBuffer">Specifies the array to load from.</param>
        /// <param name="nBufferLength">Specifies the length of array.</param>
        public enumErrorCodes PeaksLoadFromMemory(byte[] pBuffer, int nBufferLength)
        {
            // The length is passed separately; it should not be larger than pBuffer.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.SoundWaveformPeaksLoadFromMemory((short)(m_recorder.m_nRecorderIndex + 1000), pBuffer, nBufferLength));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Prepares empty settings for the specified duration and number of channels. 
        /// </summary>
        /// <param name="nDurationMs">Specifies duration (in milliseconds).</param>
        /// <param name="nChannels">Specifies amount of wave channels.</param>
        public enumErrorCodes SetEmptySettings(int nDurationMs, int nChannels)
        {

            // The channel count is narrowed to short for the engine.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSetEmptySettings((short)(m_recorder.m_nRecorderIndex + 1000), nDurationMs, (short)nChannels));
            return m_recorder.m_errorLast;

        }


        /// <summary>
        /// Sets the waveform analyzer's view mode.
        /// </summary>
        /// <param name="nMode">Specifies view mode (see AA_WaveAnalyzerViewMode).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes ViewModeSet(enumWaveAnalyzerViewModes nMode)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerViewModeSet((short)(m_recorder.m_nRecorderIndex + 1000), (short)nMode));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets the waveform analyzer's view mode.
        /// </summary>
        /// <param name="nMode">Returns view mode (see AA_WaveAnalyzerViewMode).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes ViewModeGet(ref enumWaveAnalyzerViewModes nMode)
        {
            // The engine's short is cast to the enum after the call, even when the call fails.
            short nRetMode = 0;
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerViewModeGet((short)(m_recorder.m_nRecorderIndex + 1000), ref nRetMode));
            nMode = (enumWaveAnalyzerViewModes)nRetMode;
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Creates bitmap view to file in snapshot mode.
        /// </summary>
        /// <param name="nMode">Specifies snapshot view mode.</param>
        /// <param name="nStartPos">When nMode is WFAS_WAVE_FULL_WAVEFORM_SNAPSHOT specifies start sample position for full sample range in scrollbar.
        /// When nMode is WFAS_WAVE_RANGE_WAVEFORM_SNAPSHOT specifies start sample position in wave analyzer for desired sample range.
        /// In both cases nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified).</param>
        /// <param name="nEndPos">When nMode is WFAS_WAVE_FULL_WAVEFORM_SNAPSHOT specifies end sample position for full sample range in scrollbar.
        /// When nMode is WFAS_WAVE_RANGE_WAVEFORM_SNAPSHOT specifies end sample position in wave analyzer for desired sample range.
        /// In both cases nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified)</param>
        /// <param name="nBitmapWidth">Bitmap width.</param>
        /// <param name="nBitmapHeight">Bitmap height.</param>
        /// <param name="nChannel">Specifies channel of the waveform to be used.</param>
        /// <param name="strPathname">Stores bitmap in a file (strPathname should not be empty).</param>
        /// <param name="nFormat">Specifies a type of the image to be saved.</param>
        /// <param name="nFormatParameter">Provides picture format specific parameter (used for JPG and GIF formats, otherwise zero can be specified).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SnapshotViewSaveToFile(enumWaveSnapshotViewMode nMode, int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, enumWaveformChannels nChannel, String strPathname, enumGraphicFormats nFormat, int nFormatParameter)
        {
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.CreateWaveSnapshotViewOnSizedBitmap((short)(m_recorder.m_nRecorderIndex + 1000), (short)nMode, nStartPos, nEndPos, nBitmapWidth, nBitmapHeight, (short)nChannel, strPathname, (short)nFormat, nFormatParameter));
            return m_recorder.m_errorLast;
        }

        /// <summary>
        /// Creates bitmap view to memory in snapshot mode.
        /// </summary>
        /// <param name="nMode">Specifies snapshot view mode.</param>
        /// <param name="nStartPos">When nMode is WFAS_WAVE_FULL_WAVEFORM_SNAPSHOT specifies start sample position for full sample range in scrollbar.
        /// When nMode is WFAS_WAVE_RANGE_WAVEFORM_SNAPSHOT specifies start sample position in wave analyzer for desired sample range.
        /// In both cases nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified).</param>
        /// <param name="nEndPos">When nMode is WFAS_WAVE_FULL_WAVEFORM_SNAPSHOT specifies end sample position for full sample range in scrollbar.
        /// When nMode is WFAS_WAVE_RANGE_WAVEFORM_SNAPSHOT specifies end sample position in wave analyzer for desired sample range.
        /// In both cases nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified)</param>
        /// <param name="nBitmapWidth">Bitmap width.</param>
        /// <param name="nBitmapHeight">Bitmap height.</param>
        /// <param name="nChannel">Specifies channel of the waveform to be used.</param>
        /// <returns>Bitmap handle when success, NULL otherwise.</returns>
        public IntPtr SnapshotViewSaveToMemory(enumWaveSnapshotViewMode nMode, int nStartPos, int nEndPos, int nBitmapWidth, int nBitmapHeight, enumWaveformChannels nChannel)
        {

            // An empty path with format and parameter 0 keeps the snapshot in memory; the handle
            // is read only after success.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.CreateWaveSnapshotViewOnSizedBitmap((short)(m_recorder.m_nRecorderIndex + 1000), (short)nMode, nStartPos, nEndPos, nBitmapWidth, nBitmapHeight, (short)nChannel, "", 0, 0));

            if (m_recorder.m_errorLast != 0)
            {
                return ( IntPtr )0;
            }
            else
            {
                // Reads the same bitmap slot used by the sample-based memory views.
                return ( IntPtr )m_recorder.DJ.GetSoundWaveformBitmap((short)(m_recorder.m_nRecorderIndex + 1000));
            }
        }


        /// <summary>
        /// Draws wave into the specified HDC in snapshot mode.
        /// </summary>
        /// <param name="nMode">Specifies snapshot view mode.</param>
        /// <param name="hDC">Device context to draw onto.</param>
        /// <param name="nPosLeft">Specifies left position of drawing area.</param>
        /// <param name="nPosTop">Specifies top position of drawing area.</param>
        /// <param name="nWidth">Specifies width of drawing area.</param>
        /// <param name="nHeight">Specifies height of the drawing area.</param>
        /// <param name="nChannel">Specifies channel of the waveform to be used.</param>
        /// <param name="bShowMaskedGraphicItems">Specifies which graphic items will be displayed.</param>
        /// <param name="nStartPos">When nMode is WFAS_WAVE_FULL_WAVEFORM_SNAPSHOT specifies start sample position for full sample range in scrollbar.
        /// When nMode is WFAS_WAVE_RANGE_WAVEFORM_SNAPSHOT specifies start sample position in wave analyzer for desired sample range.
        /// In both cases nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified).</param>
        /// <param name="nEndPos">When nMode is WFAS_WAVE_FULL_WAVEFORM_SNAPSHOT specifies end sample position for full sample range in scrollbar.
        /// When nMode is WFAS_WAVE_RANGE_WAVEFORM_SNAPSHOT specifies end sample position in wave analyzer for desired sample range.
        /// In both cases nStartPos and nEndPos parameters are sample positions to display (a whole file when zero is specified)</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SnapshotViewDrawToHdc(enumWaveSnapshotViewMode nMode, int hDC, int nPosLeft, int nPosTop, int nWidth, int nHeight, enumWaveformChannels nChannel, bool bShowMaskedGraphicItems, int nStartPos, int nEndPos)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.DrawWaveSnapshotViewOnHDC((short)(m_recorder.m_nRecorderIndex + 1000), (short)nMode, hDC, nPosLeft, nPosTop, nWidth, nHeight, (short)nChannel, bShowMaskedGraphicItems, nStartPos, nEndPos));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets the graphic items mask which is used for managing graphic items in snapshot mode.
        /// </summary>
        /// <param name="nGraphicItemsMask">Bit mask of flags (see AA_WFAnalyzerGraphicItemsMask).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SnapshotViewGraphicItemsMaskSet(enumGraphicItemMaskValues nGraphicItemsMask)
        {
            // Same engine call as BitmapViewGraphicItemsMaskSet, so the mask is shared between the
            // two modes.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerGraphicItemsMaskSet((short)(m_recorder.m_nRecorderIndex + 1000), ( int )nGraphicItemsMask));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Returns width in pixels for specified range in snapshot mode.
        /// </summary>
        /// <param name="nStartPos">Starting sample position.</param>
        /// <param name="nEndPos">Ending sample position.</param>
        /// <param name="nWidth">Refreshed width in pixels.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SnapshotViewGetWidthForWaveform(int nStartPos, int nEndPos, ref int nWidth)
        {
            // A non-negative result is a width; a negative result is an error code.
            int nRetVal = m_recorder.DJ.GetSoundWaveformPeaksNumForRange((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos);
            if (nRetVal >= 0)
            {
                m_recorder.m_errorLast = enumErrorCodes.ERR_NOERROR;
                // nWidth is written only on success; on failure it keeps the caller's value.
                nWidth = nRetVal;
            }
            else
            {
                m_recorder.m_errorLast = (enumErrorCodes)nRetVal;
            }
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Sets formatted time settings for rulers.
        /// </summary>
        /// <param name="bShowHour">Specifies if to show hour in formatted time.</param>
        /// <param name="nNumberOfMsDigits">Specifies number of milliseconds digits to be used.</param>
        /// <param name="strHourSeparator">Defines hour separator in formatted time.</param>
        /// <param name="strMsSeparator">Defines milliseconds separator in formatted time.</param>
        /// <param name="bRemoveZeroes">Removes leading zeroes in displayed time.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SettingsRulersTimeFormatSet(bool bShowHour, int nNumberOfMsDigits, String strHourSeparator, String strMsSeparator, bool bRemoveZeroes)
        {

            // The engine takes its arguments in a different order from this method's parameters:
            // both separators come before the digit count, which is narrowed to short.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerFormattedTimeSettings((short)(m_recorder.m_nRecorderIndex + 1000), bShowHour, strHourSeparator, strMsSeparator, (short)nNumberOfMsDigits, bRemoveZeroes));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Enables/disables the analyzer's autozoom.
        /// </summary>
        /// <param name="bEnable">Specifies if to enable autozoom.</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes AutoZoomEnable(bool bEnable)
        {
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerAutoZoomEnable((short)(m_recorder.m_nRecorderIndex + 1000), bEnable));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets buffer's length with peak levels of the waveform within the specified time range.
        /// </summary>
        /// <param name="nStartPos">Specifies the start position for values retrieving (in ms).</param>
        /// <param name="nEndPos">Specifies the end position for values retrieving (in ms).</param>
        /// <param name="nBufferLength">Returns length of the peak level buffer in returned points.</param>
        public enumErrorCodes PeaksBufferLengthGet(int nStartPos, int nEndPos, ref int nBufferLength)
        {
            // Call this first to size the arrays passed to PeaksBufferGet.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetSoundWaveformPeakLevelsForRangeSize((short)(m_recorder.m_nRecorderIndex + 1000), nStartPos, nEndPos, ref nBufferLength));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets arrays of the minimum and maximum peak levels of the waveform within the specified time range.
        /// </summary>
        /// <param name="nChannel">Specifies channel of the waveform.</param>
        /// <param name="nStartPos">Specifies the start position for values retrieving (in ms).</param>
        /// <param name="nEndPos">Specifies the end position for values retrieving (in ms).</param>
        /// <param name="bValueInPerc">Specifies if the returned values will be in percents.</param>
        /// <param name="pBufferMin">Buffer with returned minimum values.</param>
        /// <param name="pBufferMax">Buffer with returned maximum (peaks) values.</param>
        /// <param name="nBufferLength">Specifies length of the returned buffers in points.</param>
        public enumErrorCodes PeaksBufferGet(short nChannel, int nStartPos, int nEndPos, bool bValueInPerc, short[] pBufferMin, short[] pBufferMax, int nBufferLength)
        {
            // Both arrays must hold at least nBufferLength items, the length from
            // PeaksBufferLengthGet.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.GetSoundWaveformPeakLevelsForRange((short)(m_recorder.m_nRecorderIndex + 1000), nChannel, nStartPos, nEndPos, bValueInPerc, pBufferMin, pBufferMax, nBufferLength));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Saves a snapshot of the analyzer window to file.
        /// </summary>
        /// <param name="strPathname">Specifies the pathname of the snapshot to be saved.</param>
        /// <param name="nFormat">Specifies a type of the image to be saved.</param>
        /// <param name="nFormatParameter">Provides picture format specific parameter (used for JPG and GIF formats, otherwise zero can be specified).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes SnapshotWindowSaveToFile(String strPathname, enumGraphicFormats nFormat, int nFormatParameter)
        {
            strPathname = m_recorder.CheckUnicodePathname(strPathname, true);
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerSnapshotWindowSaveToFile((short)(m_recorder.m_nRecorderIndex + 1000), strPathname, (short)nFormat, nFormatParameter));
            return m_recorder.m_errorLast;
        }


        /// <summary>
        /// Gets a wave analyzer rectangle where the requested mouse click was done.
        /// </summary>
        /// <param name="xPos">Specifies the x position (of a mouse click).</param>
        /// <param name="yPos">Specifies the y position (of a mouse click).</param>
        /// <param name="nRectangle">Returns a rectangle where the click was done (see AA_WaveAnalyzerRectangles).</param>
        /// <returns>Error code.</returns>
        public enumErrorCodes MouseActionRectangleGet(int xPos, int yPos, ref enumWaveAnalyzerRectangles nRectangle)
        {
            short nRetRectangle = 0;
            // x and y are in the analyzer window's coordinates; the rectangle ID comes back as a
            // short and is cast to the enum.
            m_recorder.m_errorLast = (enumErrorCodes)( m_recorder.DJ.WaveformAnalyzerMouseActionRectangleGet((short)(m_recorder.m_nRecorderIndex + 1000), xPos, yPos, ref nRetRectangle));
            nRectangle = (enumWaveAnalyzerRectangles)nRetRectangle;
            return m_recorder.m_errorLast;
        }
    }
}
