/*
 * Sets up the component when the player loads it. CreateClient keeps the player's api, creates
 * every setting with its id, and fills a client struct with pointers to static methods. It then
 * allocates three service objects in unmanaged memory, points their SDK slots at the handlers, and
 * pushes each onto the serviceFactories list. CreatePage hands the setting pointers to a
 * PrettyPopConfig page before it loads its controls. The main menu handlers map a command index to
 * showing, hiding or toggling the pop-up, or to flipping AtAll.
 */
using foo_prettypop;
using foo_ui_please;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>The component's native objects: each starts with the SDK object it implements.</summary>
internal struct play_callback_uitest { public play_callback @base; }
internal struct config_prettypop { public preferences_page @base; }
internal struct menu_item_pp { public mainmenu_commands @base; }
/// <summary>
/// Has no fields; the attribute fixes its size at 8 bytes for sizeof and marshalling.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct GetItHandle { }

/// <summary>
/// The component's start: its settings as cfg vars, the client the export returns, and the
/// services it registers in serviceFactories (play callback, preferences page, main menu commands).
/// </summary>
internal partial class Module1
{
	internal static bool servicesEnabled, everEnabled;
	/// <summary>
	/// Head of a singly linked list. RegisterService prepends, so after CreateClient the list runs
	/// main menu commands, then preferences page, then play callback.
	/// </summary>
	internal unsafe static service_factory_base* serviceFactories;
	/// <summary>
	/// Set once in CreateClient; every handler that calls into the player reads it, so they depend
	/// on CreateClient having run.
	/// </summary>
	internal unsafe static foobar2000_api* PlayerApi;

	/// <summary>
	/// Null until CreateConfigVars sets them; handlers read and write each setting through
	/// -&gt;Value.
	/// </summary>
	internal unsafe static cfg_int* AtAll, EvenMin, CfgWidth, CfgMin, ArC, TiC, AlC, SpC, FadeIn, FadeStay, FadeOut, FindAnyArt,
		TargetOpac, HoverOn, NoFadeOut, WhenClicked, AlbumAtAll, ArtOnRight, IsCustomBG, CustomBG, NoTB, OnUnPause, OnDynamic,
		CFGLine1Bold, CFGLine1Italic, CFGLine2Bold, CFGLine2Italic, CFGLine3Bold, CFGLine3Italic, CFGLine4Bold, CFGLine4Italic,
		AAMethod, MoveMap, ShowAtEnd, DebugArt, FullDyn, ArtBorder, AnchorXType, AnchorYType, AnchorX, AnchorY;
	internal unsafe static cfg_float* CFGLine1Size, CFGLine2Size, CFGLine3Size, CFGLine4Size;
	internal unsafe static cfg_string* FileNames, CFGLine1Font, CFGLine2Font, CFGLine3Font, CFGLine4Font, L1, L2, L3, L4, LTB,
		Left, Middle, Right, Back, Forward;

