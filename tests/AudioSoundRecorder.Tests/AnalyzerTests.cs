// Tests of the waveform analyzer (WaveformAnalyzer.cs) through the engine stand-in.
using System;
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
		readonly WaveformAnalyzer wa;
		// Save/Load go through a folder with a non-ASCII name, so CheckUnicodePathname's GetShortPathName (the shim) is used.
		readonly string strDir = Path.Combine(Path.GetTempPath(), "analyzer é " + Guid.NewGuid().ToString("N"));

		public AnalyzerTests()
		{
			Directory.CreateDirectory(strDir);
			wa = host.Recorder.DisplayWaveformAnalyzer;
			Assert.Equal(OK, wa.Create(host.Form.Handle, 10, 20, 400, 200));
		}

		public void Dispose()
		{
			host.Dispose();
			Directory.Delete(strDir, true);
		}

		static MemoryStream Stream(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			ms.Write(data, 0, data.Length);
			return ms;
		}

		string PathOf(string strName)
		{
			return Path.Combine(strDir, strName);
		}

		/// <summary>Loads a sound of 5 s (the stand-in takes its length from the file size) and analyses it.</summary>
		void LoadAndAnalyze()
		{
			File.WriteAllBytes(PathOf("sound.wav"), new byte[882100]);
			Assert.Equal(OK, host.Recorder.LoadSoundForPlayback(PathOf("sound.wav")));
			Assert.Equal(OK, wa.AnalyzeFullSound());
		}

		/// <summary>What the analyzer state in the engine holds under a name (for calls that have no getter).</summary>
		string Kept(string strKey)
		{
			return host.Engine.analyzer.settings[strKey];
		}

		/// <summary>A settings struct with every field set to a value of its own (colours opaque, as the engine keeps them).</summary>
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

		/// <summary>
		/// Runs a getter that ends with Font.FromLogFont. Mono's FromLogFont unboxes its argument to its
		/// own internal LOGFONT struct, so the control's LOGFONT throws InvalidCastException there: the
		/// font can't come back under Mono, while everything else was given back before it throws.
		/// </summary>
		void GetWithFont(Func<enumErrorCodes> get)
		{
			try
			{
				Assert.Equal(OK, get());
			}
			catch (InvalidCastException) when (Type.GetType("Mono.Runtime") != null)
			{
				Assert.Equal(OK, host.Recorder.LastError);
			}
		}

		[Fact]
		public void WindowIsCreatedMovedShownAndDestroyed()
		{
			int x = 0, y = 0, w = 0, h = 0;
			djWrapper.Recorder rec = host.Engine;
			Assert.Equal(ColorTranslator.ToWin32(host.Form.BackColor), rec.analyzer.nBackColor);
			Assert.Equal(OK, wa.Move(5, 6, 300, 150));
			Assert.Equal(OK, wa.GetRectangle(0, 0, ref x, ref y, ref w, ref h));
			Assert.Equal(new[] { 5, 6, 300, 150 }, new[] { x, y, w, h });
			Assert.Equal(OK, wa.Show(false));
			Assert.False(rec.analyzer.bShown);
			Assert.Equal(OK, wa.Refresh());

			Assert.Equal(OK, wa.Destroy());
			Assert.Equal((enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE, wa.Move(0, 0, 10, 10));
			Assert.Equal((enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE, wa.Refresh());
			Assert.Equal(OK, wa.Create(host.Form.Handle, 1, 2, 30, 40, Color.FromArgb(10, 20, 30)));
			Assert.Equal(0x1E140A, rec.analyzer.nBackColor);
			Assert.Equal(OK, wa.GetRectangle(0, 0, ref x, ref y, ref w, ref h));
			Assert.Equal(new[] { 1, 2, 30, 40 }, new[] { x, y, w, h });
		}

		[Fact]
		public void AnalysisGivesThePeaksOfTheLoadedSound()
		{
			int nLength = 0;
			Assert.Equal((enumErrorCodes)djWrapper.ERR_NOT_AVAILABLE, wa.PeaksBufferLengthGet(0, 0, ref nLength));
			LoadAndAnalyze();
			Assert.Equal(OK, wa.PeaksBufferLengthGet(0, 5000, ref nLength));
			Assert.Equal(500, nLength);
			Assert.Equal(OK, wa.PeaksBufferLengthGet(1000, 2000, ref nLength));
			Assert.Equal(100, nLength);
			short[] min = { 7, 7 }, max = { 7, 7 };
			Assert.Equal(OK, wa.PeaksBufferGet(0, 1000, 1020, false, min, max, 2));
			Assert.Equal(new short[] { 0, 0 }, max);
			float fMin = 1, fMax = 1;
			Assert.Equal(OK, wa.GetMinMaxPeakLevelsForRange(0, 5000, ref fMin, ref fMax, 0));
			Assert.Equal(0f, fMax);
			Assert.Equal(OK, wa.AnalyzeAbort());
		}

		[Fact]
		public void ViewGivesBackWhatWasSetAndZoomChangesTheRange()
		{
			LoadAndAnalyze();
			int nBegin = 0, nEnd = 0, nMs = 0, nPixels = 0;
			bool bSel = false;
			Func<int[]> range = () =>
			{
				Assert.Equal(OK, wa.GetDisplayRange(ref nBegin, ref nEnd));
				return new[] { nBegin, nEnd };
			};
			Assert.Equal(new[] { 0, 5000 }, range());
			Assert.Equal(OK, wa.SetDisplayRange(1000, 3000));
			Assert.Equal(new[] { 1000, 3000 }, range());
			Assert.Equal(OK, wa.GetDisplayWidth(ref nMs, ref nPixels));
			Assert.Equal(new[] { 2000, 400 }, new[] { nMs, nPixels });
			Assert.Equal(OK, wa.Scroll(100));
			Assert.Equal(new[] { 1500, 3500 }, range());
			Assert.Equal(OK, wa.ZoomIn());
			Assert.Equal(new[] { 2000, 3000 }, range());
			Assert.Equal(OK, wa.ZoomOut());
			Assert.Equal(new[] { 1500, 3500 }, range());
			// A new selection is reported to its callback and raises the control's event.
			object[] selection = null;
			WaveAnalyzerSelectionChangeEventArgs selected = null;
			Assert.Equal(OK, host.Recorder.CallbackWaveformAnalyzerSelectionSet((nPlayer, bAvailable, nSelBegin, nSelEnd) => selection = new object[] { nPlayer, bAvailable, nSelBegin, nSelEnd }));
			host.Recorder.WaveAnalyzerSelectionChange += (sender, e) => selected = e;
			Assert.Equal(OK, wa.SetSelection(true, 200, 700));
			Assert.Equal(new object[] { (short)(host.Recorder.m_nRecorderIndex + 1000), true, 200, 700 }, selection);
			Assert.True(Host.PumpUntil(() => selected != null) && selected.nBeginPosInMs == 200);
			Assert.Equal(OK, wa.GetSelection(ref bSel, ref nBegin, ref nEnd));
			Assert.Equal(new[] { 1, 200, 700 }, new[] { bSel ? 1 : 0, nBegin, nEnd });
			Assert.Equal(OK, wa.ZoomToSelection(true));
			Assert.Equal(new[] { 200, 700 }, range());
			Assert.Equal(OK, wa.GetSelection(ref bSel, ref nBegin, ref nEnd));
			Assert.False(bSel);
			Assert.Equal(OK, wa.ZoomToFullSound());
			Assert.Equal(new[] { 0, 5000 }, range());

			enumWaveAnalyzerViewModes mode = 0;
			Assert.Equal(OK, wa.ViewModeSet((enumWaveAnalyzerViewModes)1));
			Assert.Equal(OK, wa.ViewModeGet(ref mode));
			Assert.Equal(1, (int)mode);
			Assert.Equal(OK, wa.AutoZoomEnable(true));
			Assert.Equal(OK, wa.MouseSelectionEnable(false));
			Assert.Equal(OK, wa.SetTrackerCursors((enumTrackerCursorModes)2, (IntPtr)11, (IntPtr)12));
			Assert.Equal(new[] { "1", "0", "2", "11", "12" }, new[] { Kept("misc.bAutoZoom"), Kept("misc.bMouseSelection"), Kept("misc.nCursorMode"), Kept("misc.hCursorResize"), Kept("misc.hCursorPan") });
			WANALYZER_GENERAL_SETTINGS general = default(WANALYZER_GENERAL_SETTINGS);
			Assert.Equal(OK, wa.SetVerticalZoomFactor(250));
			Assert.Equal(OK, wa.SettingsGeneralGet(ref general));
			Assert.Equal(2.5f, general.fVerticalZoomFactor);

			// With a top ruler of 30 pixels, the wave starts below it.
			WANALYZER_RULERS_SETTINGS rulers = new WANALYZER_RULERS_SETTINGS { bVisibleTop = true, nTopRulerHeightInPix = 30 };
			Assert.Equal(OK, wa.SettingsRulersSet(rulers, SystemFonts.DefaultFont));
			int x = 0, y = 0, w = 0, h = 0;
			Assert.Equal(OK, wa.GetRectangle((enumWaveAnalyzerRectangles)1, 0, ref x, ref y, ref w, ref h));
			Assert.Equal(new[] { 10, 50, 400, 170 }, new[] { x, y, w, h });
			enumWaveAnalyzerRectangles rect = 0;
			Assert.Equal(OK, wa.MouseActionRectangleGet(5, 10, ref rect));
			Assert.Equal(2, (int)rect);
			Assert.Equal(OK, wa.MouseActionRectangleGet(5, 100, ref rect));
			Assert.Equal(1, (int)rect);
			Assert.True(wa.MouseActionRectangleGet(500, 10, ref rect) < 0);
		}

		[Fact]
		public void VerticalLinesAreKeptChangedSavedAndLoaded()
		{
			LoadAndAnalyze();
			Assert.Equal(OK, wa.VerticalLineAdd(7, 1000, Color.FromArgb(1, 2, 3), 0, 2));
			Assert.Equal(OK, wa.VerticalLineAddWithName(8, "Cue", 2000, Color.FromArgb(4, 5, 6), 0, 1));
			Assert.Equal(OK, wa.VerticalLineParamsSet(7, Color.FromArgb(7, 8, 9), (enumWaveformLineModes)1, 3));
			Assert.Equal(1000, wa.VerticalLineGetPosition(7));
			Assert.Equal(OK, wa.VerticalLineSetPosition(7, 1500));
			Assert.Equal(1500, wa.VerticalLineGetPosition(7));
			Assert.Equal("Cue", wa.VerticalLineNameGet(8));
			Assert.Equal(OK, wa.VerticalLineNameSet(8, "Chorus"));
			Assert.Equal(OK, wa.VerticalLineShow(8, false));
			var lines = host.Engine.analyzer.vlines;
			Assert.Equal(new[] { "3", "1", "591879" }, new[] { lines[0]["line.nWidth"], lines[0]["line.nDashStyle"], lines[0]["line.color"] });
			Assert.Equal("0", lines[1]["shown"]);

			Assert.Equal(OK, wa.VerticalLinesSave(PathOf("lines.txt")));
			Assert.NotEqual(0, new FileInfo(PathOf("lines.txt")).Length);
			Assert.Equal(OK, wa.VerticalLineRemove(7));
			Assert.True(wa.VerticalLineGetPosition(7) < 0);
			Assert.Equal(OK, wa.VerticalLineNameSet(8, "Other"));
			Assert.Equal(OK, wa.VerticalLinesLoad(PathOf("lines.txt")));
			Assert.Equal(1500, wa.VerticalLineGetPosition(7));
			Assert.Equal("Chorus", wa.VerticalLineNameGet(8));

			// A line moved by code is reported so; one the playback of a recorded sound (300 ms) passes is reported reached.
			bool bMovedByCode = false;
			short nReached = 0;
			host.Recorder.WaveAnalyzerLineMoved += (sender, e) => bMovedByCode |= e.nUniqueID == 8 && e.bMovedByCode;
			host.Recorder.WaveAnalyzerLineReached += (sender, e) => nReached = e.nUniqueID;
			Assert.Equal(OK, wa.VerticalLineSetPosition(8, 100));
			byte[] memory = new byte[52920];
			Assert.Equal(OK, host.Recorder.RecorderStartFromMemory(44100, 2, 16, "", memory, memory.Length));
			Assert.True(Host.PumpUntil(() => host.Recorder.RecordedSoundGetMemorySize() > 0));
			Assert.Equal(OK, host.Recorder.RecordedSound.Play());
			Assert.True(Host.PumpUntil(() => nReached == 8 && bMovedByCode));
		}

		[Fact]
		public void GraphicItemsKeepTheirParamsPositionsAndNames()
		{
			LoadAndAnalyze();
			WANALYZER_VERTICAL_LINE vl = Filled<WANALYZER_VERTICAL_LINE>(1), vlBack = default(WANALYZER_VERTICAL_LINE);
			WANALYZER_HORIZONTAL_LINE hl = Filled<WANALYZER_HORIZONTAL_LINE>(2), hlBack = default(WANALYZER_HORIZONTAL_LINE);
			WANALYZER_WAVE_RANGE wr = Filled<WANALYZER_WAVE_RANGE>(3), wrBack = default(WANALYZER_WAVE_RANGE);
			short v1 = wa.GraphicItemVerticalLineAdd("V1", "first", 1000, vl);
			short v2 = wa.GraphicItemVerticalLineAdd("V2", 1200, Color.FromArgb(1, 1, 1), 0, 2, 0);
			short h1 = wa.GraphicItemHorizontalLineAdd("H1", "level", 500, 2500, hl);
			short h2 = wa.GraphicItemHorizontalLineAdd("H2", 0, 100, Color.FromArgb(2, 2, 2), 0, 0, 3, 40, 0);
			short r1 = wa.GraphicItemWaveRangeAdd("R1", "part", 3000, 4000, wr);
			short r2 = wa.GraphicItemWaveRangeAdd("R2", 100, 200, Color.FromArgb(3, 3, 3), Color.FromArgb(4, 4, 4), 0);
			Assert.Equal(6, new[] { v1, v2, h1, h2, r1, r2 }.Distinct().Count(id => id > 0));

			Assert.Equal(OK, wa.GraphicItemVerticalLineParamsGet(v1, ref vlBack));
			Assert.Equal(vl, vlBack);
			Assert.Equal(OK, wa.GraphicItemHorizontalLineParamsGet(h1, ref hlBack));
			Assert.Equal(hl, hlBack);
			Assert.Equal(OK, wa.GraphicItemWaveRangeParamsGet(r1, ref wrBack));
			Assert.Equal(wr, wrBack);
			vl = Filled<WANALYZER_VERTICAL_LINE>(20);
			hl = Filled<WANALYZER_HORIZONTAL_LINE>(21);
			wr = Filled<WANALYZER_WAVE_RANGE>(22);
			Assert.Equal(OK, wa.GraphicItemVerticalLineParamsSet(v2, vl));
			Assert.Equal(OK, wa.GraphicItemHorizontalLineParamsSet(h2, hl));
			Assert.Equal(OK, wa.GraphicItemWaveRangeParamsSet(r2, wr));
			Assert.Equal(OK, wa.GraphicItemVerticalLineParamsGet(v2, ref vlBack));
			Assert.Equal(OK, wa.GraphicItemHorizontalLineParamsGet(h2, ref hlBack));
			Assert.Equal(OK, wa.GraphicItemWaveRangeParamsGet(r2, ref wrBack));
			Assert.Equal(new object[] { vl, hl, wr }, new object[] { vlBack, hlBack, wrBack });
			Assert.Equal(OK, wa.GraphicItemVerticalLineParamsSet(v1, Color.FromArgb(9, 9, 9), (enumWaveformLineModes)1, 5, 0));
			Assert.Equal(OK, wa.GraphicItemHorizontalLineParamsSet(h1, Color.FromArgb(8, 8, 8), 0, (enumHorizontalLineChannel)1, 6, 70, 0));
			Assert.Equal(OK, wa.GraphicItemWaveRangeParamsSet(r1, Color.FromArgb(7, 7, 7), Color.FromArgb(6, 6, 6), 0));
			Assert.Equal(OK, wa.GraphicItemVerticalLineParamsGet(v1, ref vlBack));
			Assert.Equal(OK, wa.GraphicItemHorizontalLineParamsGet(h1, ref hlBack));
			Assert.Equal(OK, wa.GraphicItemWaveRangeParamsGet(r1, ref wrBack));
			Assert.Equal(new object[] { Color.FromArgb(9, 9, 9), 5, Color.FromArgb(8, 8, 8), 6, 70, Color.FromArgb(6, 6, 6) },
				new object[] { vlBack.color, vlBack.nWidth, hlBack.color, hlBack.nHeightInPix, hlBack.nVertPosInPerc, wrBack.colorWaveLinePeak });

			int nStart = 0, nEnd = 0, nPerc = 0;
			Assert.Equal(OK, wa.GraphicItemPositionSet(r1, 3500, 4500));
			Assert.Equal(OK, wa.GraphicItemPositionGet(r1, ref nStart, ref nEnd));
			Assert.Equal(new[] { 3500, 4500 }, new[] { nStart, nEnd });
			Assert.Equal(OK, wa.GraphicItemHorzPositionSet(h1, 600, 900));
			Assert.Equal(OK, wa.GraphicItemHorzPositionGet(h1, ref nStart, ref nEnd));
			Assert.Equal(new[] { 600, 900 }, new[] { nStart, nEnd });
			Assert.Equal(OK, wa.GraphicItemVertPositionSet(h1, 25));
			Assert.Equal(OK, wa.GraphicItemVertPositionGet(h1, ref nPerc));
			Assert.Equal(25, nPerc);
			Assert.Equal("H1", wa.GraphicItemNameGet(h1));
			Assert.Equal("level", wa.GraphicItemDescriptionGet(h1));
			Assert.Equal(OK, wa.GraphicItemNameSet(h1, "Floor"));
			Assert.Equal(OK, wa.GraphicItemDescriptionSet(h1, "noise floor"));
			Assert.Equal("Floor", wa.GraphicItemNameGet(h1));
			Assert.Equal("noise floor", wa.GraphicItemDescriptionGet(h1));
			enumGraphicItemType type = 0;
			Assert.Equal(OK, wa.GraphicItemTypeGet(h1, ref type));
			Assert.Equal(HLINE, type);
			Assert.Equal(OK, wa.GraphicItemTypeGet(r2, ref type));
			Assert.Equal(RANGE, type);
		}

		[Fact]
		public void BuddyPicturesAndTextsAreKeptForTheirItem()
		{
			LoadAndAnalyze();
			short id = wa.GraphicItemVerticalLineAdd("V", 1000, Color.FromArgb(1, 1, 1), 0, 1, 0);
			WANALYZER_BUDDY_PICTURE pic = Filled<WANALYZER_BUDDY_PICTURE>(1), picBack = default(WANALYZER_BUDDY_PICTURE);
			File.WriteAllBytes(PathOf("pic.bmp"), new byte[] { 66, 77 });
			Assert.Equal(OK, wa.GraphicItemBuddyPictureSetFromFile(id, PathOf("pic.bmp"), pic));
			Assert.Equal(OK, wa.GraphicItemBuddyPictureParamsGet(id, ref picBack));
			Assert.Equal(pic, picBack);
			pic = Filled<WANALYZER_BUDDY_PICTURE>(10);
			Assert.Equal(OK, wa.GraphicItemBuddyPictureSetFromMemoryStream(id, Stream(new byte[] { 66, 77 }), pic));
			Assert.Equal(OK, wa.GraphicItemBuddyPictureParamsGet(id, ref picBack));
			Assert.Equal(pic, picBack);
			IntPtr hBitmap = IntPtr.Zero;
			Assert.Equal(OK, wa.GraphicItemBuddyPictureSetFromHandle(id, (IntPtr)0x5150, pic));
			Assert.Equal(OK, wa.GraphicItemBuddyPictureGet(id, ref hBitmap));
			Assert.Equal((IntPtr)0x5150, hBitmap);
			pic = Filled<WANALYZER_BUDDY_PICTURE>(20);
			Assert.Equal(OK, wa.GraphicItemBuddyPictureParamsSet(id, pic));
			Assert.Equal(OK, wa.GraphicItemBuddyPictureParamsGet(id, ref picBack));
			Assert.Equal(pic, picBack);

			WANALYZER_BUDDY_TEXT text = Filled<WANALYZER_BUDDY_TEXT>(1), textBack = default(WANALYZER_BUDDY_TEXT);
			Font font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold | FontStyle.Italic), fontBack = null;
			Assert.Equal(OK, wa.GraphicItemBuddyTextSet(id, "Intro", text, ref font));
			Assert.Equal(OK, wa.GraphicItemBuddyTextParamsGet(id, ref textBack));
			Assert.Equal(text, textBack);
			text = Filled<WANALYZER_BUDDY_TEXT>(10);
			Assert.Equal(OK, wa.GraphicItemBuddyTextParamsSet(id, text));
			Assert.Equal(OK, wa.GraphicItemBuddyTextParamsGet(id, ref textBack));
			Assert.Equal(text, textBack);
			string strText = null;
			GetWithFont(() => wa.GraphicItemBuddyTextGet(id, ref strText, ref fontBack));
			Assert.Equal("Intro", strText);
			if (fontBack != null)
				Assert.Equal(new object[] { font.Name, font.Style, font.SizeInPoints }, new object[] { fontBack.Name, fontBack.Style, fontBack.SizeInPoints });
			// The engine got the font's own LOGFONT and face name.
			var item = host.Engine.analyzer.items[0];
			Assert.Equal(new[] { font.Name, "700", "1" }, new[] { item["font.lfFaceName"], item["font.lfWeight"], item["font.lfItalic"] });
		}

		[Fact]
		public void GraphicItemsAreCountedShownRemovedSavedAndLoaded()
		{
			LoadAndAnalyze();
			short v1 = wa.GraphicItemVerticalLineAdd("V1", 1000, Color.FromArgb(1, 1, 1), 0, 1, 0);
			short v2 = wa.GraphicItemVerticalLineAdd("V2", 2000, Color.FromArgb(1, 1, 1), 0, 1, 0);
			short h1 = wa.GraphicItemHorizontalLineAdd("H1", 0, 100, Color.FromArgb(2, 2, 2), 0, 0, 3, 40, 0);
			short nCount = 0, nId = 0;
			Assert.Equal(OK, wa.GraphicItemsTypeCountGet(VLINE, ref nCount));
			Assert.Equal(2, nCount);
			Assert.Equal(OK, wa.GraphicItemsTypeCountGet(VLINE | HLINE | RANGE, ref nCount));
			Assert.Equal(3, nCount);
			Assert.Equal(OK, wa.GraphicItemUniqueIdGet(VLINE, 1, ref nId));
			Assert.Equal(v2, nId);
			var items = host.Engine.analyzer.items;
			Assert.Equal(OK, wa.GraphicItemShow(v1, false));
			Assert.Equal(new[] { "0", "1", "1" }, items.Select(d => d["shown"]));
			Assert.Equal(OK, wa.GraphicItemsTypeShow(VLINE, true));
			Assert.Equal(OK, wa.GraphicItemsTypeShow(HLINE, false));
			Assert.Equal(new[] { "1", "1", "0" }, items.Select(d => d["shown"]));

			Assert.Equal(OK, wa.GraphicItemsSave(PathOf("items.txt")));
			Assert.Equal(OK, wa.GraphicItemRemove(v1));
			Assert.Equal(OK, wa.GraphicItemsTypeCountGet(VLINE, ref nCount));
			Assert.Equal(1, nCount);
			Assert.Equal(OK, wa.GraphicItemsTypeRemove(VLINE | HLINE));
			Assert.Equal(OK, wa.GraphicItemsTypeCountGet(VLINE | HLINE, ref nCount));
			Assert.Equal(0, nCount);
			Assert.Equal(OK, wa.GraphicItemsLoad(PathOf("items.txt")));
			Assert.Equal(OK, wa.GraphicItemsTypeCountGet(VLINE | HLINE, ref nCount));
			Assert.Equal(3, nCount);
			Assert.Equal("H1", wa.GraphicItemNameGet(h1));
			Assert.Equal(OK, wa.GraphicItemsTypeRemove(VLINE | HLINE));
			Assert.Equal(OK, wa.GraphicItemsLoadFromMemoryStream(Stream(File.ReadAllBytes(PathOf("items.txt")))));
			int nStart = 0, nEnd = 0;
			Assert.Equal(OK, wa.GraphicItemPositionGet(v2, ref nStart, ref nEnd));
			Assert.Equal(2000, nStart);
		}

		[Fact]
		public void SettingsAreGivenBackAsTheyWereSet()
		{
			WAVEFORM_ANALYZER_SETTINGS s1 = Filled<WAVEFORM_ANALYZER_SETTINGS>(1), s1Back = default(WAVEFORM_ANALYZER_SETTINGS);
			Assert.Equal(OK, wa.SetGraphicalSettings(s1));
			Assert.Equal(OK, wa.GetGraphicalSettings(ref s1Back));
			Assert.Equal(s1, s1Back);
			WAVEFORM_ANALYZER_SETTINGS_2 s2 = Filled<WAVEFORM_ANALYZER_SETTINGS_2>(2), s2Back = default(WAVEFORM_ANALYZER_SETTINGS_2);
			Assert.Equal(OK, wa.SetGraphicalSettings2(s2));
			Assert.Equal(OK, wa.GetGraphicalSettings2(ref s2Back));
			Assert.Equal(s2, s2Back);
			WANALYZER_GENERAL_SETTINGS g = Filled<WANALYZER_GENERAL_SETTINGS>(3), gBack = default(WANALYZER_GENERAL_SETTINGS);
			Assert.Equal(OK, wa.SettingsGeneralSet(g));
			Assert.Equal(OK, wa.SettingsGeneralGet(ref gBack));
			Assert.Equal(g, gBack);
			WANALYZER_SCROLLBARS_SETTINGS sb = Filled<WANALYZER_SCROLLBARS_SETTINGS>(4), sbBack = default(WANALYZER_SCROLLBARS_SETTINGS);
			Assert.Equal(OK, wa.SettingsScrollbarsSet(sb));
			Assert.Equal(OK, wa.SettingsScrollbarsGet(ref sbBack));
			Assert.Equal(sb, sbBack);
			WANALYZER_WAVEFORM_SETTINGS wv = Filled<WANALYZER_WAVEFORM_SETTINGS>(5), wvBack = default(WANALYZER_WAVEFORM_SETTINGS);
			Assert.Equal(OK, wa.SettingsWaveSet(wv));
			Assert.Equal(OK, wa.SettingsWaveGet(ref wvBack));
			Assert.Equal(wv, wvBack);
			WANALYZER_RULERS_SETTINGS ru = Filled<WANALYZER_RULERS_SETTINGS>(6), ruBack = default(WANALYZER_RULERS_SETTINGS);
			Font font = null, rulersFont = new Font(FontFamily.GenericMonospace, 9);
			Assert.Equal(OK, wa.SettingsRulersSet(ru, rulersFont));
			GetWithFont(() => wa.SettingsRulersGet(ref ruBack, ref font));
			Assert.Equal(ru, ruBack);
			// The font set comes back; under Mono, where FromLogFont throws, as the face name the getter was given.
			Assert.Equal(rulersFont.Name, font != null ? font.Name : Kept("font.lfFaceName"));
			Assert.Equal(OK, wa.SettingsRulersTimeFormatSet(true, 2, "h", ",", false));
			Assert.Equal(new[] { "1", "2", "h", ",", "0" }, new[] { Kept("misc.bShowHour"), Kept("misc.nMsDigits"), Kept("misc.strHourSeparator"), Kept("misc.strMsSeparator"), Kept("misc.bRemoveZeroes") });
		}

		[Fact]
		public void SettingsAndPeaksAreSavedAndLoaded()
		{
			WANALYZER_GENERAL_SETTINGS g = Filled<WANALYZER_GENERAL_SETTINGS>(5), gBack = default(WANALYZER_GENERAL_SETTINGS);
			Assert.Equal(OK, wa.SettingsGeneralSet(g));
			Assert.Equal(OK, wa.SettingsSave(PathOf("settings.txt")));
			Assert.Equal(OK, wa.SettingsGeneralSet(Filled<WANALYZER_GENERAL_SETTINGS>(30)));
			Assert.Equal(OK, wa.SettingsLoad(PathOf("settings.txt")));
			Assert.Equal(OK, wa.SettingsGeneralGet(ref gBack));
			Assert.Equal(g, gBack);
			Assert.Equal(OK, wa.SettingsGeneralSet(Filled<WANALYZER_GENERAL_SETTINGS>(30)));
			Assert.Equal(OK, wa.SettingsLoadFromMemoryStream(Stream(File.ReadAllBytes(PathOf("settings.txt")))));
			Assert.Equal(OK, wa.SettingsGeneralGet(ref gBack));
			Assert.Equal(g, gBack);

			LoadAndAnalyze();
			int nLength = 0, nBegin = 0, nEnd = 0;
			Assert.Equal(OK, wa.PeaksSave(PathOf("peaks.txt")));
			// Empty settings show a silent sound of the given length, without peaks.
			Assert.Equal(OK, wa.SetEmptySettings(60000, 2));
			Assert.Equal(OK, wa.GetDisplayRange(ref nBegin, ref nEnd));
			Assert.Equal(60000, nEnd);
			Assert.True(wa.PeaksBufferLengthGet(0, 0, ref nLength) < 0);
			Assert.Equal(OK, wa.PeaksLoad(PathOf("peaks.txt")));
			Assert.Equal(OK, wa.PeaksBufferLengthGet(0, 0, ref nLength));
			Assert.Equal(500, nLength);
			Assert.Equal(OK, wa.SetEmptySettings(60000, 2));
			byte[] peaks = File.ReadAllBytes(PathOf("peaks.txt"));
			Assert.Equal(OK, wa.PeaksLoadFromMemory(peaks, peaks.Length));
			Assert.Equal(OK, wa.GetDisplayRange(ref nBegin, ref nEnd));
			Assert.Equal(5000, nEnd);
		}

		[Fact]
		public void BitmapAndSnapshotViewsReachTheEngineAndGiveItsResult()
		{
			LoadAndAnalyze();
			// Bitmap ranges are in samples: 200000 samples lie inside the 5 s sound, 200000 ms would not.
			Assert.Equal(OK, wa.CreateFileBitmapView(0, 200000, 300, 100, 0, PathOf("view.bmp")));
			Assert.Equal(OK, wa.BitmapViewSaveToFile(0, 5000, 300, 100, 0, PathOf("view.png"), 0, 0));
			Assert.True(wa.BitmapViewSaveToFile(0, 5000, 0, 100, 0, PathOf("view.png"), 0, 0) < 0);
			// Nothing is rendered, so the engine gives no bitmap.
			Assert.Equal(IntPtr.Zero, wa.CreateMemoryBitmapView(0, 5000, 300, 100, 0));
			Assert.Equal(OK, host.Recorder.LastError);
			Assert.Equal(IntPtr.Zero, wa.BitmapViewSaveToMemory(0, 5000, 300, 100, 0));
			Assert.Equal(OK, wa.BitmapViewDrawToHdc((IntPtr)77, 0, 0, 300, 100, 0, false, false, 0, 5000));
			Assert.True(wa.BitmapViewDrawToHdc(IntPtr.Zero, 0, 0, 300, 100, 0, false, false, 0, 5000) < 0);
			Assert.Equal(500, wa.GetBitmapViewWidth(0, 5 * 44100));
			Assert.Equal(100, wa.BitmapViewGetWidth(44100, 2 * 44100));
			Assert.Equal(OK, wa.BitmapViewGraphicItemsMaskSet((enumGraphicItemMaskValues)5));
			Assert.Equal("5", Kept("misc.nGraphicItemsMask"));
			Assert.Equal(OK, wa.BitmapViewVerticalLineAdd(3, 700, Color.FromArgb(1, 2, 3), 0, 1));
			Assert.Equal(700, wa.VerticalLineGetPosition(3));
			Assert.Equal(OK, wa.BitmapViewVerticalLineRemove(3));
			Assert.True(wa.VerticalLineGetPosition(3) < 0);

			int nWidth = 0;
			Assert.Equal(OK, wa.SnapshotViewSaveToFile(0, 0, 5000, 300, 100, 0, PathOf("snap.png"), 0, 0));
			Assert.Equal(IntPtr.Zero, wa.SnapshotViewSaveToMemory(0, 0, 5000, 300, 100, 0));
			Assert.Equal(OK, host.Recorder.LastError);
			Assert.Equal(OK, wa.SnapshotViewDrawToHdc(0, 77, 0, 0, 300, 100, 0, false, 0, 5000));
			Assert.Equal(OK, wa.SnapshotViewGraphicItemsMaskSet((enumGraphicItemMaskValues)2));
			Assert.Equal("2", Kept("misc.nGraphicItemsMask"));
			Assert.Equal(OK, wa.SnapshotViewGetWidthForWaveform(0, 110250, ref nWidth));
			Assert.Equal(250, nWidth);
			Assert.Equal(OK, wa.SnapshotWindowSaveToFile(PathOf("window.png"), 0, 0));
			Assert.True(wa.SnapshotWindowSaveToFile("", 0, 0) < 0);

			// Freed peaks: the views have nothing left to show.
			Assert.Equal(OK, wa.FreeMemory());
			Assert.True(wa.BitmapViewGetWidth(0, 5000) < 0);
			Assert.True(wa.CreateFileBitmapView(0, 5000, 300, 100, 0, PathOf("view.bmp")) < 0);
		}

		[Fact]
		public void UnknownItemsMissingFilesAndSelectionsOutsideTheSoundAreRefused()
		{
			LoadAndAnalyze();
			enumErrorCodes invalid = (enumErrorCodes)djWrapper.ERR_INVALID_INDEX;
			WANALYZER_WAVE_RANGE wr = default(WANALYZER_WAVE_RANGE);
			Assert.Equal("", wa.GraphicItemNameGet(99));
			Assert.Equal(invalid, host.Recorder.LastError);
			Assert.Equal(invalid, wa.GraphicItemRemove(99));
			Assert.Equal(invalid, wa.GraphicItemWaveRangeParamsGet(99, ref wr));
			Assert.Equal((int)invalid, wa.VerticalLineGetPosition(99));

			enumErrorCodes notFound = (enumErrorCodes)djWrapper.ERR_FILE_NOT_FOUND;
			Assert.Equal(notFound, wa.SettingsLoad(PathOf("none.txt")));
			Assert.Equal(notFound, wa.GraphicItemsLoad(PathOf("none.txt")));
			Assert.Equal(notFound, wa.PeaksLoad(PathOf("none.txt")));

			bool bSel = true;
			int nBegin = 0, nEnd = 0;
			Assert.Equal(OK, wa.SetSelection(true, 100, 200));
			Assert.True(wa.SetSelection(true, 4000, 9000) < 0);
			Assert.True(wa.SetDisplayRange(4000, 9000) < 0);
			Assert.Equal(OK, wa.GetSelection(ref bSel, ref nBegin, ref nEnd));
			Assert.Equal(new[] { 100, 200 }, new[] { nBegin, nEnd });
		}
	}
}
