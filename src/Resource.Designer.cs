#pragma warning disable 1591
[assembly: global::Android.Runtime.ResourceDesignerAttribute("DoorAndroid.Resource", IsApplication=true)]

namespace DoorAndroid
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
		}
		
		public partial class Attribute
		{

			// aapt resource value: 0x7f010004
			public const int centered = 2130771972;

			// aapt resource value: 0x7f010005
			public const int fillColor = 2130771973;

			// aapt resource value: 0x7f010007
			public const int orientation = 2130771975;

			// aapt resource value: 0x7f010006
			public const int pageColor = 2130771974;

			// aapt resource value: 0x7f010008
			public const int radius = 2130771976;

			// aapt resource value: 0x7f010009
			public const int snap = 2130771977;

			// aapt resource value: 0x7f01000a
			public const int strokeColor = 2130771978;

			// aapt resource value: 0x7f01000b
			public const int strokeWidth = 2130771979;

			// aapt resource value: 0x7f01000c
			public const int clipPadding = 2130771980;

			// aapt resource value: 0x7f01000d
			public const int footerColor = 2130771981;

			// aapt resource value: 0x7f01000f
			public const int footerIndicatorStyle = 2130771983;

			// aapt resource value: 0x7f010010
			public const int footerIndicatorHeight = 2130771984;

			// aapt resource value: 0x7f01000e
			public const int footerLineHeight = 2130771982;

			// aapt resource value: 0x7f010011
			public const int footerIndicatorUnderlinePadding = 2130771985;

			// aapt resource value: 0x7f010012
			public const int footerPadding = 2130771986;

			// aapt resource value: 0x7f010013
			public const int selectedColor = 2130771987;

			// aapt resource value: 0x7f010014
			public const int selectedBold = 2130771988;

			// aapt resource value: 0x7f010015
			public const int textColor = 2130771989;

			// aapt resource value: 0x7f010016
			public const int textSize = 2130771990;

			// aapt resource value: 0x7f010017
			public const int titlePadding = 2130771991;

			// aapt resource value: 0x7f010018
			public const int topPadding = 2130771992;

			// aapt resource value: 0x7f010000
			public const int vpiCirclePageIndicatorStyle = 2130771968;

			// aapt resource value: 0x7f010001
			public const int vpiTitlePageIndicatorStyle = 2130771969;

			// aapt resource value: 0x7f010002
			public const int vpiTabPageIndicatorStyle = 2130771970;

			// aapt resource value: 0x7f010003
			public const int vpiTabTextStyle = 2130771971;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public partial class Boolean
		{
			
			// aapt resource value: 0x7f080000
			public const int default_circle_indicator_centered = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int default_circle_indicator_snap = 2131230721;
			
			// aapt resource value: 0x7f080002
			public const int default_title_indicator_selected_bold = 2131230722;
			
			static Boolean()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean()
			{
			}
		}
		
		public partial class Color
		{
			
			// aapt resource value: 0x7f040000
			public const int green_color = 2130968576;
			
			// aapt resource value: 0x7f040002
			public const int title_gray = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int main_gray = 2130968579;
			
			// aapt resource value: 0x7f040005
			public const int gray_color = 2130968581;
			
			// aapt resource value: 0x7f040001
			public const int white_color = 2130968577;
			
			// aapt resource value: 0x7f040008
			public const int white = 2130968584;
			
			// aapt resource value: 0x7f040004
			public const int divider = 2130968580;
			
			// aapt resource value: 0x7f040009
			public const int black = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int font_gray = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int font_hint = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public const int master_info_gray = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public const int vpi__background_holo_dark = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int vpi__background_holo_light = 2130968590;
			
			// aapt resource value: 0x7f040011
			public const int vpi__bright_foreground_disabled_holo_dark = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int vpi__bright_foreground_disabled_holo_light = 2130968594;
			
			// aapt resource value: 0x7f04000f
			public const int vpi__bright_foreground_holo_dark = 2130968591;
			
			// aapt resource value: 0x7f040010
			public const int vpi__bright_foreground_holo_light = 2130968592;
			
			// aapt resource value: 0x7f040013
			public const int vpi__bright_foreground_inverse_holo_dark = 2130968595;
			
			// aapt resource value: 0x7f040014
			public const int vpi__bright_foreground_inverse_holo_light = 2130968596;
			
			// aapt resource value: 0x7f04001b
			public const int vpi__dark_theme = 2130968603;
			
			// aapt resource value: 0x7f040015
			public const int default_circle_indicator_fill_color = 2130968597;
			
			// aapt resource value: 0x7f040016
			public const int default_circle_indicator_page_color = 2130968598;
			
			// aapt resource value: 0x7f040017
			public const int default_circle_indicator_stroke_color = 2130968599;
			
			// aapt resource value: 0x7f040018
			public const int default_title_indicator_footer_color = 2130968600;
			
			// aapt resource value: 0x7f040019
			public const int default_title_indicator_selected_color = 2130968601;
			
			// aapt resource value: 0x7f04001a
			public const int default_title_indicator_text_color = 2130968602;
			
			// aapt resource value: 0x7f04001c
			public const int vpi__light_theme = 2130968604;
			
			// aapt resource value: 0x7f040007
			public const int all_black = 2130968583;
			
			// aapt resource value: 0x7f040006
			public const int all_white = 2130968582;
			
			// aapt resource value: 0x7f04001d
			public const int door_text = 2130968605;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public partial class Dimension
		{
			
			// aapt resource value: 0x7f05000c
			public const int default_circle_indicator_radius = 2131034124;
			
			// aapt resource value: 0x7f05000d
			public const int default_circle_indicator_stroke_width = 2131034125;
			
			// aapt resource value: 0x7f05000e
			public const int default_title_indicator_clip_padding = 2131034126;
			
			// aapt resource value: 0x7f050010
			public const int default_title_indicator_footer_indicator_height = 2131034128;
			
			// aapt resource value: 0x7f050011
			public const int default_title_indicator_footer_indicator_underline_padding = 2131034129;
			
			// aapt resource value: 0x7f05000f
			public const int default_title_indicator_footer_line_height = 2131034127;
			
			// aapt resource value: 0x7f050012
			public const int default_title_indicator_footer_padding = 2131034130;
			
			// aapt resource value: 0x7f050013
			public const int default_title_indicator_text_size = 2131034131;
			
			// aapt resource value: 0x7f050014
			public const int default_title_indicator_title_padding = 2131034132;
			
			// aapt resource value: 0x7f050015
			public const int default_title_indicator_top_padding = 2131034133;
			
			// aapt resource value: 0x7f050002
			public const int ContactFontSize = 2131034114;
			
			// aapt resource value: 0x7f050001
			public const int ContactNameFontSize = 2131034113;
			
			// aapt resource value: 0x7f050006
			public const int CopyRightFontSize = 2131034118;
			
			// aapt resource value: 0x7f050005
			public const int GeneralFontSize = 2131034117;
			
			// aapt resource value: 0x7f05000a
			public const int GeneralTitleFontSize = 2131034122;
			
			// aapt resource value: 0x7f05000b
			public const int GoAboveBottomHeight = 2131034123;
			
			// aapt resource value: 0x7f050007
			public const int LockerHightBetweenBigSmallBTN = 2131034119;
			
			// aapt resource value: 0x7f050009
			public const int LockerScrollHeight = 2131034121;
			
			// aapt resource value: 0x7f050004
			public const int LoginEditFontSize = 2131034116;
			
			// aapt resource value: 0x7f050003
			public const int TabWidgetHeight = 2131034115;
			
			// aapt resource value: 0x7f050000
			public const int TitleHeight = 2131034112;
			
			// aapt resource value: 0x7f050008
			public const int TitleHightWithContent = 2131034120;
			
			// aapt resource value: 0x7f050016
			public const int btngo_margintop = 2131034134;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f020018
			public const int ic_launcher = 2130837528;
			
			// aapt resource value: 0x7f020032
			public const int splash = 2130837554;
			
			// aapt resource value: 0x7f020054
			public const int title_bar = 2130837588;
			
			// aapt resource value: 0x7f020036
			public const int sq_left = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int sq_middle = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int sq_right = 2130837560;
			
			// aapt resource value: 0x7f020016
			public const int edittextrounded = 2130837526;
			
			// aapt resource value: 0x7f020050
			public const int tab_item_style = 2130837584;
			
			// aapt resource value: 0x7f020013
			public const int d_green_button = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int d_red_button = 2130837524;
			
			// aapt resource value: 0x7f02001e
			public const int Icon = 2130837534;
			
			// aapt resource value: 0x7f020021
			public const int login_door = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int login_passwd = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int login_user = 2130837539;
			
			// aapt resource value: 0x7f020029
			public const int qx_addID = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int qx_fail = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int qx_pass = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int qx_unknown = 2130837548;
			
			// aapt resource value: 0x7f02002e
			public const int spinner_background = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int spinner_bg = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int spinner_white_background = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int spinner_white_bg = 2130837553;
			
			// aapt resource value: 0x7f020063
			public const int white_edittext = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int wo_modify_auth = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int wo_modify_password = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int wo_modify_person_info = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int wo_modify_request = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int zc_fail = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int zc_pass = 2130837609;
			
			// aapt resource value: 0x7f020000
			public const int btn_back = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int btn_big_door = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int btn_go = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int btn_gray_big = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int btn_gray_small = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int btn_green_small = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int btn_red_ball = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int btn_small_block_door = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int btn_small_door = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int custom_tab_indicator = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int custom_tab_indicator_focused = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int custom_tab_indicator_selected = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int custom_tab_indicator_selected_focused = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int custom_tab_indicator_selected_pressed = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int custom_tab_indicator_unselected = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int custom_tab_indicator_unselected_focused = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int custom_tab_indicator_unselected_pressed = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int cy_phone = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int cy_place = 2130837522;
			
			// aapt resource value: 0x7f020015
			public const int edit = 2130837525;
			
			// aapt resource value: 0x7f020017
			public const int ic_home_selected = 2130837527;
			
			// aapt resource value: 0x7f020019
			public const int ic_tab_home = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int ic_tab_me = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int ic_tab_notice = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int ic_tab_often = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int ic_tab_reddot_notice = 2130837533;
			
			// aapt resource value: 0x7f02001f
			public const int list_selector_focused = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int list_selector_normal = 2130837536;
			
			// aapt resource value: 0x7f020024
			public const int modify_email = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int modify_id = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int modify_name = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int modify_phone = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int mylistview = 2130837544;
			
			// aapt resource value: 0x7f020033
			public const int splashpage1 = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int splashpage2 = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int splashpage3 = 2130837557;
			
			// aapt resource value: 0x7f02002d
			public const int separator = 2130837549;
			
			// aapt resource value: 0x7f020039
			public const int sy_big_gray_door = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int sy_big_green_door = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int sy_big_red_door = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int sy_biggest_gray_door = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int sy_biggest_green_door = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int sy_biggest_red_door = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int sy_info_selected = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int sy_info_unselected = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int sy_locker_selected = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int sy_locker_unselected = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int sy_mid_gray_door = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int sy_mid_green_door = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int sy_mid_red_door = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int sy_notice_selected = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int sy_notice_selected_dot = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int sy_notice_unselected = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int sy_notice_unselected_dot = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int sy_often_selected = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int sy_often_unselected = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int sy_small_block_door = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int sy_small_gray_door = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int sy_small_green_door = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int sy_small_red_door = 2130837583;
			
			// aapt resource value: 0x7f020051
			public const int tab_locker = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int table_edge = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int TabWidgetSkip = 2130837587;
			
			// aapt resource value: 0x7f020055
			public const int transparent = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int tz_electricity = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int tz_others = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int tz_red_ball = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int tz_right_pointer = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int tz_water = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int tz_white_ball = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int vpi__tab_indicator = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int vpi__tab_selected_focused_holo = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int vpi__tab_selected_holo = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int vpi__tab_selected_pressed_holo = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int vpi__tab_unselected_focused_holo = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int vpi__tab_unselected_holo = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int vpi__tab_unselected_pressed_holo = 2130837602;
			
			// aapt resource value: 0x7f02006a
			public const int a = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int b = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int c = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int cssimgbad = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int cssimggood = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int cssindexbgon = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int door_cell_normal = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int door_cell_press = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int go = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int hr = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int kuso_btn_bg = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int kuso_btn_disable = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int kuso_btn_left_disable = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int kuso_btn_left_normal = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int kuso_btn_left_press = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int kuso_btn_long_none = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int kuso_btn_middle_disable = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int kuso_btn_middle_normal = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int kuso_btn_middle_press = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int kuso_btn_normal = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int kuso_btn_press = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int kuso_btn_right_disable = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int kuso_btn_right_normal = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int kuso_btn_right_press = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int me_doorrequest = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int me_info = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int me_modify_passwd = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int mypermission = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int notice_main = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int notice_main_w = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int notification_item_number_bg = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int notification_item_number_no_bg = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int notify_electric = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int notify_other = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int notify_water = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int press_button_backgroud = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int telephone = 2130837646;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{

			public const int DataId = 2131427518;

			public const int DataRow = 2131427517;

			public const int DataValue = 2131427519;

			public const int StatusDataHeader = 2131427520;

			// aapt resource value: 0x7f0b00ca
			public const int add_page = 2131427530;

			// aapt resource value: 0x7f0b002d
			public const int btn_apply_addr_next = 2131427373;

			// aapt resource value: 0x7f0b001b
			public const int btn_apply_address_city = 2131427355;

			// aapt resource value: 0x7f0b0023
			public const int btn_apply_address_community = 2131427363;

			// aapt resource value: 0x7f0b0018
			public const int btn_apply_address_provice = 2131427352;

			// aapt resource value: 0x7f0b002b
			public const int btn_apply_address_room = 2131427371;

			// aapt resource value: 0x7f0b001f
			public const int btn_apply_address_town = 2131427359;

			// aapt resource value: 0x7f0b0027
			public const int btn_apply_address_unit = 2131427367;

			// aapt resource value: 0x7f0b000b
			public const int btn_apply_back = 2131427339;

			// aapt resource value: 0x7f0b0036
			public const int btn_apply_info_next = 2131427382;

			// aapt resource value: 0x7f0b003a
			public const int btn_apply_post = 2131427386;

			// aapt resource value: 0x7f0b0016
			public const int btn_apply_request_pass = 2131427350;

			// aapt resource value: 0x7f0b0017
			public const int btn_apply_request_skip = 2131427351;

			// aapt resource value: 0x7f0b002f
			public const int btn_apply_verify_code = 2131427375;

			// aapt resource value: 0x7f0b003d
			public const int btn_child_id_delete = 2131427389;

			// aapt resource value: 0x7f0b004d
			public const int btn_expandlist_chidren_op = 2131427405;

			// aapt resource value: 0x7f0b005f
			public const int btn_forget_passwd = 2131427423;

			// aapt resource value: 0x7f0b005e
			public const int btn_login = 2131427422;

			// aapt resource value: 0x7f0b0069
			public const int btn_md_info_back = 2131427433;

			// aapt resource value: 0x7f0b006a
			public const int btn_md_info_save = 2131427434;

			// aapt resource value: 0x7f0b007b
			public const int btn_md_passwd_back = 2131427451;

			// aapt resource value: 0x7f0b007c
			public const int btn_md_password_save = 2131427452;

			// aapt resource value: 0x7f0b0064
			public const int btn_me_quit = 2131427428;

			// aapt resource value: 0x7f0b009f
			public const int btn_notify_sub_back = 2131427487;

			// aapt resource value: 0x7f0b008c
			public const int btn_permistion_addchild = 2131427468;

			// aapt resource value: 0x7f0b0087
			public const int btn_process_back = 2131427463;

			// aapt resource value: 0x7f0b00b4
			public const int btn_reg_ok = 2131427508;

			// aapt resource value: 0x7f0b0060
			public const int btn_register = 2131427424;

			// aapt resource value: 0x7f0b00b6
			public const int btn_request_id = 2131427510;

			// aapt resource value: 0x7f0b00b8
			public const int btn_select_address_citys = 2131427512;

			// aapt resource value: 0x7f0b00ba
			public const int btn_select_address_communitys = 2131427514;

			// aapt resource value: 0x7f0b00bb
			public const int btn_select_address_next = 2131427515;

			// aapt resource value: 0x7f0b00b7
			public const int btn_select_address_provices = 2131427511;

			// aapt resource value: 0x7f0b00b9
			public const int btn_select_address_towns = 2131427513;

			// aapt resource value: 0x7f0b0045
			public const int btn_send_verify_code = 2131427397;

			// aapt resource value: 0x7f0b0091
			public const int btn_sure_new_password = 2131427473;

			// aapt resource value: 0x7f0b00c7
			public const int btn_testapi_test = 2131427527;

			// aapt resource value: 0x7f0b0047
			public const int btn_verfiycode_next = 2131427399;

			// aapt resource value: 0x7f0b0061
			public const int copyright = 2131427425;

			// aapt resource value: 0x7f0b0057
			public const int door = 2131427415;

			// aapt resource value: 0x7f0b0033
			public const int ed_apply_info_id_number = 2131427379;

			// aapt resource value: 0x7f0b0034
			public const int ed_apply_info_master_name = 2131427380;

			// aapt resource value: 0x7f0b0035
			public const int ed_apply_info_master_phone = 2131427381;

			// aapt resource value: 0x7f0b002e
			public const int ed_apply_info_phone = 2131427374;

			// aapt resource value: 0x7f0b0032
			public const int ed_apply_info_username = 2131427378;

			// aapt resource value: 0x7f0b0030
			public const int ed_apply_info_verify_code = 2131427376;

			// aapt resource value: 0x7f0b0014
			public const int ed_apply_request_id = 2131427348;

			// aapt resource value: 0x7f0b0070
			public const int ed_md_info_email = 2131427440;

			// aapt resource value: 0x7f0b007a
			public const int ed_md_info_id = 2131427450;

			// aapt resource value: 0x7f0b0075
			public const int ed_md_info_name = 2131427445;

			// aapt resource value: 0x7f0b006e
			public const int ed_md_info_phone = 2131427438;

			// aapt resource value: 0x7f0b0081
			public const int ed_md_new_password = 2131427457;

			// aapt resource value: 0x7f0b007e
			public const int ed_md_old_password = 2131427454;

			// aapt resource value: 0x7f0b0084
			public const int ed_md_repeat_passwd = 2131427460;

			// aapt resource value: 0x7f0b008f
			public const int ed_new_password_one = 2131427471;

			// aapt resource value: 0x7f0b0090
			public const int ed_new_password_two = 2131427472;

			// aapt resource value: 0x7f0b005d
			public const int ed_password = 2131427421;

			// aapt resource value: 0x7f0b00af
			public const int ed_reg_email = 2131427503;

			// aapt resource value: 0x7f0b00b1
			public const int ed_reg_password = 2131427505;

			// aapt resource value: 0x7f0b00ad
			public const int ed_reg_phonenumber = 2131427501;

			// aapt resource value: 0x7f0b00b2
			public const int ed_reg_repeat_password = 2131427506;

			// aapt resource value: 0x7f0b00b5
			public const int ed_request_id = 2131427509;

			// aapt resource value: 0x7f0b0044
			public const int ed_send_verifycode_email = 2131427396;

			// aapt resource value: 0x7f0b005a
			public const int ed_username = 2131427418;

			// aapt resource value: 0x7f0b0046
			public const int ed_verify_code = 2131427398;

			// aapt resource value: 0x7f0b0086
			public const int expandableListView_permission = 2131427462;

			// aapt resource value: 0x7f0b0088
			public const int expandableListView_process = 2131427464;

			// aapt resource value: 0x7f0b0007
			public const int frameLayout1 = 2131427335;

			// aapt resource value: 0x7f0b000c
			public const int frameLayout2 = 2131427340;

			// aapt resource value: 0x7f0b001e
			public const int frameLayout3 = 2131427358;

			// aapt resource value: 0x7f0b0022
			public const int frameLayout4 = 2131427362;

			// aapt resource value: 0x7f0b0026
			public const int frameLayout5 = 2131427366;

			// aapt resource value: 0x7f0b002a
			public const int frameLayout6 = 2131427370;

			// aapt resource value: 0x7f0b0000
			public const int horizontal = 2131427328;

			// aapt resource value: 0x7f0b0040
			public const int image = 2131427392;

			// aapt resource value: 0x7f0b0038
			public const int imageView1 = 2131427384;

			// aapt resource value: 0x7f0b0095
			public const int imageView2 = 2131427477;

			// aapt resource value: 0x7f0b009a
			public const int imageView_notifymain_title = 2131427482;

			// aapt resource value: 0x7f0b00a3
			public const int imageView_often = 2131427491;

			// aapt resource value: 0x7f0b00b0
			public const int img_check_email = 2131427504;

			// aapt resource value: 0x7f0b00b3
			public const int img_check_password = 2131427507;

			// aapt resource value: 0x7f0b00ae
			public const int img_check_phonenumber = 2131427502;

			// aapt resource value: 0x7f0b0049
			public const int img_expandlist_children_flag = 2131427401;

			// aapt resource value: 0x7f0b004e
			public const int img_group_header = 2131427406;

			// aapt resource value: 0x7f0b0077
			public const int img_id = 2131427447;

			// aapt resource value: 0x7f0b005c
			public const int img_lock = 2131427420;

			// aapt resource value: 0x7f0b0082
			public const int img_md_new_password = 2131427458;

			// aapt resource value: 0x7f0b007f
			public const int img_md_old_password = 2131427455;

			// aapt resource value: 0x7f0b0085
			public const int img_md_repeat_password = 2131427461;

			// aapt resource value: 0x7f0b0065
			public const int img_me_ico = 2131427429;

			// aapt resource value: 0x7f0b0067
			public const int img_me_right_pointer = 2131427431;

			// aapt resource value: 0x7f0b0073
			public const int img_name = 2131427443;

			// aapt resource value: 0x7f0b0092
			public const int img_notify_ico = 2131427474;

			// aapt resource value: 0x7f0b008b
			public const int img_permistion_addchild = 2131427467;

			// aapt resource value: 0x7f0b006d
			public const int img_phone = 2131427437;

			// aapt resource value: 0x7f0b00c1
			public const int img_tab_locker = 2131427521;

			// aapt resource value: 0x7f0b00c2
			public const int img_tab_me = 2131427522;

			// aapt resource value: 0x7f0b00c3
			public const int img_tab_notify = 2131427523;

			// aapt resource value: 0x7f0b00c4
			public const int img_tab_often = 2131427524;

			// aapt resource value: 0x7f0b0059
			public const int img_username = 2131427417;

			// aapt resource value: 0x7f0b0012
			public const int include = 2131427346;

			// aapt resource value: 0x7f0b00aa
			public const int indicator = 2131427498;

			// aapt resource value: 0x7f0b00ac
			public const int layoutPhoneNumber = 2131427500;

			// aapt resource value: 0x7f0b000d
			public const int layout_apply_tab_sel = 2131427341;

			// aapt resource value: 0x7f0b006f
			public const int layout_email = 2131427439;

			// aapt resource value: 0x7f0b0076
			public const int layout_id = 2131427446;

			// aapt resource value: 0x7f0b00ab
			public const int layout_input = 2131427499;

			// aapt resource value: 0x7f0b0072
			public const int layout_name = 2131427442;

			// aapt resource value: 0x7f0b0071
			public const int layout_name_id = 2131427441;

			// aapt resource value: 0x7f0b0080
			public const int layout_new_passwd = 2131427456;

			// aapt resource value: 0x7f0b007d
			public const int layout_old_passwd = 2131427453;

			// aapt resource value: 0x7f0b005b
			public const int layout_password = 2131427419;

			// aapt resource value: 0x7f0b006c
			public const int layout_phone = 2131427436;

			// aapt resource value: 0x7f0b006b
			public const int layout_phone_email = 2131427435;

			// aapt resource value: 0x7f0b0083
			public const int layout_repeat_passwd = 2131427459;

			// aapt resource value: 0x7f0b00a8
			public const int layout_splash_screen_bg = 2131427496;

			// aapt resource value: 0x7f0b0005
			public const int layout_title = 2131427333;

			// aapt resource value: 0x7f0b0058
			public const int layout_username = 2131427416;

			// aapt resource value: 0x7f0b000e
			public const int linearLayout1 = 2131427342;

			// aapt resource value: 0x7f0b0021
			public const int linearLayout2 = 2131427361;

			// aapt resource value: 0x7f0b0031
			public const int linearLayout3 = 2131427377;

			// aapt resource value: 0x7f0b0029
			public const int linearLayout4 = 2131427369;

			// aapt resource value: 0x7f0b001d
			public const int linearLayout5 = 2131427357;

			// aapt resource value: 0x7f0b0056
			public const int linearLayout_locker_less = 2131427414;

			// aapt resource value: 0x7f0b0099
			public const int linearLayout_notifymain = 2131427481;

			// aapt resource value: 0x7f0b00a2
			public const int linearLayout_often = 2131427490;

			// aapt resource value: 0x7f0b00a6
			public const int listview_contact = 2131427494;

			// aapt resource value: 0x7f0b0063
			public const int listview_me = 2131427427;

			// aapt resource value: 0x7f0b008e
			public const int listview_newgroupchildren = 2131427470;

			// aapt resource value: 0x7f0b009d
			public const int listview_notify_main = 2131427485;

			// aapt resource value: 0x7f0b00a1
			public const int listview_notify_sub = 2131427489;

			// aapt resource value: 0x7f0b008d
			public const int ll_newgroup_children = 2131427469;

			// aapt resource value: 0x7f0b0062
			public const int myButton = 2131427426;

			// aapt resource value: 0x7f0b00c8
			public const int myselector = 2131427528;

			// aapt resource value: 0x7f0b0041
			public const int name = 2131427393;

			// aapt resource value: 0x7f0b0002
			public const int none = 2131427330;

			// aapt resource value: 0x7f0b00a9
			public const int pager = 2131427497;

			// aapt resource value: 0x7f0b00a7
			public const int pb_loading_constract = 2131427495;

			// aapt resource value: 0x7f0b0054
			public const int pb_loading_locker = 2131427412;

			// aapt resource value: 0x7f0b009e
			public const int pb_loading_notify = 2131427486;

			// aapt resource value: 0x7f0b0043
			public const int progressbar = 2131427395;

			// aapt resource value: 0x7f0b00c9
			public const int random = 2131427529;

			// aapt resource value: 0x7f0b0008
			public const int relativeLayout1 = 2131427336;

			// aapt resource value: 0x7f0b000a
			public const int relativeLayout2 = 2131427338;

			// aapt resource value: 0x7f0b0037
			public const int relativeLayout3 = 2131427383;

			// aapt resource value: 0x7f0b004c
			public const int relativeLayout4 = 2131427404;

			// aapt resource value: 0x7f0b0078
			public const int relativeLayout5 = 2131427448;

			// aapt resource value: 0x7f0b0068
			public const int relativeLayout6 = 2131427432;

			// aapt resource value: 0x7f0b009b
			public const int relativeLayout_notifymain = 2131427483;

			// aapt resource value: 0x7f0b00a4
			public const int relativeLayout_often = 2131427492;

			// aapt resource value: 0x7f0b00cb
			public const int remove_page = 2131427531;

			// aapt resource value: 0x7f0b0052
			public const int rl_scroll_locker = 2131427410;

			// aapt resource value: 0x7f0b0050
			public const int spinner_area = 2131427408;

			// aapt resource value: 0x7f0b0051
			public const int spinner_cell = 2131427409;

			// aapt resource value: 0x7f0b0053
			public const int sv_locker = 2131427411;

			// aapt resource value: 0x7f0b00c6
			public const int tabIcon = 2131427526;

			// aapt resource value: 0x7f0b00c5
			public const int tabLayout = 2131427525;

			// aapt resource value: 0x7f0b0055
			public const int tablelayout_doors = 2131427413;

			// aapt resource value: 0x7f0b00bc
			public const int text1 = 2131427516;

			// aapt resource value: 0x7f0b0009
			public const int textView1 = 2131427337;

			// aapt resource value: 0x7f0b0013
			public const int textView2 = 2131427347;

			// aapt resource value: 0x7f0b0015
			public const int textView3 = 2131427349;

			// aapt resource value: 0x7f0b0074
			public const int textView4 = 2131427444;

			// aapt resource value: 0x7f0b0079
			public const int textView5 = 2131427449;

			// aapt resource value: 0x7f0b0003
			public const int triangle = 2131427331;

			// aapt resource value: 0x7f0b0042
			public const int tv_progress = 2131427394;

			// aapt resource value: 0x7f0b001c
			public const int txt_address_city = 2131427356;

			// aapt resource value: 0x7f0b0024
			public const int txt_address_community = 2131427364;

			// aapt resource value: 0x7f0b0019
			public const int txt_address_provice = 2131427353;

			// aapt resource value: 0x7f0b002c
			public const int txt_address_room = 2131427372;

			// aapt resource value: 0x7f0b0020
			public const int txt_address_town = 2131427360;

			// aapt resource value: 0x7f0b0028
			public const int txt_address_unit = 2131427368;

			// aapt resource value: 0x7f0b000f
			public const int txt_apply_tab_addr = 2131427343;

			// aapt resource value: 0x7f0b0010
			public const int txt_apply_tab_info = 2131427344;

			// aapt resource value: 0x7f0b0011
			public const int txt_apply_tab_verify = 2131427345;

			// aapt resource value: 0x7f0b0039
			public const int txt_apply_verify_phone = 2131427385;

			// aapt resource value: 0x7f0b003c
			public const int txt_child_id = 2131427388;

			// aapt resource value: 0x7f0b003b
			public const int txt_child_id_number = 2131427387;

			// aapt resource value: 0x7f0b003e
			public const int txt_contact_name = 2131427390;

			// aapt resource value: 0x7f0b004a
			public const int txt_expandlist_children_centent = 2131427402;

			// aapt resource value: 0x7f0b004b
			public const int txt_expandlist_children_statu = 2131427403;

			// aapt resource value: 0x7f0b0048
			public const int txt_free_uuid_note = 2131427400;

			// aapt resource value: 0x7f0b004f
			public const int txt_group_header_name = 2131427407;

			// aapt resource value: 0x7f0b0066
			public const int txt_me_item_name = 2131427430;

			// aapt resource value: 0x7f0b0094
			public const int txt_notify_count = 2131427476;

			// aapt resource value: 0x7f0b00a0
			public const int txt_notify_list_title = 2131427488;

			// aapt resource value: 0x7f0b0093
			public const int txt_notify_listitem = 2131427475;

			// aapt resource value: 0x7f0b009c
			public const int txt_notify_main_title = 2131427484;

			// aapt resource value: 0x7f0b008a
			public const int txt_permission_master_id = 2131427466;

			// aapt resource value: 0x7f0b0089
			public const int txt_permission_unit_title = 2131427465;

			// aapt resource value: 0x7f0b003f
			public const int txt_phone_number = 2131427391;

			// aapt resource value: 0x7f0b00a5
			public const int txt_place = 2131427493;

			// aapt resource value: 0x7f0b0006
			public const int txt_title = 2131427334;

			// aapt resource value: 0x7f0b0098
			public const int txt_water_listitem_bottom = 2131427480;

			// aapt resource value: 0x7f0b0097
			public const int txt_water_listitem_middle = 2131427479;

			// aapt resource value: 0x7f0b0096
			public const int txt_water_listitem_top = 2131427478;

			// aapt resource value: 0x7f0b0004
			public const int underline = 2131427332;

			// aapt resource value: 0x7f0b0001
			public const int vertical = 2131427329;

			// aapt resource value: 0x7f0b001a
			public const int view1 = 2131427354;

			// aapt resource value: 0x7f0b0025
			public const int view2 = 2131427365;

			// aapt resource value: 0x7f0b00cc
			public const int ConstactLoad = 2131427532;

			// aapt resource value: 0x7f0b00cd
			public const int EditEmail = 2131427533;

			// aapt resource value: 0x7f0b00ce
			public const int EditPassword1 = 2131427534;

			// aapt resource value: 0x7f0b00cf
			public const int EditPassword2 = 2131427535;

			// aapt resource value: 0x7f0b00d0
			public const int EditTextVerifyCode = 2131427536;

			// aapt resource value: 0x7f0b00d1
			public const int ListViewMe = 2131427537;

			// aapt resource value: 0x7f0b00d2
			public const int ModifyCancelBtn = 2131427538;

			// aapt resource value: 0x7f0b00d3
			public const int ModifyConfirmBtn = 2131427539;

			// aapt resource value: 0x7f0b00d4
			public const int btnSend = 2131427540;

			// aapt resource value: 0x7f0b00d5
			public const int btnVerify = 2131427541;

			// aapt resource value: 0x7f0b00d6
			public const int btn_address_city = 2131427542;

			// aapt resource value: 0x7f0b00d7
			public const int btn_address_followth = 2131427543;

			// aapt resource value: 0x7f0b00d8
			public const int btn_address_provice = 2131427544;

			// aapt resource value: 0x7f0b00d9
			public const int btn_address_town = 2131427545;

			// aapt resource value: 0x7f0b00da
			public const int btn_address_village = 2131427546;

			// aapt resource value: 0x7f0b00db
			public const int btn_check = 2131427547;

			// aapt resource value: 0x7f0b00dc
			public const int btn_request = 2131427548;

			// aapt resource value: 0x7f0b00dd
			public const int btn_select_address = 2131427549;

			// aapt resource value: 0x7f0b00de
			public const int btreg = 2131427550;

			// aapt resource value: 0x7f0b00df
			public const int button_add = 2131427551;

			// aapt resource value: 0x7f0b00e0
			public const int buttonlogout = 2131427552;

			// aapt resource value: 0x7f0b00e1
			public const int contact_img = 2131427553;

			// aapt resource value: 0x7f0b00e2
			public const int contact_name = 2131427554;

			// aapt resource value: 0x7f0b00e3
			public const int ed_id = 2131427555;

			// aapt resource value: 0x7f0b00e4
			public const int edemail = 2131427556;

			// aapt resource value: 0x7f0b00e5
			public const int edpassword = 2131427557;

			// aapt resource value: 0x7f0b00e6
			public const int edphonenum = 2131427558;

			// aapt resource value: 0x7f0b00e7
			public const int edrepeatpawd = 2131427559;

			// aapt resource value: 0x7f0b00e8
			public const int iconnotify = 2131427560;

			// aapt resource value: 0x7f0b00e9
			public const int imgcheckemail = 2131427561;

			// aapt resource value: 0x7f0b00ea
			public const int imgcheckpasswd = 2131427562;

			// aapt resource value: 0x7f0b00eb
			public const int imgcheckphonenum = 2131427563;

			// aapt resource value: 0x7f0b00ec
			public const int imgview_newid = 2131427564;

			// aapt resource value: 0x7f0b00ed
			public const int indicatorXML = 2131427565;

			// aapt resource value: 0x7f0b00ee
			public const int linear_child = 2131427566;

			// aapt resource value: 0x7f0b00ef
			public const int listview_subItems = 2131427567;

			// aapt resource value: 0x7f0b00f0
			public const int ll_noDoors = 2131427568;

			// aapt resource value: 0x7f0b00f1
			public const int loadNotify = 2131427569;

			// aapt resource value: 0x7f0b00f2
			public const int lv_often = 2131427570;

			// aapt resource value: 0x7f0b00f3
			public const int modify_password_cancel = 2131427571;

			// aapt resource value: 0x7f0b00f4
			public const int modify_password_new_pwd = 2131427572;

			// aapt resource value: 0x7f0b00f5
			public const int modify_password_no = 2131427573;

			// aapt resource value: 0x7f0b00f6
			public const int modify_password_ok = 2131427574;

			// aapt resource value: 0x7f0b00f7
			public const int modify_password_old_pwd = 2131427575;

			// aapt resource value: 0x7f0b00f8
			public const int modify_password_repeat_pwd = 2131427576;

			// aapt resource value: 0x7f0b00f9
			public const int modify_password_yes = 2131427577;

			// aapt resource value: 0x7f0b00fa
			public const int notify_btn_quit = 2131427578;

			// aapt resource value: 0x7f0b00fb
			public const int notify_listitem_title = 2131427579;

			// aapt resource value: 0x7f0b00fc
			public const int notify_listitems = 2131427580;

			// aapt resource value: 0x7f0b00fd
			public const int notify_txt_title = 2131427581;

			// aapt resource value: 0x7f0b00fe
			public const int permission_expandableListView = 2131427582;

			// aapt resource value: 0x7f0b00ff
			public const int progressBarM = 2131427583;

			// aapt resource value: 0x7f0b0100
			public const int titlebarname = 2131427584;

			// aapt resource value: 0x7f0b0101
			public const int tl_twoDoors = 2131427585;

			// aapt resource value: 0x7f0b0102
			public const int tv_notify_message_content = 2131427586;

			// aapt resource value: 0x7f0b0103
			public const int tv_notify_message_created = 2131427587;

			// aapt resource value: 0x7f0b0104
			public const int tv_notify_message_title = 2131427588;

			// aapt resource value: 0x7f0b0105
			public const int txtPW_email = 2131427589;

			// aapt resource value: 0x7f0b0106
			public const int txtPW_id = 2131427590;

			// aapt resource value: 0x7f0b0107
			public const int txtPW_name = 2131427591;

			// aapt resource value: 0x7f0b0108
			public const int txtPW_phone = 2131427592;

			// aapt resource value: 0x7f0b0109
			public const int txt_comName = 2131427593;

			// aapt resource value: 0x7f0b010a
			public const int txt_content = 2131427594;

			// aapt resource value: 0x7f0b010b
			public const int txt_group_content = 2131427595;

			// aapt resource value: 0x7f0b010c
			public const int txt_houseid = 2131427596;

			// aapt resource value: 0x7f0b010d
			public const int txt_note = 2131427597;

			// aapt resource value: 0x7f0b010e
			public const int viewpagerXML = 2131427598;

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public partial class Integer
		{
			
			// aapt resource value: 0x7f090000
			public const int default_circle_indicator_orientation = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int default_title_indicator_footer_indicator_style = 2131296257;
			
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public partial class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int ActionBarLayout = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int ApplyHeader = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int ApplyMain = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int ApplyRequest = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int ApplyTabAddress = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int ApplyTabInfo = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int ApplyTabVerify = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int ChildrenIDLayout = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int ContactLayout = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int download_notification_layout = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int FindPassword = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int FreeUUID = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int GeneralGroupChidren = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int GeneralGroupHeader = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int Home = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int Locker = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int Login = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int Main = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int Me = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int MeListitem = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int ModifyInformation = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int ModifyPassword = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int MyPermission = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int MyProcess = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int NewGroupChildren = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int NewGroupHeader = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int NewModifyPassword = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int NotifyListItem = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int NotifyListItemChild = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int NotifyMain = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int NotifySub = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int Often = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int page_circles = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int ProgressDialog = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int Register = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int ReqeustID = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int SelectAddress = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int SpinnerItem = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int StatusDataListItem = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int StatusListGroup = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int tab_locker = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int tab_me = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int tab_notify = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int tab_often = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int TabSkipWidget = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int TabsProgress = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int TabStyle = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int TestApi = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int vpi__tab = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int ContactsViewCell = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int ExpandAuthGroupItemLayout = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int ExpandAuthListItemLayout = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int HomeActivity = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int MeViewCell = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int NotifyMainViewCell = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int NotifyMessageListItem = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int Tab_item_home = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int Tab_item_me = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int Tab_item_notify = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int Tab_item_often = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int doors = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int find_passord = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int freeUUIDLayout = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int itrequest = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int melist = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int modifyInfo = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int newapplyrequest = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int notify = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int notifyListItrem = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int oftenlist = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int permission_list = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int reset_password_layout2 = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int selectaddress = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int viewpagerIndicator = 2130903113;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public partial class Menu
		{
			
			// aapt resource value: 0x7f0a0000
			public const int menu = 2131361792;
			
			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu()
			{
			}
		}
		
		public partial class String
		{
			
			// aapt resource value: 0x7f060001
			public const int app_name = 2131099649;
			
			// aapt resource value: 0x7f060000
			public const int hello = 2131099648;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public partial class Style
		{

			// aapt resource value: 0x7f07000a
			public const int ContactName = 2131165194;

			// aapt resource value: 0x7f07000b
			public const int ContactPhone = 2131165195;

			// aapt resource value: 0x7f070010
			public const int CustomCirclePageIndicator = 2131165200;

			// aapt resource value: 0x7f070011
			public const int CustomTabPageIndicator = 2131165201;

			// aapt resource value: 0x7f070012
			public const int CustomTabPageIndicator_Text = 2131165202;

			// aapt resource value: 0x7f070008
			public const int CustomTabWidget = 2131165192;

			// aapt resource value: 0x7f070009
			public const int CustomTabWidgetText = 2131165193;

			// aapt resource value: 0x7f07000f
			public const int CustomTitlePageIndicator = 2131165199;

			// aapt resource value: 0x7f070001
			public const int HomeTheme = 2131165185;

			// aapt resource value: 0x7f070007
			public const int MyCustomTheme = 2131165191;

			// aapt resource value: 0x7f07000c
			public const int MyTabWidget = 2131165196;

			// aapt resource value: 0x7f070000
			public const int SpinnerItem = 2131165184;

			// aapt resource value: 0x7f07000e
			public const int StyledIndicators = 2131165198;

			// aapt resource value: 0x7f070019
			public const int TextAppearance_TabPageIndicator = 2131165209;

			// aapt resource value: 0x7f070013
			public const int Theme_PageIndicatorDefaults = 2131165203;

			// aapt resource value: 0x7f07000d
			public const int Theme_Splash = 2131165197;

			// aapt resource value: 0x7f070002
			public const int UsernameStyle = 2131165186;

			// aapt resource value: 0x7f070003
			public const int btnStyleGreenButton = 2131165187;

			// aapt resource value: 0x7f070004
			public const int btnStyleRedButton = 2131165188;

			// aapt resource value: 0x7f070005
			public const int edStyleWhiteInput = 2131165189;

			// aapt resource value: 0x7f070006
			public const int titlebarStyle = 2131165190;

			// aapt resource value: 0x7f070014
			public const int Widget = 2131165204;

			// aapt resource value: 0x7f070015
			public const int Widget_CirclePageIndicator = 2131165205;

			// aapt resource value: 0x7f070017
			public const int Widget_TabPageIndicator = 2131165207;

			// aapt resource value: 0x7f070018
			public const int Widget_TabPageIndicator_Text = 2131165208;
			
			// aapt resource value: 0x7f070016
			public const int Widget_TitlePageIndicator = 2131165206;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public partial class Styleable
		{

			public const int CirclePageIndicator_centered = 0;

			public const int CirclePageIndicator_fillColor = 1;

			public const int CirclePageIndicator_orientation = 3;

			public const int CirclePageIndicator_pageColor = 2;

			public const int CirclePageIndicator_radius = 4;

			public const int CirclePageIndicator_snap = 5;

			public const int CirclePageIndicator_strokeColor = 6;

			public const int CirclePageIndicator_strokeWidth = 7;

			public const int TitlePageIndicator_clipPadding = 0;

			public const int TitlePageIndicator_footerColor = 1;

			public const int TitlePageIndicator_footerIndicatorHeight = 4;

			public const int TitlePageIndicator_footerIndicatorStyle = 3;

			public const int TitlePageIndicator_footerIndicatorUnderlinePadding = 5;

			public const int TitlePageIndicator_footerLineHeight = 2;

			public const int TitlePageIndicator_footerPadding = 6;

			public const int TitlePageIndicator_selectedBold = 8;

			public const int TitlePageIndicator_selectedColor = 7;

			public const int TitlePageIndicator_textColor = 9;

			public const int TitlePageIndicator_textSize = 10;

			public const int TitlePageIndicator_titlePadding = 11;

			public const int TitlePageIndicator_topPadding = 12;

			public const int ViewPagerIndicator_vpiCirclePageIndicatorStyle = 0;

			public const int ViewPagerIndicator_vpiTabPageIndicatorStyle = 2;

			public const int ViewPagerIndicator_vpiTabTextStyle = 3;

			public const int ViewPagerIndicator_vpiTitlePageIndicatorStyle = 1;
			
			public static int[] CirclePageIndicator = new int[] {
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979};

			public static int[] TitlePageIndicator = new int[] {
					2130771980,
					2130771981,
					2130771982,
					2130771983,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989,
					2130771990,
					2130771991,
					2130771992};

			public static int[] ViewPagerIndicator = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971};
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