	/// <summary>
	/// The ids follow this order, so new settings go at the end. The pop-up starts at the bottom
	/// right corner of the primary screen's working area.
	/// </summary>
	internal unsafe static void CreateConfigVars()
	{
		// Ids run from 1 in creation order: AtAll gets 1, CfgWidth gets 3, and the last one,
		// AnchorY, gets 60, so the next new setting would get 61. Moving a line shifts every later
		// id.
		uint id = 1;
		var area = Screen.PrimaryScreen.WorkingArea;
		AtAll = cfg_int.create(id++, 1); EvenMin = cfg_int.create(id++, 1); CfgWidth = cfg_int.create(id++, 450); CfgMin = cfg_int.create(id++, 200);
		// Colours are Win32 values, since FillPopUp reads them with ColorTranslator.FromWin32. 0
		// is black, and 0x606060 has three equal channels, which makes a grey.
		ArC = cfg_int.create(id++, 0); TiC = cfg_int.create(id++, 0); AlC = cfg_int.create(id++, 0); SpC = cfg_int.create(id++, 0x606060);
		// Fade times are in milliseconds; the preferences page edits them in 100 ms steps.
		FadeIn = cfg_int.create(id++, 400); FadeStay = cfg_int.create(id++, 3000); FadeOut = cfg_int.create(id++, 800); FindAnyArt = cfg_int.create(id++, 1);
		TargetOpac = cfg_int.create(id++, 80); HoverOn = cfg_int.create(id++, 1); NoFadeOut = cfg_int.create(id++, 0); WhenClicked = cfg_int.create(id++, 0);
		AlbumAtAll = cfg_int.create(id++, 1); ArtOnRight = cfg_int.create(id++, 0); IsCustomBG = cfg_int.create(id++, 0); CustomBG = cfg_int.create(id++, 0xFFFFFF);
		NoTB = cfg_int.create(id++, 0); OnUnPause = cfg_int.create(id++, 1); OnDynamic = cfg_int.create(id++, 1);
		CFGLine1Font = cfg_string.create(id++, "Microsoft Sans Serif"); CFGLine1Size = cfg_float.create(id++, 8.25f); CFGLine1Bold = cfg_int.create(id++, 0); CFGLine1Italic = cfg_int.create(id++, 0);
		CFGLine2Font = cfg_string.create(id++, "Microsoft Sans Serif"); CFGLine2Size = cfg_float.create(id++, 10f); CFGLine2Bold = cfg_int.create(id++, 1); CFGLine2Italic = cfg_int.create(id++, 0);
		CFGLine3Font = cfg_string.create(id++, "Microsoft Sans Serif"); CFGLine3Size = cfg_float.create(id++, 8.25f); CFGLine3Bold = cfg_int.create(id++, 0); CFGLine3Italic = cfg_int.create(id++, 1);
		CFGLine4Font = cfg_string.create(id++, "Microsoft Sans Serif"); CFGLine4Size = cfg_float.create(id++, 8.25f); CFGLine4Bold = cfg_int.create(id++, 0); CFGLine4Italic = cfg_int.create(id++, 0);
		L1 = cfg_string.create(id++, "%artist%"); L2 = cfg_string.create(id++, "%title%"); L3 = cfg_string.create(id++, "%album%");
		L4 = cfg_string.create(id++, "%codec%$tab()[%bitrate% kbps]"); LTB = cfg_string.create(id++, "Now Playing");
		// MoveMap holds MouseButtons bits for the buttons that drag the pop-up. Only Left is set,
		// which matches the "Move popup" default given to Left below.
		AAMethod = cfg_int.create(id++, 1); MoveMap = cfg_int.create(id++, (int)MouseButtons.Left);
		Left = cfg_string.create(id++, "Move popup"); Middle = cfg_string.create(id++, "Hide PrettyPopup"); Right = cfg_string.create(id++, "Context menu");
		Back = cfg_string.create(id++, "Previous"); Forward = cfg_string.create(id++, "Next");
		ShowAtEnd = cfg_int.create(id++, 0); FileNames = cfg_string.create(id++, ""); DebugArt = cfg_int.create(id++, 0); FullDyn = cfg_int.create(id++, 0);
		// Type 2 anchors the right and bottom edges. FillPopUp subtracts Width * 2 / 2, so the
		// pop-up's right edge sits at AnchorX.
		ArtBorder = cfg_int.create(id++, 1); AnchorXType = cfg_int.create(id++, 2); AnchorYType = cfg_int.create(id++, 2);
		// Example: a working area ending at 1920 by 1040 gives AnchorX 1904 and AnchorY 1024,
		// which is 16 pixels in from the corner.
		AnchorX = cfg_int.create(id++, area.Right - 16); AnchorY = cfg_int.create(id++, area.Bottom - 16);
	}

