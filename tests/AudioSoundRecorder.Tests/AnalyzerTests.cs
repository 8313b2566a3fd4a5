// Tests of the waveform analyzer (WaveformAnalyzer.cs) of the control hosted on a form, through the engine stand-in.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using AdjMmsEngWrapper;
using Xunit;

namespace AudioSoundRecorder.Tests
{
	public class AnalyzerTests : IDisposable
	{
		const enumErrorCodes OK = enumErrorCodes.ERR_NOERROR;
		// The engine's graphic item types, which a type argument also takes as a mask.
		const enumGraphicItemType VLINE = (enumGraphicItemType)1, HLINE = (enumGraphicItemType)2, RANGE = (enumGraphicItemType)4;

		readonly Host host = new Host();
		readonly AudioSoundRecorder r;
		readonly WaveformAnalyzer wa;
		// Save/Load go through a folder with a non-ASCII name, so CheckUnicodePathname's GetShortPathName (the shim) is used.
		readonly string strDir = Path.Combine(Path.GetTempPath(), "analyzer é " + Guid.NewGuid().ToString("N"));

		/// <summary>A getter that gives its value through a ref parameter, as the settings getters do.</summary>
		delegate enumErrorCodes Getter<T>(ref T value);

		public AnalyzerTests()
		{
			Directory.CreateDirectory(strDir);
			r = host.Recorder;
			wa = r.DisplayWaveformAnalyzer;
			Assert.Equal(OK, wa.Create(host.Form.Handle, 10, 20, 400, 200));
		}

		public void Dispose()
		{
			host.Dispose();
			Directory.Delete(strDir, true);
		}

		/// <summary>Checks that each of the calls (made in order) succeeded.</summary>
		static void Ok(params enumErrorCodes[] results)
		{
			Assert.All(results, e => Assert.Equal(OK, e));
		}

		/// <summary>A file in the folder with the non-ASCII name.</summary>
		string PathOf(string strName)
		{
			return Path.Combine(strDir, strName);
		}

		/// <summary>A stream over the bytes of a file, whose buffer the control takes (GetBuffer).</summary>
		MemoryStream StreamOf(string strName)
		{
			byte[] data = File.ReadAllBytes(PathOf(strName));
			return new MemoryStream(data, 0, data.Length, false, true);
		}

		/// <summary>What the analyzer in the engine holds under a name (for calls that have no getter).</summary>
		string Kept(string strKey)
		{
			return host.Engine.analyzer.settings[strKey];
		}

		/// <summary>A settings struct with a value of its own in each field (colours opaque, as the control gives them back).</summary>
		static T Filled<T>(int nSeed) where T : struct
		{
			object o = default(T);
			foreach (FieldInfo f in typeof(T).GetFields())
			{
				Type t = f.FieldType;
				nSeed++;
				f.SetValue(o, t == typeof(bool) ? nSeed % 2 == 0 : t == typeof(Color) ? Color.FromArgb(nSeed, 2 * nSeed, 3 * nSeed) : t == typeof(float) ? nSeed + 0.5f : t.IsEnum ? Enum.ToObject(t, nSeed) : (object)nSeed);
			}
			return (T)o;
		}

		/// <summary>Sets settings, which the control converts to the engine's struct, and checks that the getter converts them back as they were.</summary>
		static void RoundTrip<T>(T settings, Func<T, enumErrorCodes> set, Getter<T> get)
		{
			T back = default(T);
			Ok(set(settings), get(ref back));
			Assert.Equal(settings, back);
		}

		/// <summary>
		/// Runs a getter that ends with Font.FromLogFont, which under Mono throws InvalidCastException (it unboxes
		/// to its own LOGFONT): there the font can't come back, while everything else was given back before.
		/// </summary>
		void GetWithFont(Func<enumErrorCodes> get)
		{
			try
			{
				Assert.Equal(OK, get());
			}
			catch (InvalidCastException) when (Type.GetType("Mono.Runtime") != null)
			{
				Assert.Equal(OK, r.LastError);
			}
		}

