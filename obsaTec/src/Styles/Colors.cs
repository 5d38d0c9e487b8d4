/*
 * Holds the shared colour palette as public static Color fields, filled by field initializers when
 * the class is first used and partly overwritten by InitColors. Color is a struct, so a field
 * initialized from another field copies that colour at that moment, and later changes to the
 * source do not carry over. InitColors therefore reassigns the dependent fields itself, after
 * their sources. No field is readonly, so any assignment changes the colour for every later
 * reader.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaTec.Styles
{
     public static class Colors
     {
         /// <summary>
         /// Replaces the personal, public, light-text, bar-bottom, primary, primary-alpha and link
         /// colours with one grey. Any colour read before this runs is still the initializer value.
         /// </summary>
         public static void InitColors()
         {
             PersonalColor = Color.FromHex("#595959");
             PublicColor = Color.FromHex("#595959");
             LightTextColor = Color.FromHex("#595959");
             // Copies the grey assigned just above. Placing these copies before those assignments
             // would leave the bars at #009ce2 and #F6BB42.
             BarBottomColor = PersonalColor;
             BarBottomColor2 = PublicColor;
             PrimaryColor = Color.FromHex("#595959");
             PrimaryAlphaColor = Color.FromHex("#595959");
             // Scales the alpha of the opaque grey from 1 to 0.5, giving a half-transparent copy
             // of the same colour.
             PrimaryAlphaColor = PrimaryAlphaColor.MultiplyAlpha(0.5);
             LinkBlue = PrimaryColor;
         }

        public static Color MainBlue = Color.FromHex("87899E");
        /// <summary>
        /// An eight-digit value is read as alpha and then RGB, so 0x20 gives an alpha of 32/255,
        /// about 0.13, over MainBlue's RGB.
        /// </summary>
        public static Color MainBlueTransparent = Color.FromHex("#2087899E");
        public static Color BorderColor = Color.FromHex("FFFFFF");
        public static Color MainOrange = Color.FromHex("F49200");
        public static Color TopOrange = Color.FromHex("FAC400");
        public static Color MainGrey = Color.FromHex("9395AC");
        public static Color TopGrey = Color.FromHex("A0A3B9");
        public static Color BottomGrey = Color.FromHex("87899E");
        public static Color TopExperiment = Color.FromHex("#FBD278");
        public static Color BottomExperiment = Color.FromHex("#F7AF49");
        public static Color MainLightedOrange = Color.FromHex("FFFFFF");
        public static Color TileLabelTextColor = Color.FromHex("535559");
        public static Color LabelGreyTextColor = Color.FromHex("D8D8D8");
        public static Color DarkBlue = Color.FromHex("676874");
        public static Color MenuCellTapped = Color.FromHex("#20FFFFFF");
        public static Color DarkOrange = Color.FromHex("#D4850F");
        public static Color SeparatorGrey = Color.FromHex("#979797");
        public static Color EventBack = Color.FromHex("#6E6F7A");

        public static Color PrimaryColor = Color.FromHex("#eeeeee");
        public static Color PrimaryAlphaColor = Color.FromHex("#eeeeee");
        public static Color BGColor = Color.FromHex("#eeeeee");
        public static Color LightBgColor = Color.FromHex("#f7f7f7");
        public static Color DarkBGColor = Color.FromHex("#cbcbcb");
        public static Color ButtonBGColor = Color.Orange;
        public static Color TextColor = Color.FromHex("#262626");
        public static Color MediumLightColor = Color.FromHex("#797979");
        public static Color LightTextColor = Color.FromHex("#999999");
        public static Color SuperLightTextColor = Color.FromHex("#DDDDDD");
        /// <summary>
        /// Static initializers run in textual order, so this copy works only because
        /// SuperLightTextColor is declared above it.
        /// </summary>
        public static Color GroupAvatarImageBorderColor = SuperLightTextColor;
        public static Color GroupFlagsColor = Color.FromHex("#8B8B8B");
        public static Color IconGrayColor = Color.FromHex("8E8E93");       
        public static Color MenuIconGrayColor = Color.FromHex("929292");
        public static Color DarkGrayColor = Color.FromHex("9B9B9B");

        public static Color BorderColor2 = Color.FromHex("#cbcbcb");
        public static Color BorderColor3 = Color.FromHex("#D9D9D9");

        public static Color BarTopColor = Color.FromHex("#313940");
        public static Color BarBottomColor = Color.FromHex("#009ce2");
        public static Color BarBottomColor2 = Color.FromHex("#F6BB42");
        public static Color BarBottomColor3 = Color.FromHex("#8B8B8B");

        public static Color AlertColor = Color.FromHex("#d0021b");
        public static Color DeclineColor = Color.FromHex("#d0011b");
        public static Color ConfirmColor = Color.FromHex("#7ed321");
        public static Color LinkBlue = Color.FromHex("#009ce2");
        /// <summary>
        /// The alpha in #00000000 is already 0, and multiplying it by 0 keeps it 0, giving fully
        /// transparent black.
        /// </summary>
        public static Color Transparent = Color.FromHex("#00000000").MultiplyAlpha(0);

        public static Color ImageFrameColor = Color.FromHex("#009ce2");

        /// <summary>
        /// Copies of the bar colours made at type initialization. InitColors later replaces the
        /// first two but leaves NeutralColor and IconDarkGrayColor unchanged.
        /// </summary>
        public static Color PersonalColor = BarBottomColor;
        public static Color PublicColor = BarBottomColor2;
        public static Color NeutralColor = BarBottomColor3;
        public static Color IconDarkGrayColor = BarTopColor;

		/// <summary>
		/// Dark grey at alpha 1 scaled by 0.7, so it is 70% opaque.
		/// </summary>
		public static Color	OpaqueBackgroundColor = Color.FromHex("#333333").MultiplyAlpha(0.7);
		public static Color LightBlueLabel = Color.FromHex("#009ce2");
	}
}