	/// <summary>
	/// Allocates T outside the garbage-collected heap, so the pointers handed to the player do not
	/// move. AllocHGlobal does not clear memory, so the default write makes every field not set
	/// afterwards zero or null.
	/// </summary>
	unsafe static T* New<T>() where T : unmanaged
	{
		var p = (T*)Marshal.AllocHGlobal(sizeof(T));
		*p = default;
		return p;
	}

	internal unsafe static void RegisterService(int service_class, void* instance)
	{
		var factory = New<service_factory_base>();
		factory->service_class = service_class;
		factory->instance = instance;
		// Links the old head behind the new node before replacing the head. Swapping these two
		// lines would make the node point at itself and drop the rest of the list.
		factory->next = serviceFactories;
		serviceFactories = factory;
	}

	/// <summary>Called once by the export: keeps the player's api and returns the client.</summary>
	internal unsafe static foobar2000_client_impl* CreateClient(foobar2000_api* api)
	{
		PlayerApi = api;
		CreateConfigVars();
		var client = New<foobar2000_client_impl>();
		client->get_version = (delegate*<foobar2000_client_impl*, uint>)&GetClientVersion;
		client->get_service_list = (delegate*<foobar2000_client_impl*, service_factory_base*>)&GetServiceFactoryList;
		client->get_config = (delegate*<foobar2000_client_impl*, foobar2000_io.stream_writer*, foobar2000_io.abort_callback*, void>)&WriteClientSettings;
		client->set_config = (delegate*<foobar2000_client_impl*, foobar2000_io.stream_reader*, foobar2000_io.abort_callback*, void>)&ReadClientSettings;
		client->services_init = (delegate*<foobar2000_client_impl*, bool, void>)&SetEnabled;
		client->is_debug = (delegate*<foobar2000_client_impl*, bool>)&QueryFlag;

		var callback = New<play_callback_uitest>();
		callback->@base.on_playback_starting = (delegate*<play_callback_uitest*, int, bool, void>)&OnPlaybackStarting;
		callback->@base.on_playback_new_track = (delegate*<play_callback_uitest*, metadb_handle*, void>)&OnPlaybackNewTrack;
		callback->@base.on_playback_stop = (delegate*<play_callback_uitest*, int, void>)&OnPlaybackStop;
		callback->@base.on_playback_pause = (delegate*<play_callback_uitest*, bool, void>)&OnPlaybackPause;
		callback->@base.on_playback_edited = (delegate*<play_callback_uitest*, metadb_handle*, void>)&OnPlaybackEdited;
		callback->@base.on_playback_dynamic_info = (delegate*<play_callback_uitest*, void>)&OnPlaybackDynamicInfo;
		callback->@base.on_playback_dynamic_info_track = (delegate*<play_callback_uitest*, void>)&OnPlaybackDynamicInfoTrack;
		callback->@base.on_playback_time = (delegate*<play_callback_uitest*, double, void>)&OnPlaybackTime;
		callback->@base.on_volume_change = (delegate*<play_callback_uitest*, float, void>)&OnVolumeChange;
		callback->@base.get_flags = (delegate*<play_callback_uitest*, uint>)&GetPlayCallbackFlags;
		RegisterService(service_factory_base.class_play_callback, callback);

		var page = New<config_prettypop>();
		page->@base.get_name = (delegate*<config_prettypop*, string>)&GetPageName;
		page->@base.is_available = (delegate*<config_prettypop*, bool>)&IsConfigAvailable;
		page->@base.create = (delegate*<config_prettypop*, HWND__*, HWND__*>)&CreatePage;
		RegisterService(service_factory_base.class_preferences_page, page);

		var menu = New<menu_item_pp>();
		menu->@base.get_command_count = (delegate*<menu_item_pp*, uint>)&GetCommandCount;
		menu->@base.get_name = (delegate*<menu_item_pp*, uint, string>)&GetCommandName;
		menu->@base.execute = (delegate*<menu_item_pp*, uint, void>)&ExecuteCommand;
		menu->@base.is_checked = (delegate*<menu_item_pp*, uint, bool>)&IsCommandChecked;
		// This slot takes a mainmenu_commands*, which has the same address as the menu_item_pp*
		// because @base is its first field.
		menu->@base.get_sort_priority = (delegate*<mainmenu_commands*, uint>)&GetMainMenuPriority;
		RegisterService(service_factory_base.class_mainmenu_commands, menu);
		return client;
	}