		[Fact]
		public void WindowIsCreatedMovedShownRepaintedAndDestroyed()
		{
			int x = 0, y = 0, w = 0, h = 0;
			enumWaveAnalyzerRectangles rect = 0;
			IntPtr hPainted = IntPtr.Zero;
			r.WaveAnalyzerPaintDone += (sender, e) => hPainted = e.hWnd;
			Assert.Equal(ColorTranslator.ToWin32(host.Form.BackColor), host.Engine.analyzer.nBackColor);
			Ok(wa.Move(5, 6, 300, 150), wa.GetRectangle(0, 0, ref x, ref y, ref w, ref h), wa.MouseActionRectangleGet(5, 10, ref rect), wa.Refresh());
			Assert.Equal(new[] { 5, 6, 300, 150 }, new[] { x, y, w, h });
			Host.Refused(r, djWrapper.ERR_GENERIC, wa.MouseActionRectangleGet(500, 10, ref rect));
			Assert.True(Host.PumpUntil(() => hPainted == host.Form.Handle));
			Ok(wa.Show(false));
			Assert.False(host.Engine.analyzer.bShown);
			Ok(wa.Destroy());
			Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, wa.Move(0, 0, 10, 10));
			// A colour reaches the engine as 0x00BBGGRR.
			Ok(wa.Create(host.Form.Handle, 1, 2, 30, 40, Color.FromArgb(10, 20, 30)));
			Assert.Equal(0x1E140A, host.Engine.analyzer.nBackColor);
		}

