/*
 * Maps code-facing names to image file names, one public static string per image. The class has no
 * methods, and nothing in it reads the fields; each value is set once at type initialization.
 * Because no field is const or readonly, any code can reassign a name, and every later reader then
 * gets the new file. Field names follow several naming styles and do not always match their file
 * names, so search by the string value when tracing where an image is used.
 */
namespace obsaTec.Styles
{
    public static class Images
    {
        /// <summary>
        /// The avatar and photo entries use different extensions, png and jpg.
        /// </summary>
        public static string emptyAvatar = "default_image.png";
        public static string emptyPhoto = "default_photo.jpg";
        /// <summary>
        /// The names and files run in opposite order here: the Groups field maps to
        /// pic_border2.png, and the Personal field maps to pic_border.png.
        /// </summary>
        public static string imageAssignedGroups = "pic_border2.png";
        public static string imageAssignedPersonal = "pic_border.png";
        public static string BackButtonImage = "buttonsback.png";
        public static string MenuButtonImage = "buttonsmenu.png";
        public static string SearchButtonImage = "buttonssearch.png";
        public static string AddButtonImage = "buttonsadd.png";
        public static string accept = "accept.png";
        public static string add = "add.png";
        /// <summary>
        /// add and add2 name separate files, add.png and add_2.png, in the same way that disclose2
        /// and disclose3 do.
        /// </summary>
        public static string add2 = "add_2.png";
        public static string disclose2 = "disclose2.png";
        public static string disclose3 = "disclose3.png";
        public static string addDeal = "addDeal.png";
        public static string arrow_right = "arrow_right.png";
        public static string back = "back.png";
        public static string categories = "categories.png";
        public static string categoriesFabButton = "categoriesFabButton.png";
        /// <summary>
        /// The field name differs from its file, plusFabButton.png, so a search by field name will
        /// not find the file.
        /// </summary>
        public static string addBoardItemFabButton = "plusFabButton.png";
        public static string categoriesSplash = "categoriesSplash.png";
        public static string check_circl = "check_circl.png";
        /// <summary>
        /// The file name carries a _3 suffix and a capital C that the field name drops.
        /// </summary>
        public static string checkmark = "Checkmark_3.png";
        public static string checkmark_circle = "checkmark_circle.png";
        public static string clip = "clip.png";
        public static string clock_dark = "clock_dark.png";
        public static string clock = "clock.png";
        public static string contact = "contact.png";
        public static string decline = "decline.png";
        /// <summary>
        /// Capitalized because default is a C# keyword, and a lowercase field with that name would
        /// need an @ prefix.
        /// </summary>
        public static string Default = "default.png";
        public static string delete = "delete.png";
        public static string directions = "directions.png";
        public static string disclosure = "disclosure.png";
        public static string facebook = "facebook.png";
        public static string filter_down_arrow = "filter_down_arrow.png";
        public static string flag_radius_handle = "flag_radius_handle.png";
        public static string flag_radius_slider_hi = "flag_radius_slider_hi.png";
        public static string flag_radius_slider = "flag_radius_slider.png";
        public static string flags_blue = "flags_blue.png";
        public static string flags_yellow = "flags_yellow.png";
        public static string flags = "flags.png";
        public static string groups = "groups.png";
        public static string image = "image.png";
        public static string instagram = "instagram.png";
        public static string info = "info.png";
        public static string invite = "invite.png";
        public static string list = "list.png";
        public static string location = "location.png";
        public static string loyalty_tag = "loyalty_tag.png";
        public static string map_tip_newflag = "map_tip_newflag.png";
        public static string map_tip_flagmoving = "map_tip_flagmoving.png";
        public static string map_tip_location = "map_tip_location.png";
        public static string map_tip_highspeed = "map_tip_highspeed.png";
        public static string map_tip_population = "map_tip_population.png";
        public static string map = "map.png";
        public static string menu = "menu.png";
        public static string mic = "mic.png";
        /// <summary>
        /// Related entries such as the oval_flag, map_tip and map_info groups use a file stem that
        /// matches the field name.
        /// </summary>
        public static string oval_flag_delete_selected = "oval_flag_delete_selected.png";
        public static string oval_flag_delete = "oval_flag_delete.png";
        public static string oval_flag_new = "oval_flag_new.png";
        public static string oval_flag_tripped = "oval_flag_tripped.png";
        public static string oval = "oval.png";
        public static string pencil_button = "pencil_button.png";
        public static string plusGrey = "plusGrey.png";
        public static string plusCircle = "plusCircle.png";
        public static string profile = "profile.png";
        public static string refresh = "refresh.png";
        public static string remove_circle = "remove_circle.png";
        public static string search_icon = "search_icon.png";
        public static string search = "search.png";
        public static string settings = "settings.png";
        public static string title_logo = "title_logo.png";
        public static string start_logo = "start_logo.png";
        public static string twitter = "twitter.png";
        public static string map_info_new_flag = "map_info_new_flag.png";
        public static string map_info_private_flag = "map_info_private_flag.png";        
        public static string map_info_tripped_flag = "map_info_tripped_flag.png";
        public static string map_info_public_flag = "map_info_public_flag.png";
        public static string map_info_group_flag = "map_info_group_flag.png";
        /// <summary>
        /// BlueFlag, clearAllFilters and smlBigPresent all name files whose stems differ from the
        /// field names: FlagBlue.png, icon_clear_filters.png and SMLPresent.png.
        /// </summary>
        public static string BlueFlag = "FlagBlue.png";
        public static string clearAllFilters = "icon_clear_filters.png";
        public static string smlBigPresent = "SMLPresent.png";
        public static string toolbarWarn = "toolbar_warn.png";
        /// <summary>
        /// These three values have no file extension, unlike every other entry in the class, so
        /// whatever reads them receives the bare name.
        /// </summary>
        public static string emptyFlagsGroupAvatar = "empty_group_avatar";
        public static string lockIcon = "lock_icon";
        public static string lockIconWhite = "lock_icon_white";
		/// <summary>
		/// This entry comes after the extensionless ones but still names a .png file. Field order
		/// has no effect, because each field is read by name.
		/// </summary>
		public static string downArrowRound = "down_arrow_round.png";
	}
}