	internal unsafe static string GetPageName(config_prettypop* e)
	{
		return "Pretty Popup";
	}

	/// <summary>Builds the page inside the player's Preferences window and returns its handle.</summary>
	internal unsafe static HWND__* CreatePage(config_prettypop* e, HWND__* parent)
	{
		// A new page is built each time the player asks for one. The Take calls hand over the
		// setting pointers and must come before LoadControls, which reads them.
		PrettyPopConfig page = new PrettyPopConfig();
		page.TakeConfigVars(AtAll, EvenMin, FileNames, ShowAtEnd, ArtBorder, FullDyn);
		page.TakeWidth(CfgMin, CfgWidth);
		page.TakeColors(ArC, TiC, AlC, SpC);
		page.TakeSetOne(FadeIn, FadeStay, FadeOut, FindAnyArt, TargetOpac, HoverOn, NoFadeOut, WhenClicked);
		page.TakeSetTwo(AlbumAtAll, ArtOnRight, IsCustomBG, CustomBG, NoTB, OnUnPause, OnDynamic, (bool*)&DebugArt->Value);
		page.TakeFonts(CFGLine1Font, CFGLine1Size, CFGLine1Bold, CFGLine1Italic, CFGLine2Font, CFGLine2Size, CFGLine2Bold, CFGLine2Italic,
			CFGLine3Font, CFGLine3Size, CFGLine3Bold, CFGLine3Italic, CFGLine4Font, CFGLine4Size, CFGLine4Bold, CFGLine4Italic);
		page.TakeLines(L1, L2, L3, L4, LTB, AAMethod);
		page.TakeButtons(MoveMap, Left, Middle, Right, Back, Forward);
		page.LoadControls();
		// WinForms refuses to give a top-level form a parent, so TopLevel is cleared before Parent
		// is set.
		page.TopLevel = false;
		page.Parent = Control.FromHandle((IntPtr)parent);
		page.Show();
		// The player hosts the page through this window handle.
		return (HWND__*)page.Handle;
	}

	/// <summary>
	/// The array index is the command index; ExecuteCommand and IsCommandChecked use 0 to 3 in this
	/// order.
	/// </summary>
	static readonly string[] CommandNames = { "Show pop-up", "Hide pop-up", "Toggle pop-up", "Enable automatic pop-up" };

	internal unsafe static string GetCommandName(menu_item_pp* e, uint index)
	{
		return CommandNames[index];
	}

	/// <summary>Only "Enable automatic pop-up" has a checked state: on while AtAll is set.</summary>
	internal unsafe static bool IsCommandChecked(menu_item_pp* e, uint index)
	{
		return index == 3 && AtAll->Value != 0;
	}

	internal unsafe static void ExecuteCommand(menu_item_pp* e, uint index)
	{
		// Visibility is read before the switch, so the toggle decides from the state before it
		// acts. When no pop-up has been created yet, it counts as hidden.
		InfoPopUp popup = GetItClass.ThisIsIt;
		bool shown = popup != null && popup.Visible;
		switch (index)
		{
			// ShowPopUp returns at once when get_now_playing gives null, so with nothing playing
			// this does nothing.
			case 0: ShowPopUp(PlayerApi->playback->get_now_playing()); break;
			case 1: HidePopUp(); break;
			case 2: if (shown) HidePopUp(); else ShowPopUp(PlayerApi->playback->get_now_playing()); break;
			// Any nonzero value becomes 0, and 0 becomes 1.
			case 3: AtAll->Value = AtAll->Value == 0 ? 1 : 0; break;
		}
	}
}