		[Fact]
		public void AnalysisReportsItsPeaksWhichAreSavedAndLoaded()
		{
			int nPeaks = 0, nLoaded = 0, nBegin = 0, nEnd = 0;
			float fMin = 0, fMax = 0;
			bool bStarted = false;
			WaveAnalysisDoneEventArgs done = null;
			r.WaveAnalysisStart += (sender, e) => bStarted = true;
			short nPercentage = 0;
			r.WaveAnalysisPerc += (sender, e) => nPercentage = e.nPercentage;
			r.WaveAnalysisDone += (sender, e) => done = e;
			host.LoadAndAnalyze(5000);
			Assert.True(Host.PumpUntil(() => done != null) && bStarted && nPercentage == 100);
			Ok(wa.PeaksBufferLengthGet(0, 0, ref nPeaks), wa.PeaksBufferGet(0, 1000, 1020, false, new short[2], new short[2], 2), wa.GetMinMaxPeakLevelsForRange(0, 5000, ref fMin, ref fMax, 0), wa.AnalyzeAbort());
			Assert.Equal(nPeaks, done.nTotalPeaksDetected);
			Assert.Equal((float)r.DJ.GetSoundDuration((short)(r.m_nRecorderIndex + 1000)) / nPeaks, done.fPeakDurationInMs);

			// Empty settings show a silent sound of the given length, without peaks, until peaks are loaded.
			Ok(wa.PeaksSave(PathOf("peaks.txt")), wa.SetEmptySettings(60000, 2), wa.GetDisplayRange(ref nBegin, ref nEnd));
			Assert.Equal(60000, nEnd);
			Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, wa.PeaksBufferLengthGet(0, 0, ref nLoaded));
			Ok(wa.PeaksLoad(PathOf("peaks.txt")), wa.PeaksBufferLengthGet(0, 0, ref nLoaded));
			Assert.Equal(nPeaks, nLoaded);
			byte[] peaks = File.ReadAllBytes(PathOf("peaks.txt"));
			Ok(wa.SetEmptySettings(60000, 2), wa.PeaksLoadFromMemory(peaks, peaks.Length), wa.GetDisplayRange(ref nBegin, ref nEnd));
			Assert.Equal(5000, nEnd);
		}

		[Fact]
		public void ChangesOfSelectionRangeAndWidthGoToTheCallbacksAndEvents()
		{
			List<string> got = new List<string>();
			Ok(r.CallbackWaveformAnalyzerSelectionSet((nPlayer, bSel, nBegin, nEnd) => got.Add($"selection callback {bSel} {nBegin} {nEnd}")),
				r.CallbackWaveformAnalyzerRangeSet((nPlayer, nBegin, nEnd) => got.Add($"range callback {nBegin} {nEnd}")),
				r.CallbackWaveformAnalyzerWidthSet((nPlayer, nMs, nPixels) => got.Add($"width callback {nMs} {nPixels}")));
			r.WaveAnalyzerSelectionChange += (sender, e) => got.Add($"selection {e.bSelectionAvailable} {e.nBeginPosInMs} {e.nEndPosInMs}");
			r.WaveAnalyzerDisplayRangeChange += (sender, e) => got.Add($"range {e.nBeginPosInMs} {e.nEndPosInMs}");
			r.WaveAnalyzerDisplayWidthChange += (sender, e) => got.Add($"width {e.nWidthInMs} {e.nWidthInPixels}");
			// The range and width the analyzer gives, as the callbacks (during the call) and then the events report a change of both.
			Func<string[]> view = () =>
			{
				int nBegin = 0, nEnd = 0, nMs = 0, nPixels = 0;
				Ok(wa.GetDisplayRange(ref nBegin, ref nEnd), wa.GetDisplayWidth(ref nMs, ref nPixels));
				return new[] { $"range callback {nBegin} {nEnd}", $"width callback {nMs} {nPixels}", $"range {nBegin} {nEnd}", $"width {nMs} {nPixels}" };
			};
			// The window's width (from its creation), then the whole sound analysed, are reported; an event gives the view as it is when it arrives.
			host.LoadAndAnalyze(5000);
			Host.Expect(got, "range callback 0 5000", "width callback 5000 400", "width 5000 400", "range 0 5000", "width 5000 400");
			Ok(wa.SetDisplayRange(1000, 3000));
			Host.Expect(got, "range callback 1000 3000", "width callback 2000 400", "range 1000 3000", "width 2000 400");
			string[] before = view();
			Ok(wa.ZoomIn());
			Host.Expect(got, view());
			Ok(wa.ZoomOut());
			Host.Expect(got, before);
			Ok(wa.Scroll(100));
			Host.Expect(got, view().Where(s => s.StartsWith("range")).ToArray());
			Ok(wa.SetSelection(true, 200, 700));
			Host.Expect(got, "selection callback True 200 700", "selection True 200 700");
			Ok(wa.ZoomToSelection(true));
			Host.Expect(got, "selection callback False 200 700", "range callback 200 700", "width callback 500 400", "selection False 200 700", "range 200 700", "width 500 400");
			Ok(wa.ZoomToFullSound());
			Host.Expect(got, view());
		}

		[Fact]
		public void ViewOptionsReachTheEngine()
		{
			enumWaveAnalyzerViewModes mode = 0;
			// The control hands the time format's arguments on in the engine's own order.
			Ok(wa.ViewModeSet((enumWaveAnalyzerViewModes)1), wa.ViewModeGet(ref mode), wa.AutoZoomEnable(true), wa.MouseSelectionEnable(false),
				wa.SetTrackerCursors((enumTrackerCursorModes)2, (IntPtr)11, (IntPtr)12), wa.SetVerticalZoomFactor(250), wa.SettingsRulersTimeFormatSet(true, 2, "h", ",", false));
			Assert.Equal(1, (int)mode);
			Assert.Equal(new[] { "1", "0", "2", "11", "12", "2.5", "1", "2", "h", ",", "0" }, new[] { "misc.bAutoZoom", "misc.bMouseSelection", "misc.nCursorMode", "misc.hCursorResize", "misc.hCursorPan",
				"view.fVerticalZoomFactor", "misc.bShowHour", "misc.nMsDigits", "misc.strHourSeparator", "misc.strMsSeparator", "misc.bRemoveZeroes" }.Select(Kept));
		}

		[Fact]
		public void VerticalLinesAreKeptSavedLoadedAndReportedWhenMovedOrReached()
		{
			host.LoadAndAnalyze(5000);
			Ok(wa.VerticalLineAdd(7, 1000, Color.Red, 0, 2), wa.VerticalLineAddWithName(8, "Cue", 2000, Color.Blue, 0, 1), wa.VerticalLineParamsSet(7, Color.Green, (enumWaveformLineModes)1, 3), wa.VerticalLineShow(8, false));
			var lines = host.Engine.analyzer.vlines;
			Assert.Equal(new[] { "3", "1", "0" }, new[] { lines[0]["line.nWidth"], lines[0]["line.nDashStyle"], lines[1]["shown"] });
			Assert.Equal("Cue", wa.VerticalLineNameGet(8));
			Ok(wa.VerticalLineNameSet(8, "Chorus"), wa.VerticalLinesSave(PathOf("lines.txt")), wa.VerticalLineRemove(7));
			Host.Refused(r, djWrapper.ERR_INVALID_INDEX, wa.VerticalLineGetPosition(7));
			Ok(wa.VerticalLineNameSet(8, "Other"), wa.VerticalLinesLoad(PathOf("lines.txt")));
			Assert.Equal(new object[] { 1000, "Chorus" }, new object[] { wa.VerticalLineGetPosition(7), wa.VerticalLineNameGet(8) });

			// A line moved by code is reported so, where it now is; one the playback of a recorded sound (300 ms) passes is reported reached.
			bool bMovedByCode = false;
			short nReached = 0;
			List<string> events = Host.Events(r);
			byte[] memory = new byte[52920];
			r.WaveAnalyzerLineMoved += (sender, e) => bMovedByCode |= e.nUniqueID == 8 && e.bMovedByCode && e.nPosInMs == 100;
			r.WaveAnalyzerLineReached += (sender, e) => nReached = e.nUniqueID;
			Ok(wa.VerticalLineSetPosition(8, 100), r.RecorderStartFromMemory(44100, 2, 16, "", memory, memory.Length));
			Host.Expect(events, "started", "stopped True");
			Ok(r.RecordedSound.Play());
			Assert.True(Host.PumpUntil(() => nReached == 8 && bMovedByCode));
		}

		[Fact]
		public void GraphicItemsKeepTheirSettingsAndPositionsAndAreShownRemovedSavedAndLoaded()
		{
			host.LoadAndAnalyze(5000);
			WaveAnalyzerHorzLineMovingEventArgs moving = null;
			r.WaveAnalyzerHorzLineMoving += (sender, e) => moving = e;
			short v = wa.GraphicItemVerticalLineAdd("V", 1000, Color.Red, 0, 1, 0), h = wa.GraphicItemHorizontalLineAdd("H", "level", 500, 2500, Filled<WANALYZER_HORIZONTAL_LINE>(2));
			short g = wa.GraphicItemWaveRangeAdd("R", 3000, 4000, Color.Red, Color.Blue, 0), nCount = 0, nId = 0;
			int nStart = 0, nEnd = 0, nHorzStart = 0, nHorzEnd = 0, nPerc = 0;
			enumGraphicItemType type = 0;
			RoundTrip(Filled<WANALYZER_VERTICAL_LINE>(20), s => wa.GraphicItemVerticalLineParamsSet(v, s), (ref WANALYZER_VERTICAL_LINE s) => wa.GraphicItemVerticalLineParamsGet(v, ref s));
			RoundTrip(Filled<WANALYZER_HORIZONTAL_LINE>(21), s => wa.GraphicItemHorizontalLineParamsSet(h, s), (ref WANALYZER_HORIZONTAL_LINE s) => wa.GraphicItemHorizontalLineParamsGet(h, ref s));
			RoundTrip(Filled<WANALYZER_WAVE_RANGE>(22), s => wa.GraphicItemWaveRangeParamsSet(g, s), (ref WANALYZER_WAVE_RANGE s) => wa.GraphicItemWaveRangeParamsGet(g, ref s));
			// A horizontal line moved by code is reported so, where it now is.
			Ok(wa.GraphicItemHorzPositionSet(h, 600, 900));
			Assert.True(Host.PumpUntil(() => moving != null));
			Assert.Equal(new object[] { h, true, 600, 900 }, new object[] { moving.nUniqueID, moving.bMovedByCode, moving.nStartPosInMs, moving.nEndPosInMs });
			Ok(wa.GraphicItemPositionSet(g, 3500, 4500), wa.GraphicItemPositionGet(g, ref nStart, ref nEnd), wa.GraphicItemHorzPositionGet(h, ref nHorzStart, ref nHorzEnd),
				wa.GraphicItemVertPositionSet(h, 25), wa.GraphicItemVertPositionGet(h, ref nPerc), wa.GraphicItemTypeGet(g, ref type));
			Assert.Equal(new object[] { 3500, 4500, 600, 900, 25, RANGE, "level" }, new object[] { nStart, nEnd, nHorzStart, nHorzEnd, nPerc, type, wa.GraphicItemDescriptionGet(h) });
			Ok(wa.GraphicItemNameSet(h, "Floor"), wa.GraphicItemDescriptionSet(h, "floor"), wa.GraphicItemShow(v, false), wa.GraphicItemsTypeShow(HLINE, false));
			Assert.Equal(new[] { "Floor", "floor", "0", "0", "1" }, new[] { wa.GraphicItemNameGet(h), wa.GraphicItemDescriptionGet(h) }.Concat(host.Engine.analyzer.items.Select(d => d["shown"])));

			Ok(wa.GraphicItemsSave(PathOf("items.txt")), wa.GraphicItemRemove(v), wa.GraphicItemsTypeRemove(HLINE), wa.GraphicItemsTypeCountGet(VLINE | HLINE | RANGE, ref nCount));
			Assert.Equal(1, nCount);
			Ok(wa.GraphicItemsLoad(PathOf("items.txt")), wa.GraphicItemsTypeCountGet(VLINE | HLINE, ref nCount), wa.GraphicItemsTypeRemove(VLINE | HLINE | RANGE),
				wa.GraphicItemsLoadFromMemoryStream(StreamOf("items.txt")), wa.GraphicItemUniqueIdGet(VLINE | RANGE, 1, ref nId));
			Assert.Equal(new short[] { 2, g }, new[] { nCount, nId });
		}

		[Fact]
		public void BuddyPicturesAndTextsKeepTheirSettingsAndFont()
		{
			host.LoadAndAnalyze(5000);
			short id = wa.GraphicItemVerticalLineAdd("V", 1000, Color.Red, 0, 1, 0);
			IntPtr hBitmap = IntPtr.Zero;
			WANALYZER_BUDDY_PICTURE pic = Filled<WANALYZER_BUDDY_PICTURE>(1);
			Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold | FontStyle.Italic), fontBack = null;
			string strText = null;
			File.WriteAllBytes(PathOf("pic.bmp"), new byte[] { 66, 77 });
			Ok(wa.GraphicItemBuddyPictureSetFromFile(id, PathOf("pic.bmp"), pic), wa.GraphicItemBuddyPictureSetFromMemoryStream(id, StreamOf("pic.bmp"), pic),
				wa.GraphicItemBuddyPictureSetFromHandle(id, (IntPtr)0x5150, pic), wa.GraphicItemBuddyPictureGet(id, ref hBitmap), wa.GraphicItemBuddyTextSet(id, "Intro", Filled<WANALYZER_BUDDY_TEXT>(1), ref font));
			Assert.Equal((IntPtr)0x5150, hBitmap);
			RoundTrip(Filled<WANALYZER_BUDDY_PICTURE>(10), s => wa.GraphicItemBuddyPictureParamsSet(id, s), (ref WANALYZER_BUDDY_PICTURE s) => wa.GraphicItemBuddyPictureParamsGet(id, ref s));
			RoundTrip(Filled<WANALYZER_BUDDY_TEXT>(10), s => wa.GraphicItemBuddyTextParamsSet(id, s), (ref WANALYZER_BUDDY_TEXT s) => wa.GraphicItemBuddyTextParamsGet(id, ref s));
			GetWithFont(() => wa.GraphicItemBuddyTextGet(id, ref strText, ref fontBack));
			Assert.Equal("Intro", strText);
			// The engine got the font's own LOGFONT and face name.
			var item = host.Engine.analyzer.items[0];
			Assert.Equal(new[] { font.Name, "700", "1" }, new[] { item["font.lfFaceName"], item["font.lfWeight"], item["font.lfItalic"] });
		}

		[Fact]
		public void SettingsOfEachFamilyComeBackAsSetAndAreSavedAndLoaded()
		{
			WANALYZER_GENERAL_SETTINGS general = Filled<WANALYZER_GENERAL_SETTINGS>(3), loaded = default(WANALYZER_GENERAL_SETTINGS), fromMemory = loaded;
			WANALYZER_RULERS_SETTINGS rulers = Filled<WANALYZER_RULERS_SETTINGS>(6), rulersBack = default(WANALYZER_RULERS_SETTINGS);
			Font font = null, rulersFont = new Font(FontFamily.GenericMonospace, 9);
			// No colour reaches the engine as -1, and comes back as none.
			general.colorPositionLine = Color.Empty;
			RoundTrip(Filled<WAVEFORM_ANALYZER_SETTINGS>(1), wa.SetGraphicalSettings, wa.GetGraphicalSettings);
			RoundTrip(Filled<WAVEFORM_ANALYZER_SETTINGS_2>(2), wa.SetGraphicalSettings2, wa.GetGraphicalSettings2);
			RoundTrip(Filled<WANALYZER_SCROLLBARS_SETTINGS>(4), wa.SettingsScrollbarsSet, wa.SettingsScrollbarsGet);
			RoundTrip(Filled<WANALYZER_WAVEFORM_SETTINGS>(5), wa.SettingsWaveSet, wa.SettingsWaveGet);
			RoundTrip(general, wa.SettingsGeneralSet, wa.SettingsGeneralGet);
			Ok(wa.SettingsRulersSet(rulers, rulersFont));
			GetWithFont(() => wa.SettingsRulersGet(ref rulersBack, ref font));
			Assert.Equal(rulers, rulersBack);
			// The font set comes back; under Mono, where FromLogFont throws, as the face name the getter was given.
			Assert.Equal(rulersFont.Name, font != null ? font.Name : Kept("font.lfFaceName"));

			Ok(wa.SettingsSave(PathOf("settings.txt")), wa.SettingsGeneralSet(default(WANALYZER_GENERAL_SETTINGS)), wa.SettingsLoad(PathOf("settings.txt")), wa.SettingsGeneralGet(ref loaded),
				wa.SettingsGeneralSet(default(WANALYZER_GENERAL_SETTINGS)), wa.SettingsLoadFromMemoryStream(StreamOf("settings.txt")), wa.SettingsGeneralGet(ref fromMemory));
			Assert.Equal(new[] { general, general }, new[] { loaded, fromMemory });
		}

		[Fact]
		public void BitmapAndSnapshotViewsTakeSamplesAndGiveTheEnginesResult()
		{
			host.LoadAndAnalyze(5000);
			int nWidth = 0, nKept = 7;
			// Ranges are in samples: 200000 samples lie inside the 5 s sound, 200000 ms would not.
			Ok(wa.CreateFileBitmapView(0, 200000, 300, 100, 0, PathOf("view.bmp")), wa.BitmapViewSaveToFile(0, 200000, 300, 100, 0, PathOf("view.png"), 0, 0),
				wa.BitmapViewDrawToHdc((IntPtr)77, 0, 0, 300, 100, 0, false, false, 0, 5000), wa.BitmapViewGraphicItemsMaskSet((enumGraphicItemMaskValues)5));
			Assert.Equal("5", Kept("misc.nGraphicItemsMask"));
			Host.Refused(r, djWrapper.ERR_GENERIC, wa.BitmapViewSaveToFile(0, 5000, 0, 100, 0, PathOf("view.png"), 0, 0));
			// Nothing is rendered, so the engine gives no bitmap; a refused one gives none either, and the reason.
			Host.Is(r, IntPtr.Zero, wa.CreateMemoryBitmapView(0, 5000, 300, 100, 0));
			Host.Is(r, IntPtr.Zero, wa.BitmapViewSaveToMemory(0, 5000, 0, 100, 0), (enumErrorCodes)djWrapper.ERR_GENERIC);
			Ok(wa.BitmapViewVerticalLineAdd(3, 700, Color.Red, 0, 1));
			Assert.Equal(700, wa.VerticalLineGetPosition(3));
			Ok(wa.BitmapViewVerticalLineRemove(3));
			Assert.Empty(host.Engine.analyzer.vlines);
			Ok(wa.SnapshotViewSaveToFile(0, 0, 200000, 300, 100, 0, PathOf("snap.png"), 0, 0), wa.SnapshotViewDrawToHdc(0, 77, 0, 0, 300, 100, 0, false, 0, 200000),
				wa.SnapshotViewGraphicItemsMaskSet((enumGraphicItemMaskValues)2), wa.SnapshotWindowSaveToFile(PathOf("window.png"), 0, 0));
			Assert.Equal("2", Kept("misc.nGraphicItemsMask"));
			Host.Is(r, IntPtr.Zero, wa.SnapshotViewSaveToMemory(0, 0, 200000, 300, 100, 0));
			// The widths of a range are the engine's. Without peaks they are refused: the snapshot's leaves the width it was given, GetBitmapViewWidth alone leaves LastError.
			Ok(wa.SnapshotViewGetWidthForWaveform(0, 110250, ref nWidth));
			Host.Is(r, nWidth, wa.BitmapViewGetWidth(0, 110250));
			Assert.Equal(nWidth, wa.GetBitmapViewWidth(0, 110250));
			Ok(wa.FreeMemory());
			Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, wa.SnapshotViewGetWidthForWaveform(0, 5000, ref nKept));
			Assert.Equal(7, nKept);
			Host.Refused(r, djWrapper.ERR_NOT_AVAILABLE, wa.BitmapViewGetWidth(0, 5000));
			Ok(wa.Refresh());
			Host.Is(r, (int)djWrapper.ERR_NOT_AVAILABLE, wa.GetBitmapViewWidth(0, 5000));
		}

		[Fact]
		public void UnknownItemsMissingFilesAndSelectionsOutsideTheSoundAreRefused()
		{
			host.LoadAndAnalyze(5000);
			WANALYZER_WAVE_RANGE wr = Filled<WANALYZER_WAVE_RANGE>(1);
			bool bSel = false;
			int nBegin = 0, nEnd = 0;
			Host.Refused(r, djWrapper.ERR_INVALID_INDEX, wa.GraphicItemNameGet(99));
			Host.Refused(r, djWrapper.ERR_INVALID_INDEX, wa.GraphicItemRemove(99));
			// A refused getter leaves the settings it was given.
			Host.Refused(r, djWrapper.ERR_INVALID_INDEX, wa.GraphicItemWaveRangeParamsGet(99, ref wr));
			Assert.Equal(Filled<WANALYZER_WAVE_RANGE>(1), wr);
			// An item the engine does not add has no id; LastError gives the engine's reason.
			Host.Is(r, (short)0, wa.GraphicItemWaveRangeAdd("R", 300, 200, Color.Red, Color.Blue, 0), (enumErrorCodes)djWrapper.ERR_GENERIC);
			Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, wa.SettingsLoad(PathOf("none.txt")));
			Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, wa.GraphicItemsLoad(PathOf("none.txt")));
			Host.Refused(r, djWrapper.ERR_FILE_NOT_FOUND, wa.PeaksLoad(PathOf("none.txt")));
			Ok(wa.SetSelection(true, 100, 200));
			Host.Refused(r, djWrapper.ERR_GENERIC, wa.SetSelection(true, 4000, 9000));
			Host.Refused(r, djWrapper.ERR_GENERIC, wa.SetDisplayRange(4000, 9000));
			Ok(wa.GetSelection(ref bSel, ref nBegin, ref nEnd));
			Assert.Equal(new[] { 1, 100, 200 }, new[] { bSel ? 1 : 0, nBegin, nEnd });
		}
	}
}
