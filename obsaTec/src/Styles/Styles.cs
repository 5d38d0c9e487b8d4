/*
 * Builds the application's shared Xamarin.Forms Style objects and per-platform sizes, and stores
 * them in public static fields. CreateStyles is the entry point. It calls Colors.InitColors, sets
 * the IsIOS and IsAndroid flags and the iOS bar height, then fills each group of fields through
 * InitButtons, InitLabels, InitContainers, InitImages, InitEntries and InitPickers. Each style is
 * produced by CreateStyle from a dictionary that maps bindable properties to values. A style can
 * be chained onto a base through BasedOn, so a derived style lists only the values it changes.
 * Size and font fields with initializers are set per platform when the class is first used. Every
 * Style field stays null until CreateStyles has run.
 */
using Core.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using obsaTec.Views.Components;
using Core.Logging;

namespace obsaTec.Styles
{
    /// <summary>
    /// This static class is called from the master/app page and at the time it handles all
    /// system styles for the entire application.
    /// </summary>
    public static class Styles
    {
        /// <summary>
        /// Creates the important styles for the application and assigns the desired values for the specific parameter
        /// required for such a style.
        /// </summary>
        public static void CreateStyles()
        {
            // Colors.InitColors is called before every Init method below. Those methods read
            // Colors members into setter values at the moment each dictionary is built, so any
            // change made to Colors afterwards does not reach styles that already exist.
            Colors.InitColors();

            // Device.OnPlatform takes the iOS, Android and Windows Phone values in that order.
            // IsIOS is therefore true only on iOS, and IsAndroid only on Android. On any other
            // platform both flags stay false.
            IsIOS = Device.OnPlatform<bool>(true, false, false);
            IsAndroid = Device.OnPlatform<bool>(false, true, false);


            // IOSBarHeight is 40 on iOS and 0 on every other platform. IOSGridHeight, below, is
            // built from this same number, so plain sizes and grid sizes agree.
            if (IsIOS) {

                IOSBarHeight = 40;
            }
            else {

                IOSBarHeight = 0;
            }

            // Wraps IOSBarHeight in an absolute GridLength (40 on iOS, 0 elsewhere) so it can
            // serve as a row or column size. It must come after the if/else. Otherwise it would be
            // built from the field's earlier value, which is 0 on the first call.
            IOSGridHeight = new GridLength(IOSBarHeight);

            // Within each Init method, a base style is created before the styles derived from it.
            // CreateStyle receives the base by the value the field holds at call time, so a base
            // assigned later is not seen by a BasedOn that was set earlier. Each call also
            // replaces every field it assigns with a new Style object.
            InitButtons();
            InitLabels();
            InitContainers();
            InitImages();
            InitEntries();
            InitPickers();
        }

        /// <summary>
        /// Builds a Style whose TargetType is T and adds one Setter for each dictionary entry, in
        /// the dictionary's enumeration order. When basedOn is given, the new style inherits the
        /// base's setters, and any key listed again here overrides the inherited value. When
        /// basedOn is null, the style stands alone. For example, SmallLinkButtonStyle lists only
        /// FontSize and takes the colour, font family and underline from LinkButtonStyle.
        /// </summary>
        public static Style CreateStyle<T>(Dictionary<BindableProperty, object> properties, Style basedOn = null)
        {
            // The Style is created before the try, so the caller always receives an object. With
            // an empty dictionary the style has no setters of its own and carries only what
            // BasedOn supplies. NewFlagButtonContainerStyle is built this way.
            var style = new Style(typeof(T));
            try
            {
                if (basedOn != null)
                {
                    style.BasedOn = basedOn;
                }

                // A null dictionary makes this foreach throw inside the try. The exception is
                // logged, and a style with no setters is returned. A duplicate key in a caller's
                // dictionary initializer throws while the argument is being built, before this
                // method runs, so this catch does not handle it.
                foreach (var property in properties)
                {
                    style.Setters.Add(property.Key, property.Value);
                }
            }
            catch (Exception ex)
            {
                // The exception is handed to Logger.LogException, and the partly filled style is
                // still returned. The caller gets no error signal apart from that log entry.
                Logger.LogException(ex, null);
            }
            return style;
        }

        /// <summary>
        /// SettingsPickerStyle and LargePickerStyle are derived from BasePickerStyle in
        /// InitPickers. Both remain null until that method runs.
        /// </summary>
        public static Style SettingsPickerStyle;
        public static Style LargePickerStyle;
        /// <summary>
        /// Creates BasePickerStyle first and then the two variants based on it. Traced through the
        /// chain, a picker using SettingsPickerStyle is transparent and 42 high, with font size 20,
        /// centred text, a 2-wide border in the tile text colour, and a requested width of 86.
        /// </summary>
        static void InitPickers()
        {
            // The caret image is supplied as a plain string name through
            // ExtendedPicker.ImageProperty, not as an ImageSource object.
            BasePickerStyle = CreateStyle<ExtendedPicker>(new Dictionary<BindableProperty, object>() {
                { ExtendedPicker.BackgroundColorProperty, Color.Transparent },
                { ExtendedPicker.HeightRequestProperty, 42 },
                { ExtendedPicker.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedPicker.ImageProperty, "Caret_Down" },
                { ExtendedPicker.FontSizeProperty, 20 },
                { ExtendedPicker.XAlignProperty, TextAlignment.Center },
                { ExtendedPicker.HasBorderProperty, true },
                { ExtendedPicker.BorderWidthProperty, 2 },
                { ExtendedPicker.BorderColorProperty, Colors.TileLabelTextColor }
            });

            SettingsPickerStyle = CreateStyle<ExtendedPicker>(new Dictionary<BindableProperty, object>()
            {
                { ExtendedPicker.WidthRequestProperty, 86 }
            }, BasePickerStyle);

            LargePickerStyle = CreateStyle<ExtendedPicker>(new Dictionary<BindableProperty, object>()
            {
                { ExtendedPicker.WidthRequestProperty, 0 },
                { ExtendedPicker.FontSizeProperty, 20 }

            }, BasePickerStyle);
        }

        /// <summary>
        /// BasePickerStyle is declared below InitPickers but assigned inside it. For fields without
        /// initializers, their position in the class does not affect when they get their values.
        /// </summary>
        public static Style BasePickerStyle;
        public static Style SetGuardButtonStyle;
        public static Style OrangeButtonStyle;
        public static Style OrangeIosButtonStyle;
        public static Style OrangeButtonFontedStyle;
        public static Style GreyButtonStyle;
        public static Style EditButtonStyle;
        public static Style ExperimentButtonStyle;
        public static Style LinkButtonStyle;
        public static Style SmallLinkButtonStyle;
        public static Style LargeLinkButtonStyle;

        /// <summary>
        /// GridGroup is a local base (transparent background, tile text colour) shared by the
        /// ExtendedButton styles here. BaseOrangeSmall layers the common rounded 180 by 50 gradient
        /// button on top of it. The colour variants then supply only their gradient colours, plus a
        /// font size in one case.
        /// </summary>
        static void InitButtons()
        {
            Style GridGroup = CreateStyle<ExtendedButton>(new Dictionary<BindableProperty, object>() {

                { ExtendedButton.BackgroundColorProperty, Color.Transparent },
                { ExtendedButton.TextColorProperty, Colors.TileLabelTextColor }
            });

            // SetGuardButtonStyle adds only bold text at size 17 on top of GridGroup. It sets no
            // size, corner radius or gradient.
            SetGuardButtonStyle = CreateStyle<ExtendedButton>(new Dictionary<BindableProperty, object>() {
                { ExtendedButton.FontSizeProperty, 17 },
                { ExtendedButton.FontFamilyProperty, BoldFont }

            }, GridGroup);

            // BaseOrangeSmall is a local variable, so only the styles created in this method can
            // derive from it. It turns on IsGradientBackground but sets no gradient colours. Each
            // style derived from it supplies its own top and bottom colours.
            var BaseOrangeSmall = CreateStyle<ExtendedButton>(new Dictionary<BindableProperty, object>() {
                { ExtendedButton.FontSizeProperty, 17 },
                { ExtendedButton.CornerRadiusProperty, 10 },
                { ExtendedButton.WidthRequestProperty, 180 },
                { ExtendedButton.HeightRequestProperty, 50 },
                { ExtendedButton.FontFamilyProperty, BoldFont },
                { ExtendedButton.IsGradientBackgroundProperty, true }
            }, GridGroup);

            // Traced through the chain, OrangeButtonStyle resolves to a transparent background,
            // the tile text colour, bold size 17, corner radius 10 and a 180 by 50 request.
            // TopGradientColor comes from Colors.TopOrange and BottomGradientColor from
            // Colors.MainOrange.
            OrangeButtonStyle = CreateStyle<ExtendedButton>(new Dictionary<BindableProperty, object>()
            {
                { ExtendedButton.BottomGradientColorProperty, Colors.MainOrange },
                { ExtendedButton.TopGradientColorProperty, Colors.TopOrange },

            }, BaseOrangeSmall);


            // GreyButtonStyle has the same shape and font as OrangeButtonStyle. Only the gradient
            // colours differ, taken from Colors.TopGrey and Colors.BottomGrey.
            GreyButtonStyle = CreateStyle<ExtendedButton>(new Dictionary<BindableProperty, object>()
            {
                { ExtendedButton.BottomGradientColorProperty, Colors.BottomGrey },
                { ExtendedButton.TopGradientColorProperty, Colors.TopGrey }

            }, BaseOrangeSmall);


            // Besides its gradient colours, ExperimentButtonStyle replaces the inherited FontSize
            // of 17 with 18. That is its only difference in text or shape from the orange and grey
            // variants.
            ExperimentButtonStyle = CreateStyle<ExtendedButton>(new Dictionary<BindableProperty, object>()
            {
                { ExtendedButton.BottomGradientColorProperty, Colors.BottomExperiment },
                { ExtendedButton.TopGradientColorProperty, Colors.TopExperiment },
                { ExtendedButton.FontSizeProperty, 18 }
            }, BaseOrangeSmall);

            // EditButtonStyle takes the transparent background and text colour from GridGroup and
            // adds bold text at size 14. It requests no size and has no gradient.
            EditButtonStyle = CreateStyle<ExtendedButton>(new Dictionary<BindableProperty, object>() {
                { ExtendedButton.FontFamilyProperty, BoldFont },
                { ExtendedButton.FontSizeProperty, 14 }
            }, GridGroup);


            // LinkButtonStyle has no base, so it does not inherit GridGroup's transparent
            // background. RegularFont and FontNormalSize are static fields whose initializers have
            // already run by the time this method executes. FontNormalSize is 14 on iOS, 16 on
            // Android and 14 on Windows Phone.
            LinkButtonStyle = CreateStyle<Button>(new Dictionary<BindableProperty, object>() {
                { Button.CornerRadiusProperty, 0 },
                { Button.TextColorProperty, Colors.TileLabelTextColor },
                { Button.FontFamilyProperty, RegularFont },
                { Button.FontSizeProperty, FontNormalSize },
                { ExtendedButton.UnderlineTextProperty, true }
            });

            // The link variants replace only the font size. On iOS, SmallLinkButtonStyle resolves
            // to 13 and LargeLinkButtonStyle to 16, against the base's 14. On Android they resolve
            // to 14 and 16 against 16, so the large variant matches the base there.
            SmallLinkButtonStyle = CreateStyle<Button>(new Dictionary<BindableProperty, object>() {
                { Button.FontSizeProperty, FontSmallSize }
            }, LinkButtonStyle);

            LargeLinkButtonStyle = CreateStyle<Button>(new Dictionary<BindableProperty, object>() {
                { Button.FontSizeProperty, FontLargeSize }
            }, LinkButtonStyle);
        }

        /// <summary>
        /// IOSBarHeight and IOSGridHeight are assigned in CreateStyles, not by initializers. If
        /// they are read before that call, they hold 0 and a default GridLength.
        /// </summary>
        public static double IOSBarHeight;
        public static GridLength IOSGridHeight;
        public static Style BaseGridStyle;
        public static Style CategoriesListStyle;
        public static Style FlagsListStyle;
        public static Style ContactsListStyle;
        public static Style MapStyle;
        public static Style SliderTickStyle;
        public static Style NewFlagButtonContainerStyle;
        public static Style FloatBottomButtonContainerStyle;
        public static Style CalendarStyle;
        public static Style SimpleFlagsButtonsContainerStyle;
        public static Style FrameGroupPageStyle;
        public static Style StackLayoutGroupPageStyle;
        public static Style SettingsTileStyle;
        public static Style GroupSettingsTileStyle;
        public static Style AllGroupsListHeaderStyle;
        public static Style TrippedLoyaltyUsersListStyle;
        public static Style TileViewStyle;
        public static Style ScrollViewStyle;
        public static Style MenuCellStyle;
        public static Style FramePickerContainerStyle;
        public static Style RegularFrameStyle;
        /// <summary>
        /// Most container styles here stand alone. The chains are BaseGridStyle to
        /// TrippedLoyaltyUsersListStyle, CategoriesListStyle to FlagsListStyle, and
        /// FloatBottomButtonContainerStyle to NewFlagButtonContainerStyle. In each chain the base
        /// is created first.
        /// </summary>
        private static void InitContainers()
        {
            // BaseGridStyle makes a grid fill its area on both axes, removes row and column
            // spacing, and clips children to the grid's bounds.
            BaseGridStyle = CreateStyle<Grid>(new Dictionary<BindableProperty, object>()
            {
                { Grid.HorizontalOptionsProperty, LayoutOptions.Fill },
                { Grid.VerticalOptionsProperty, LayoutOptions.Fill },
                { Grid.ColumnSpacingProperty, 0d },
                { Grid.RowSpacingProperty, 0 },
                { Grid.IsClippedToBoundsProperty, true },
            });

            // A tile gets a requested height of 128, a frame corner radius of 7, and 5 units each
            // of padding and margin.
            TileViewStyle = CreateStyle<TileView>(new Dictionary<BindableProperty, object>()
            {
                { TileView.FrameCornerRadiusProperty, 7 },
                { TileView.HeightRequestProperty, 128 },
                { TileView.PaddingProperty, 5 },
                { TileView.MarginProperty, 5 }
            });



            // ScrollViewStyle targets StackLayout and sets only the Colors.DarkBlue background.
            ScrollViewStyle = CreateStyle<StackLayout>(new Dictionary<BindableProperty, object>() {
                { StackLayout.BackgroundColorProperty, Colors.DarkBlue },
            });

            // Menu cells use white text, given as the hex colour #FFFFFF, on the same DarkBlue
            // background as ScrollViewStyle.
            MenuCellStyle = CreateStyle<MenuSelectionView>(new Dictionary<BindableProperty, object>() {

                { MenuSelectionView.TextColorProperty, Color.FromHex("#FFFFFF") },
                { MenuSelectionView.BackgroundColorProperty, Colors.DarkBlue},
            });


            // RegularFrameStyle gives a transparent frame with a white border, no padding or
            // margin, and a requested height of 30.
            RegularFrameStyle = CreateStyle<Frame>(new Dictionary<BindableProperty, object>() {

                { Frame.BackgroundColorProperty, Color.Transparent },
                { Frame.BorderColorProperty, Color.White },
                { Frame.PaddingProperty, 0 },
                { Frame.MarginProperty, 0 },
                { Frame.HeightRequestProperty, 30 }
            });

            // Traced through the chain, TrippedLoyaltyUsersListStyle keeps fill, zero spacing and
            // clipping from BaseGridStyle, and adds a height of 50 and a white background.
            TrippedLoyaltyUsersListStyle = CreateStyle<Grid>(new Dictionary<BindableProperty, object>()
            {
                { Grid.HeightRequestProperty, 50 },
                { Grid.BackgroundColorProperty, Color.White }
            }, BaseGridStyle);

            // HasUnevenRows is false, so every row shares one height. That is what lets
            // FlagsListStyle's RowHeight apply to all rows of lists that use it.
            CategoriesListStyle = CreateStyle<ListView>(new Dictionary<BindableProperty, object>()
            {
                { ListView.HorizontalOptionsProperty, LayoutOptions.Fill },
                { ListView.VerticalOptionsProperty, LayoutOptions.Fill },
                { ListView.BackgroundColorProperty, Color.White },
                { ListView.HasUnevenRowsProperty, false },
            });

            // RowHeight is 95 on iOS, 110 on Android and 60 on Windows Phone. The white background
            // inherited from CategoriesListStyle is replaced by Colors.BGColor, while the fill
            // options and even rows are kept.
            FlagsListStyle = CreateStyle<ListView>(new Dictionary<BindableProperty, object>()
            {
                { ListView.RowHeightProperty, Device.OnPlatform(95, 110, 60) },
                { ListView.BackgroundColorProperty, Colors.BGColor }

            },CategoriesListStyle);

            // ContactsListStyle stands alone and repeats CategoriesListStyle's setters, except
            // that VerticalOptions is FillAndExpand. That lets the list take extra vertical space
            // when its parent is a StackLayout.
            ContactsListStyle = CreateStyle<ListView>(new Dictionary<BindableProperty, object>()
            {
                { ListView.HorizontalOptionsProperty, LayoutOptions.Fill },
                { ListView.VerticalOptionsProperty, LayoutOptions.FillAndExpand },
                { ListView.BackgroundColorProperty, Color.White },
                { ListView.HasUnevenRowsProperty, false }
            });

            // A tick is a 10 by 10 view with a corner radius of 5, half its side. It has a
            // transparent fill and is centred on both axes.
            SliderTickStyle = CreateStyle<ExtendedView>(new Dictionary<BindableProperty, object>() {

                { ExtendedView.VerticalOptionsProperty, LayoutOptions.Center },
                { ExtendedView.HorizontalOptionsProperty, LayoutOptions.Center },
                { ExtendedView.HeightRequestProperty, 10 },
                { ExtendedView.WidthRequestProperty, 10},
                { ExtendedView.CornerRadiusProperty, 5 },
                { ExtendedView.FillColorProperty, Color.Transparent},
            });

            // The OnPlatform call gives the same 10-unit padding on every side for all three
            // platforms, so the padding does not vary by device. End on both axes places the
            // container at the bottom, end-side corner of the space its parent gives it.
            FloatBottomButtonContainerStyle = CreateStyle<ContentView>(new Dictionary<BindableProperty, object>() {
                { ContentView.VerticalOptionsProperty, LayoutOptions.End },
                { ContentView.HorizontalOptionsProperty, LayoutOptions.End },
                { ContentView.PaddingProperty, Device.OnPlatform(new Thickness(10, 10, 10, 10), new Thickness(10, 10, 10, 10), new Thickness(10, 10, 10, 10)) },
            });

            // The dictionary is empty, so this separate Style object takes all of its values from
            // FloatBottomButtonContainerStyle. That base must already be assigned when this line
            // runs.
            NewFlagButtonContainerStyle = CreateStyle<ContentView>(new Dictionary<BindableProperty, object>(), FloatBottomButtonContainerStyle);

            // FrameGroupPageStyle sets only a white background on ExtendedFrame.
            FrameGroupPageStyle = CreateStyle<ExtendedFrame>(new Dictionary<BindableProperty, object>() {
                { ExtendedFrame.BackgroundColorProperty, Color.White }
            });

            FramePickerContainerStyle = CreateStyle<Frame>(new Dictionary<BindableProperty, object>() {
                { Frame.CornerRadiusProperty, "3" },
                { Frame.BackgroundColorProperty, Color.Transparent },
                { Frame.BorderColorProperty, Color.White }
            });

            // The Thickness arguments are left, top, right, bottom. This header has 10 units on
            // each side, 15 on top and 25 underneath, with 15 units of spacing between children.
            AllGroupsListHeaderStyle = CreateStyle<StackLayout>(new Dictionary<BindableProperty, object>()
            {
                { StackLayout.PaddingProperty, new Thickness(10, 15, 10, 25) },
                { StackLayout.SpacingProperty, 15 },
                { StackLayout.BackgroundColorProperty, Colors.BGColor }
            });

            // The margin leaves 10 units left, right and below, and none on top. Children are
            // spaced 2 apart.
            StackLayoutGroupPageStyle = CreateStyle<StackLayout>(new Dictionary<BindableProperty, object>()
            {
                { StackLayout.SpacingProperty, 2 },
                { StackLayout.MarginProperty, new Thickness(10,0,10,10) }
            });

            // The row is horizontal and pushed to the end of its parent, with a requested height
            // of 40. Thickness(17.0, 7.0) means 17 units on the left and right and 7 on the top
            // and bottom.
            SimpleFlagsButtonsContainerStyle = CreateStyle<StackLayout>(new Dictionary<BindableProperty, object>() {
                { StackLayout.HorizontalOptionsProperty, LayoutOptions.End },

                { StackLayout.OrientationProperty, StackOrientation.Horizontal },
                { StackLayout.SpacingProperty, new Thickness(7.0) },
                { StackLayout.HeightRequestProperty, 40 },
                { StackLayout.PaddingProperty, new Thickness(17.0, 7.0) }
            });
        }


        /// <summary>
        /// IsIOS and IsAndroid are set only in CreateStyles. Both read false before that call.
        /// </summary>
        public static bool IsIOS;
        public static bool IsAndroid;
        public static Style LoginEntryStyle;
        public static Style RegularEntryStyle;
        public static Style TimePickerStyle;
        public static Style DatePickerStyle;
        public static Style InputStyle;
        public static Style GroupNameInputStyle;
        public static Style GroupConfiramtionInputStyle;
        public static Style ChatStyle;
        public static Style MapSearchBarStyle;
        public static Style InvitationSearchBarStyle;
        public static Style FlagGroupsSearchBarStyle;
        public static Style LoyalitiesSearchBarStyle;
        public static Style BulletinBoardSearchBarStyle;
        public static Style SearchBarStyle;
        public static Style EditorInputStyle;
        public static Style GroupDescriptionEditorStyle;
        public static Style GroupSearchBarStyle;
        public static Style SearchMemberBarStyle;
        public static Style FlagsSearchBarStyle;
        /// <summary>
        /// MediumFont and BoldFont use one name string on every platform. SemiBoldFont and
        /// RegularFont choose their string by Device.RuntimePlatform: an exact match with "iOS"
        /// takes the first string, and any other platform takes the second. These initializers run
        /// before any method of the class, so the Init methods always see the chosen names.
        /// </summary>
        public static string MediumFont = "Exo2.0-Medium";
        public static string BoldFont = "Exo2.0-Bold";
        public static string SemiBoldFont = Device.RuntimePlatform == "iOS" ? "Exo 2.0 Semi Bold" : "Exo2.0-Semibold";
        public static string RegularFont = Device.RuntimePlatform == "iOS" ? "Exo 2.0" : "Exo2.0-Regular";
        public static Style RedeemCodeEntryStyle;
        public static Style ExtendedEntryStyle;
        public static Style PhoneEntryStyle;


        /// <summary>
        /// The entry chain runs defaultExtendedEntryStyle, then BaseInputStyle, then
        /// RegularEntryStyle and PhoneEntryStyle. ExtendedEntryStyle branches directly off the
        /// default layer. The date, time and login styles stand alone, and the search bar styles
        /// each take a base passed in from a field.
        /// </summary>
        private static void InitEntries()
        {

            // A date picker gets a requested size of 130 by 40, bold text at size 16, the tile
            // text colour and centred text.
            DatePickerStyle = CreateStyle<ExtendedDatePicker>(new Dictionary<BindableProperty, object> {
                { ExtendedDatePicker.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedDatePicker.FontSizeProperty, 16 },
                { ExtendedDatePicker.HeightRequestProperty,  40 },
                { ExtendedDatePicker.WidthRequestProperty,  130 },
                { ExtendedDatePicker.FontFamilyProperty , BoldFont },
                { ExtendedDatePicker.XAlignProperty , TextAlignment.Center }
            });
            // TimePickerStyle sets only font size 17, the bold font and the tile text colour. It
            // requests no size.
            TimePickerStyle = CreateStyle<ExtendedTimePicker>(new Dictionary<BindableProperty, object> {
                { Entry.FontSizeProperty, 17 },
                { Picker.FontFamilyProperty , BoldFont },
                { Entry.TextColorProperty, Colors.TileLabelTextColor }
            });

            // defaultExtendedEntryStyle is a local variable that sets the size-16 bold font, a
            // height of 42 and a 2-wide border, but no border colour. That colour is added only in
            // BaseInputStyle, so ExtendedEntryStyle, which skips that layer, gets its border
            // colour from somewhere other than these styles.
            var defaultExtendedEntryStyle = CreateStyle<ExtendedEntry>(new Dictionary<BindableProperty, object>() {

                { Entry.FontSizeProperty, 16 },
                { ExtendedEntry.FontFamilyProperty, BoldFont },
                { ExtendedEntry.HeightRequestProperty, 42 },
                { ExtendedEntry.HasBorderProperty, true },
                { ExtendedEntry.BorderWidthProperty, 2 },
                
            });

            // BaseInputStyle is a local variable that adds start-aligned text, a transparent
            // background, and the tile text colour for both border and text.
            var BaseInputStyle = CreateStyle<ExtendedEntry>(new Dictionary<BindableProperty, object>() {
                { Entry.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Entry.BackgroundColorProperty, Color.Transparent },
                { ExtendedEntry.BorderColorProperty, Colors.TileLabelTextColor },
                { Entry.TextColorProperty, Colors.TileLabelTextColor }


            },defaultExtendedEntryStyle);

     

            // RegularEntryStyle and PhoneEntryStyle differ only in font family, MediumFont versus
            // RegularFont. Each one overrides the BoldFont set in the default layer.
            RegularEntryStyle = CreateStyle<ExtendedEntry>(new Dictionary<BindableProperty, object>() {

                { ExtendedEntry.FontFamilyProperty, MediumFont },
            }, BaseInputStyle);

            PhoneEntryStyle = CreateStyle<ExtendedEntry>(new Dictionary<BindableProperty, object>() {

                { ExtendedEntry.FontFamilyProperty, RegularFont },
            }, BaseInputStyle);

            // ExtendedEntryStyle adds a corner radius of 12 and the regular font. From the default
            // layer it inherits size 16, height 42 and the 2-wide border, but not the transparent
            // background, alignment or colours of BaseInputStyle.
            ExtendedEntryStyle = CreateStyle<ExtendedEntry>(new Dictionary<BindableProperty, object>() {
                { ExtendedEntry.EntryCornerRadiusProperty, 12 },
                { ExtendedEntry.FontFamilyProperty, RegularFont },
            }, defaultExtendedEntryStyle);

            // The login entry stands alone. It has size-50 bold centred text in an 80-high box,
            // and its text and placeholder share the tile text colour.
            LoginEntryStyle = CreateStyle<Entry>(new Dictionary<BindableProperty, object> {

                { Entry.FontSizeProperty, 50 },
                { Entry.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Entry.HeightRequestProperty,  80 },
                { Entry.TextColorProperty,  Colors.TileLabelTextColor },
                { Entry.PlaceholderColorProperty,  Colors.TileLabelTextColor },
                { ExtendedEntry.FontFamilyProperty, BoldFont },
            });

            // Each search bar style here adds only its placeholder text, plus a background in
            // GroupSearchBarStyle. Every other value comes from the base passed in on that line.
            MapSearchBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.PlaceholderProperty, "Search Location" }
            }, SearchBarStyle);

            // FlagsSearchBarStyle is based on MapSearchBarStyle but replaces its only setter, the
            // placeholder. The only thing it gains from that base is what MapSearchBarStyle itself
            // inherits. It must stay after MapSearchBarStyle's assignment.
            FlagsSearchBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.PlaceholderProperty, "Search Flags" }
            }, MapSearchBarStyle);

            SearchMemberBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.PlaceholderProperty, "Search for a member" }
            }, SearchBarStyle);

            // GroupSearchBarStyle is the only search bar style that also sets a background,
            // Colors.LightBgColor.
            GroupSearchBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.BackgroundColorProperty, Colors.LightBgColor },
                { SearchBar.PlaceholderProperty, "Search for a group..." }
            }, SearchBarStyle);

            BulletinBoardSearchBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.PlaceholderProperty, "Search post" }
            }, SearchBarStyle);

            InvitationSearchBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.PlaceholderProperty, "Search invitation" }
            }, SearchBarStyle);

            FlagGroupsSearchBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.PlaceholderProperty, "Search Groups" }
            }, SearchBarStyle);

            LoyalitiesSearchBarStyle = CreateStyle<SearchBar>(new Dictionary<BindableProperty, object> {
                { SearchBar.PlaceholderProperty, "Search Offers" }
            }, SearchBarStyle);
        }


        public static Style LoginMainImage;
        public static Style CategoryBottomImageStyle;
        public static Style DisclosureImageStyle;
        public static Style AvatarImageStyle;
        public static Style FlagsGroupAvatarImageStyle;
        public static Style LargeAvatarImageStyle;
        public static Style SmallAvatarImageStyle;
        public static Style MediumAvatarImageWithoutBorderStyle;
        public static Style MenuAvatarImageStyle;
        public static Style PencilImageStyle;
        public static Style GroupAvatarImageStyle;
        public static Style AddGroupAvatarImageStyle;
        public static Style CheckMarkImageStyle;
        public static Style AddImageStyle;
        public static Style DownArrowImageStyle;
        public static Style SmallIconStyle;
        public static Style AroundTownAvatarImageStyle;
        public static Style BaseImageStyle;
        public static Style MicImageStyle;
        public static Style JoinToGroupImageStyle;
        public static Style GroupAvatarDetailPageStyle;
        public static Style ExpandIconStyle;
        public static Style UploadImageIconStyle;
        public static Style SMLBigPresentStyle;
        public static Style SocialWebIconStyle;
        /// <summary>
        /// The image styles mostly stand alone, each with fixed requests and a source from Images.
        /// JoinToGroupImageStyle is derived from PencilImageStyle, so it has to stay below it.
        /// </summary>
        private static void InitImages()
        {
            // The login logo requests a width of 300 and sets no height.
            LoginMainImage = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.SourceProperty, Images.start_logo },
                { Image.WidthRequestProperty,  300}
            });

            // AspectFit with horizontal Fill and vertical End makes the splash image span the
            // available width and sit at the bottom of its slot, without being cropped.
            CategoryBottomImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.SourceProperty, Images.categoriesSplash },
                { Image.AspectProperty, Aspect.AspectFit },
                { Image.VerticalOptionsProperty, LayoutOptions.End },
                { Image.HorizontalOptionsProperty, LayoutOptions.Fill }
            });



            // The disclosure image is a centred 12 by 12 icon, scaled with AspectFit.
            DisclosureImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.SourceProperty, Images.disclosure},
                { Image.AspectProperty, Aspect.AspectFit },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center},
                { Image.HeightRequestProperty, 12 },
                { Image.WidthRequestProperty, 12 },
            });

            // Height and width use the same OnPlatform values, so the image is always square: 50
            // on iOS, 60 on Android and 50 on Windows Phone.
            AroundTownAvatarImageStyle = CreateStyle<CircleImage>(new Dictionary<BindableProperty, object> {
                { CircleImage.HeightRequestProperty, Device.OnPlatform<int>(50, 60, 50) },
                { CircleImage.WidthRequestProperty,  Device.OnPlatform<int>(50, 60, 50) }
            }, SmallAvatarImageStyle);

     

            // The menu avatar is a 60 by 60 CircleImage, centred on both axes. AspectFill makes
            // the picture cover the whole square, cropping it if needed.
            MenuAvatarImageStyle = CreateStyle<CircleImage>(new Dictionary<BindableProperty, object> {
                { CircleImage.HeightRequestProperty, 60 },
                { CircleImage.WidthRequestProperty, 60 },
                { CircleImage.AspectProperty, Aspect.AspectFill },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center }
            });


            // The pencil icon is a transparent, centred 30 by 30 image scaled with AspectFill.
            PencilImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.AspectProperty, Aspect.AspectFill },
                { Image.SourceProperty,  Images.pencil_button },
                { Image.BackgroundColorProperty, Color.Transparent },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center },
                { Image.HeightRequestProperty,  30},
                { Image.WidthRequestProperty,  30}
            });

            // JoinToGroupImageStyle replaces the source with Images.add2 and shrinks the request
            // to 25 by 25. It keeps AspectFill, the transparent background and the centring from
            // PencilImageStyle.
            JoinToGroupImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.SourceProperty, Images.add2 },
                { Image.HeightRequestProperty,  25 },
                { Image.WidthRequestProperty,  25 },
            }, PencilImageStyle);

            // The check mark is a centred 15 by 15 icon scaled with AspectFit, so it is not
            // cropped.
            CheckMarkImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.AspectProperty, Aspect.AspectFit },
                { Image.SourceProperty,  Images.checkmark },
                { Image.BackgroundColorProperty, Color.Transparent },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center },
                { Image.HeightRequestProperty,  15 },
                { Image.WidthRequestProperty,  15 }
            });

            // AddImageStyle mixes Image keys with TintedImage.TintColorProperty, tinting the 25 by
            // 25 add icon with Colors.PrimaryColor.
            AddImageStyle = CreateStyle<TintedImage>(new Dictionary<BindableProperty, object> {
                { Image.SourceProperty,  Images.add },
                { Image.BackgroundColorProperty, Color.Transparent },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center },
                { Image.HeightRequestProperty,  25 },
                { Image.WidthRequestProperty,  25 },
                { TintedImage.TintColorProperty, Colors.PrimaryColor}
            });

            // BaseImageStyle sets no source, so a view using it must supply one. It gives only a
            // transparent, centred 20 by 20 box.
            BaseImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.BackgroundColorProperty, Color.Transparent },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center },
                { Image.HeightRequestProperty,  20 },
                { Image.WidthRequestProperty,  20 }
            });

            // The down arrow is requested 10 wide and 7 high, centred and scaled with AspectFit.
            DownArrowImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.SourceProperty,  Images.filter_down_arrow },
                { Image.AspectProperty, Aspect.AspectFit },
                { Image.BackgroundColorProperty, Color.Transparent },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center },
                { Image.HeightRequestProperty,  7 },
                { Image.WidthRequestProperty,  10 },
            });

            // SmallIconStyle has no source. It aligns a 30 by 30 box to the end horizontally and
            // centres it vertically.
            SmallIconStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.BackgroundColorProperty, Color.Transparent },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.End },
                { Image.HeightRequestProperty,  30 },
                { Image.WidthRequestProperty,  30 },
            });

     

            // The microphone image requests 145.5 wide by 210 high and is centred on both axes.
            MicImageStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.BackgroundColorProperty, Color.Transparent },
                { Image.VerticalOptionsProperty, LayoutOptions.Center },
                { Image.HorizontalOptionsProperty, LayoutOptions.Center },
                { Image.HeightRequestProperty,  210d },
                { Image.WidthRequestProperty,  145.5 },
                { Image.SourceProperty,  Images.mic }
            });

            // SMLBigPresentStyle sets the source and a width of 108, with no height.
            SMLBigPresentStyle = CreateStyle<Image>(new Dictionary<BindableProperty, object> {
                { Image.SourceProperty, Images.smlBigPresent },
                { Image.WidthRequestProperty,  108 }
            });
        }

        public static Style TileLabelStyle;
        public static Style NameTileLabelStyle;
        public static Style TileImageLabelStyle;
        public static Style RegularLabelStyle;
        public static Style RegularImageLabelStyle;
        public static Style MenuLabelStyle;
        public static Style ListCellNameLabelStyle;
        public static Style DeviceCellNameLabelStyle;
        public static Style ListCellTypeLabelStyle;
        public static Style LargeLabelStyle;
        public static Style StatusLabelStyle;
        public static Style BoldLabelStyle;
        public static Style LargeRegularLabelStyle;
        public static Style RegularNameLabelStyle;
        public static Style RegularGreyLabelStyle;
        public static Style RegularEventLabelStyle;
        public static Style DeviceCellNumberLabelStyle;
        public static Style StatusImageLabelStyle;
        public static Style StatusCellNameLabelStyle;
        public static Style LargeGreyLabelStyle;
        public static Style ListHeaderBlueStyle;
        public static Style SmallCenterTextBlockStyle;
        public static Style BasicLightLabelStyle;
        public static Style UserTitleStyle;
        public static Style GroupMemberCommandStyle;
        public static Style GroupInviteCommandStyle;
        public static Style GroupInviteDeclineCommandStyle;
        public static Style ReviewDateStyle;
        public static Style FlagTitleStyle;
        public static Style FlagSubTitleStyle;
        public static Style FlagBusinessNameStyle;
        /// <summary>
        /// Each size passes iOS, Android and Windows Phone values in that order. For example,
        /// FontHugeSize is 20, 24 or 14. These values are chosen once, when the class is first
        /// used, and do not change afterwards.
        /// </summary>
        public static double FontHugeSize = Device.OnPlatform(20d, 24d, 14d);
        public static double FontLargeSize = Device.OnPlatform(16d, 16d, 14d);
        public static double FontNormalSize = Device.OnPlatform(14d, 16d, 14d);
        public static double FontSmallSize = Device.OnPlatform(13d, 14d, 12d);
        public static double FontExtraSmallSize = Device.OnPlatform(11d, 12d, 11d);
        public static double ReviewDateFontSize = Device.OnPlatform(12d, 14d, 14d);
        public static double DealTitleSize = Device.OnPlatform(18d, 20d, 14d);
        public static double DealSubTitleSize = Device.OnPlatform(16d, 18d, 14d);
        public static double DealDescriptionSize = Device.OnPlatform(14d, 16d, 14d);
        public static double DealFinePrintSize = Device.OnPlatform(12d, 14d, 12d);
        /// <summary>
        /// The toolbar row is an absolute 40 on iOS and Android and 30 on Windows Phone.
        /// </summary>
        public static GridLength ToolBarHeight = Device.OnPlatform(new GridLength(40d), new GridLength(40d), new GridLength(30d));
        /// <summary>
        /// GridFlagInfoHeight below is built from this value (62, 76 or 80). Static initializers
        /// run in textual order, so FlagInfoHeight must stay declared above it. If it were declared
        /// below, GridFlagInfoHeight would be built from 0.
        /// </summary>
        public static double FlagInfoHeight = Device.OnPlatform(62d, 76d, 80d);
        public static GridLength GridFlagInfoHeight = new GridLength(FlagInfoHeight);
        /// <summary>
        /// The same order rule applies to these pairs. Grid40 is 40, 50 or 40, and Grid50 is 50, 50
        /// or 80; each is wrapped as an absolute GridLength directly after it. Grid75 and Grid65
        /// have the same value on every platform.
        /// </summary>
        public static double Grid40 = Device.OnPlatform(40d, 50d, 40d);
        public static GridLength Grid40Height = new GridLength(Grid40);
        public static double Grid50 = Device.OnPlatform(50d, 50d, 80d);
        public static GridLength Grid50Height = new GridLength(Grid50);
        public static double Grid75 = Device.OnPlatform(75d, 75d, 75d);
        public static double Grid65 = Device.OnPlatform(65d, 65d, 65d);
        public static Style BasicLabelStyle;
        public static Style BasicLabelTruncatedStyle;
        public static Style BasicSmallLabelStyle;
        public static Style SmallGrayLabelStyle;
        public static Style SelectionStyle;
        public static Style StartSelectionStyle;
        public static Style StartSelectionLargeStyle;
        public static Style UserNameLabelStyle;
        public static Style AdminIndicatorLabel;
        public static Style TitleBarLabel;
        public static Style TextBlockStyle;
        public static Style CenterTextBlockStyle;
        public static Style InputPromptStyle;
        public static Style HeaderStyle;
        public static Style IndicatorLabelStyle;
        public static Style PlainIndicatorLabelStyle;
        public static Style PromptStyle;
        public static Style LargePromptStyle;
        public static Style LargePromptStyleWithoutTrunc;
        public static Style SubPromptStyle;
        public static Style ContactListViewName;
        public static Style ContactListViewDescription;
        public static Style LinkLabelStyle;
        public static Style CenterLinkLabelStyle;
        public static Style FilterTextStyle;
        public static Style FontAwesomeStyle;
        public static Style LargeCenterTextBlockStyle;
        public static Style WaitingIndicatorTextStyle;
        public static string EmailFeedback = "feedback@app.example";
        public static Style PromptBoldStyle;
        public static Style ListTitleLabelStyle;
        public static Style ListSubtitleLabelStyle;
        public static Style GroupNameLabelStyle;
        public static Style AllGroupsHeaderLabelStyle;
        public static Style GroupTitleStyle;
        public static Style GroupSubTitleStyle;
        public static Style GroupDescriptionLabelStyle;
        public static Style GroupStatsLabelStyle;
        public static Style GroupDetailInfoLabelStyle;
        public static Style BasicCenterPrimary;
        public static Style BasicPrimary;
        public static Style RedeemCodeDescriptionStyle;
        public static Style RedeemCodeLabelStyle;
        public static Style UserNameTrippedLoyaltyStyle;
        public static Style AcquiredPointsLabelStyle;
        /// <summary>
        /// The first block creates standalone ExtendedLabel and ExtendedImageLabel styles, each
        /// repeating its own colour and BoldFont. The later Label styles chain on BasicLabelStyle
        /// or on an earlier style in this method, such as PromptStyle, TextBlockStyle,
        /// SelectionStyle, LinkLabelStyle, FlagTitleStyle, FlagSubTitleStyle or the group command
        /// styles. Each of these bases is assigned above its first use.
        /// </summary>
        static void InitLabels()
        {
            // Tile labels use size-15 bold text that wraps at word boundaries and is capped at 2
            // lines.
            TileLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {

                { ExtendedLabel.FontSizeProperty, 15 },
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap},
                { ExtendedLabel.MaxLinesProperty, 2 },
            });

            // NameTileLabelStyle is like TileLabelStyle at size 17, with the text centred
            // horizontally through XAlign.
            NameTileLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, 17 },
                { Label.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.MaxLinesProperty, 2 },
                { Label.FontFamilyProperty, BoldFont },
                { Label.LineBreakModeProperty, LineBreakMode.WordWrap},
                { Label.XAlignProperty, TextAlignment.Center }
            });

            // The three image-label styles differ only in text size and image box. Tile uses
            // 13-point text with a 14 by 14 image, Regular uses 14 with 20 by 20, and Status uses
            // 14 with 15 by 15.
            TileImageLabelStyle = CreateStyle<ExtendedImageLabel>(new Dictionary<BindableProperty, object>() {

                { ExtendedImageLabel.ImageLabelTextSizeProperty, 13 },
                { ExtendedImageLabel.ImageLabelTextColorProperty, Colors.TileLabelTextColor },
                { ExtendedImageLabel.FontFamilyProperty, BoldFont },
                { ExtendedImageLabel.ImageLabelImageWidthProperty, 14 },
                { ExtendedImageLabel.ImageLabelImageHeightProperty, 14 },
            });

            RegularImageLabelStyle = CreateStyle<ExtendedImageLabel>(new Dictionary<BindableProperty, object>() {

                { ExtendedImageLabel.ImageLabelTextSizeProperty, 14 },
                { ExtendedImageLabel.ImageLabelTextColorProperty, Colors.TileLabelTextColor },
                { ExtendedImageLabel.FontFamilyProperty, BoldFont },
                { ExtendedImageLabel.ImageLabelImageWidthProperty, 20 },
                { ExtendedImageLabel.ImageLabelImageHeightProperty, 20 },
            });

            StatusImageLabelStyle = CreateStyle<ExtendedImageLabel>(new Dictionary<BindableProperty, object>() {

                { ExtendedImageLabel.ImageLabelTextSizeProperty, 14 },
                { ExtendedImageLabel.ImageLabelTextColorProperty, Colors.TileLabelTextColor },
                { ExtendedImageLabel.FontFamilyProperty, BoldFont },
                { ExtendedImageLabel.ImageLabelImageWidthProperty, 15 },
                { ExtendedImageLabel.ImageLabelImageHeightProperty, 15 },
            });

            // RegularLabelStyle is size-16 bold in the tile text colour. It sets no wrap mode or
            // line limit.
            RegularLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 16 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
            });

            // LargeGreyLabelStyle below lists the same five setters: grey, size 16, bold, word
            // wrap and 2 lines. The two render alike, but they are separate objects, so editing
            // one does not affect the other.
            RegularGreyLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.LabelGreyTextColor },
                { ExtendedLabel.FontSizeProperty, 16 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap},
                { ExtendedLabel.MaxLinesProperty, 2 },
            });

            LargeGreyLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.LabelGreyTextColor },
                { ExtendedLabel.FontSizeProperty, 16 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap},
                { ExtendedLabel.MaxLinesProperty, 2 },
            });

            // RegularEventLabelStyle matches RegularLabelStyle but adds word wrapping with up to 3
            // lines.
            RegularEventLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 16 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap},
                { ExtendedLabel.MaxLinesProperty, 3 },
            });

            // Menu labels use white size-20 bold text. CenterAndExpand with centred vertical text
            // keeps the text in the middle of whatever height the label receives.
            MenuLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Color.White },
                { ExtendedLabel.FontSizeProperty, 20 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.VerticalOptionsProperty,LayoutOptions.CenterAndExpand },
                { ExtendedLabel.VerticalTextAlignmentProperty,TextAlignment.Center }
            });

            // ListCellNameLabelStyle uses size 18. DeviceCellNameLabelStyle and
            // RegularNameLabelStyle below use the same settings at size 16.
            ListCellNameLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 18 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 2 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap}
            });

            DeviceCellNameLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 16 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 2 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap}
            });

            RegularNameLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 16 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 2 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap}
            });

            // These cell label styles centre their text on both axes and allow 3 lines.
            // ListCellTypeLabelStyle and DeviceCellNumberLabelStyle use size 12, and
            // StatusCellNameLabelStyle uses 16.
            ListCellTypeLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 12 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 3 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap},
                { ExtendedLabel.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { ExtendedLabel.VerticalTextAlignmentProperty, TextAlignment.Center }
            });

            StatusCellNameLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 16 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 3 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap},
                { ExtendedLabel.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { ExtendedLabel.VerticalTextAlignmentProperty, TextAlignment.Center }
            });

            DeviceCellNumberLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 12 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 3 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap},
                { ExtendedLabel.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { ExtendedLabel.VerticalTextAlignmentProperty, TextAlignment.Center }
            });

            // LargeLabelStyle uses size 24 and LargeRegularLabelStyle uses 30. Both are bold,
            // word-wrapped and capped at 3 lines.
            LargeLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 24 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 3 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap}
            });

            LargeRegularLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {
                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 30 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
                { ExtendedLabel.MaxLinesProperty, 3 },
                { ExtendedLabel.LineBreakModeProperty, LineBreakMode.WordWrap}
            });

            // StatusLabelStyle is size-20 bold with no wrap or line settings.
            StatusLabelStyle = CreateStyle<ExtendedLabel>(new Dictionary<BindableProperty, object>() {

                { ExtendedLabel.TextColorProperty, Colors.TileLabelTextColor },
                { ExtendedLabel.FontSizeProperty, 20 },
                { ExtendedLabel.FontFamilyProperty, BoldFont },
            });

            // This targets Label, where its keys are declared.
            BoldLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.TextColorProperty, Colors.TileLabelTextColor },
                { Label.FontSizeProperty, 18 },
                { Label.FontFamilyProperty, BoldFont },
            });

            // BasicLabelTruncatedStyle sets only tail truncation. Every other value comes from the
            // style passed as its base.
            BasicLabelTruncatedStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },

            }, BasicLabelStyle);

            // BasicCenterPrimary and BasicPrimary both switch the text to Colors.PrimaryColor.
            // Only the first also centres the label horizontally.
            BasicCenterPrimary = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.HorizontalOptionsProperty, LayoutOptions.Center },
                { Label.TextColorProperty, Colors.PrimaryColor },

            }, BasicLabelStyle);


            BasicPrimary = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.TextColorProperty, Colors.PrimaryColor },

            }, BasicLabelStyle);

            // GroupDescriptionLabelStyle changes only the size, to FontNormalSize (14, 16 or 14).
            GroupDescriptionLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, FontNormalSize },
            }, BasicLabelStyle);

            // RedeemCodeDescriptionStyle uses FontLargeSize (16, 16 or 14) with centred text.
            RedeemCodeDescriptionStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, FontLargeSize },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
            }, BasicLabelStyle);

            // The redeem code is shown at 60 on iOS, 80 on Android and 60 on Windows Phone, with
            // centred text.
            RedeemCodeLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, Device.OnPlatform(60,80,60) },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
            }, BasicLabelStyle);

            // GroupNameLabelStyle and AllGroupsHeaderLabelStyle share the extra-small size (11, 12
            // or 11) and differ only in colour: LightTextColor versus TextColor.
            GroupNameLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, FontExtraSmallSize },
                { Label.TextColorProperty, Colors.LightTextColor },
            }, BasicLabelStyle);

            AllGroupsHeaderLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, FontExtraSmallSize },
                { Label.TextColorProperty, Colors.TextColor },
            }, BasicLabelStyle);

            // The waiting text stands alone. It is white and centred both as a view and as text,
            // at FontHugeSize (20, 24 or 14).
            WaitingIndicatorTextStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, FontHugeSize },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.HorizontalOptionsProperty, LayoutOptions.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.TextColorProperty, Color.White },
            });


            // The font family is read from FontAwesome.FontName. The glyph is centred on both axes
            // in LinkBlue at FontNormalSize.
            FontAwesomeStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontFamilyProperty, FontAwesome.FontName },
                { Label.FontSizeProperty, FontNormalSize },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalOptionsProperty, LayoutOptions.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Label.TextColorProperty, Colors.LinkBlue},
            });

            // BasicSmallLabelStyle sets only FontSmallSize (13, 14 or 12) on top of its base.
            BasicSmallLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, FontSmallSize },
            }, BasicLightLabelStyle);



            // SmallGrayLabelStyle overrides the inherited FontSmallSize with its own 13, 14 or 14.
            // The sizes match on iOS and Android and differ only on Windows Phone, where it is 14
            // instead of 12.
            SmallGrayLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.TextColorProperty, Colors.MediumLightColor},
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalOptionsProperty,  LayoutOptions.Center},
                { Label.FontSizeProperty, Device.OnPlatform(13d, 14d, 14d)},
            }, BasicSmallLabelStyle);


            // SelectionStyle centres text vertically, aligns it to the start, and requests a
            // height of 40. StartSelectionStyle raises the height to 50, and
            // StartSelectionLargeStyle also adds FontLargeSize. Both derived styles must stay
            // below this line.
            SelectionStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object> {
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HeightRequestProperty, 40 },
            }, BasicLabelStyle);


            StartSelectionStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object> {
                { Label.HeightRequestProperty, 50 },
            }, SelectionStyle);


            StartSelectionLargeStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object> {
                { Label.HeightRequestProperty, 50 },
                { Label.FontSizeProperty, FontLargeSize }
            }, SelectionStyle);


            UserNameTrippedLoyaltyStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object> {
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
            }, UserNameLabelStyle);


            // InputPromptStyle uses the same alignment as SelectionStyle with a height of 50. It
            // derives from BasicLabelStyle, so changes to SelectionStyle do not reach it.
            InputPromptStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object> {
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HeightRequestProperty, 50 },
            }, BasicLabelStyle);

            // PromptStyle is the base for the two large prompts below. Both add FontLargeSize.
            // LargePromptStyle also truncates at the tail, while the other variant leaves line
            // breaking to its base.
            PromptStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object> {
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
            }, BasicLabelStyle);

            LargePromptStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>
            {
                { Label.FontSizeProperty, FontLargeSize },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation }
            }, PromptStyle);


            // A HeightRequest of -1 is the framework's default, meaning no explicit height is
            // requested.
            LargePromptStyleWithoutTrunc = CreateStyle<Label>(new Dictionary<BindableProperty, object>
            {
                { Label.FontSizeProperty, FontLargeSize },
                { Label.HeightRequestProperty, -1f }
            }, PromptStyle);

            // Sub-prompts use FontSmallSize in LightTextColor and never wrap, so long text is cut
            // at the edge rather than flowing to a second line.
            SubPromptStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.FontSizeProperty, FontSmallSize },
                { Label.LineBreakModeProperty, LineBreakMode.NoWrap },
                { Label.TextColorProperty, Colors.LightTextColor }
            }, BasicLabelStyle);


            // Title bar text is white, centred on both axes, 30 high, and truncated at the tail.
            TitleBarLabel = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Label.TextColorProperty, Color.White },
                { Label.HeightRequestProperty, 30 },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
            }, BasicLabelStyle);


            // ListTitleLabelStyle aligns its text to the bottom of a 28-high box.
            // ListSubtitleLabelStyle aligns its smaller, lighter text to the top of a 27-high box.
            // Both truncate at the tail.
            ListTitleLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.VerticalTextAlignmentProperty, TextAlignment.End },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HeightRequestProperty, 28 },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
            }, BasicLabelStyle);


            ListSubtitleLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.VerticalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HeightRequestProperty, 27 },
                { Label.FontSizeProperty, FontSmallSize },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.TextColorProperty, Colors.LightTextColor }
            }, BasicLabelStyle);


            // HeaderStyle puts its text at the bottom-start of a transparent label.
            HeaderStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.End },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start }
            }, BasicLabelStyle);


            // TextBlockStyle is the base for the centred text blocks that follow. It wraps at word
            // boundaries and aligns text to the top-start.
            TextBlockStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.LineBreakModeProperty, LineBreakMode.WordWrap }
            }, BasicLabelStyle);


            // CenterTextBlockStyle overrides TextBlockStyle's top-start alignment with centring,
            // both for the text and for the view itself. The Small and Large variants below change
            // only the font size.
            CenterTextBlockStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Label.LineBreakModeProperty, LineBreakMode.WordWrap },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.HorizontalOptionsProperty, LayoutOptions.Center },
            }, TextBlockStyle);

            SmallCenterTextBlockStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.FontSizeProperty, FontSmallSize }
            }, CenterTextBlockStyle);

            LargeCenterTextBlockStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.FontSizeProperty, FontLargeSize }
            }, CenterTextBlockStyle);


            // Indicator labels use white, bold, small, centred text that never wraps.
            // PlainIndicatorLabelStyle below sets no colour and aligns text and view to the end,
            // truncating at the tail.
            IndicatorLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Label.LineBreakModeProperty, LineBreakMode.NoWrap },
                { Label.TextColorProperty, Color.White },
                { Label.FontSizeProperty, FontSmallSize },
                { Label.FontFamilyProperty, BoldFont }
            }, BasicLabelStyle);


            PlainIndicatorLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.End },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.HorizontalOptionsProperty, LayoutOptions.End },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.FontSizeProperty, FontSmallSize }
            }, BasicLabelStyle);


            // GroupStatsLabelStyle keeps its text on one line at FontNormalSize and centres it
            // vertically.
            GroupStatsLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.LineBreakModeProperty, LineBreakMode.NoWrap },
                { Label.FontSizeProperty, FontNormalSize },
                { Label.TextColorProperty, "#999999" }
            }, BasicLabelStyle);


            // ContactListViewName pins its text to the top-start of its slot, and
            // ContactListViewDescription below pins its text to the bottom-start. Both truncate at
            // the tail.
            ContactListViewName = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.VerticalOptionsProperty, LayoutOptions.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
            }, BasicLabelStyle);



            ContactListViewDescription = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.End },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.VerticalOptionsProperty, LayoutOptions.End },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
            }, BasicLabelStyle);


            // Link labels are LinkBlue, vertically centred, start-aligned and unwrapped.
            // CenterLinkLabelStyle below changes only the horizontal alignment, to centre.
            LinkLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.LineBreakModeProperty, LineBreakMode.NoWrap },
                { Label.TextColorProperty, Colors.LinkBlue},
            }, BasicLabelStyle);


            CenterLinkLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalOptionsProperty, LayoutOptions.Center },
            }, LinkLabelStyle);


            // FilterTextStyle repeats LinkLabelStyle's layout but uses LightTextColor instead of
            // LinkBlue.
            FilterTextStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.BackgroundColorProperty, Color.Transparent },
                { Label.VerticalTextAlignmentProperty, TextAlignment.Center },
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.LineBreakModeProperty, LineBreakMode.NoWrap },
                { Label.TextColorProperty, Colors.LightTextColor },
            }, BasicLabelStyle);


            // FlagTitleStyle is the base for FlagBusinessNameStyle, which adds bold, and for
            // GroupTitleStyle, which changes the size from FontLargeSize to FontNormalSize. On iOS
            // that is 16 versus 14.
            FlagTitleStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.FontSizeProperty, FontLargeSize },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
            }, BasicLabelStyle);


            // ReviewDateStyle later replaces this style's FontSmallSize with ReviewDateFontSize.
            // The review date is 12 instead of 13 on iOS, 14 as before on Android, and 14 instead
            // of 12 on Windows Phone.
            FlagSubTitleStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.TextColorProperty, Colors.LightTextColor },
                { Label.FontSizeProperty, FontSmallSize },
            }, BasicLabelStyle);


            FlagBusinessNameStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.FontAttributesProperty, FontAttributes.Bold }
            }, FlagTitleStyle);


            // GroupMemberCommandStyle uses EndAndExpand to push the command to the end of a
            // horizontal layout, with a 10-unit right margin. AcquiredPointsLabelStyle below
            // removes that margin and switches to FontLargeSize.
            GroupMemberCommandStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.EndAndExpand },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.TextColorProperty, Colors.LinkBlue },
                { Label.FontSizeProperty, FontNormalSize },
                { Label.MarginProperty, new Thickness(0, 0, 10, 0) }
            }, BasicLabelStyle);

            AcquiredPointsLabelStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>() {
                { Label.FontSizeProperty, FontLargeSize },
                { Label.MarginProperty, new Thickness(0, 0, 0, 0) }
            }, GroupMemberCommandStyle);

        

            // GroupInviteCommandStyle matches GroupMemberCommandStyle except that its text aligns
            // to the end. The decline style below changes only the colour, to Colors.DeclineColor.
            GroupInviteCommandStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.End },
                { Label.HorizontalOptionsProperty, LayoutOptions.EndAndExpand },
                { Label.VerticalOptionsProperty, LayoutOptions.Center },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.TextColorProperty, Colors.LinkBlue },
                { Label.FontSizeProperty, FontNormalSize },
                { Label.MarginProperty, new Thickness(0, 0, 10, 0) }

            }, BasicLabelStyle);

            GroupInviteDeclineCommandStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.TextColorProperty, Colors.DeclineColor }
            }, GroupInviteCommandStyle);


            GroupTitleStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.FontSizeProperty, FontNormalSize }
            }, FlagTitleStyle);


            // GroupSubTitleStyle uses the same settings as FlagSubTitleStyle but is built directly
            // on BasicLabelStyle, so the two change independently.
            GroupSubTitleStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.FontSizeProperty, FontSmallSize },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.TextColorProperty, Colors.LightTextColor },
            }, BasicLabelStyle);


            ReviewDateStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.FontSizeProperty, ReviewDateFontSize}
            }, FlagSubTitleStyle);


            // UserTitleStyle uses bold FontLargeSize text in TextColor, start-aligned and
            // truncated at the tail.
            UserTitleStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.TextColorProperty, Colors.TextColor },
                { Label.FontSizeProperty, FontLargeSize },
                { Label.FontFamilyProperty, BoldFont },
            }, BasicLabelStyle);


            // ListHeaderBlueStyle uses white bold text at FontNormalSize, start-aligned and
            // truncated at the tail.
            ListHeaderBlueStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.LineBreakModeProperty, LineBreakMode.TailTruncation },
                { Label.TextColorProperty, Color.White },
                { Label.FontSizeProperty, FontNormalSize },
                { Label.FontFamilyProperty, BoldFont }
            }, BasicLabelStyle);


            // PromptBoldStyle uses SemiBoldFont, whose name string was chosen by
            // Device.RuntimePlatform, at FontNormalSize in TextColor.
            PromptBoldStyle = CreateStyle<Label>(new Dictionary<BindableProperty, object>()
            {
                { Label.HorizontalTextAlignmentProperty, TextAlignment.Start },
                { Label.HorizontalOptionsProperty, LayoutOptions.Start },
                { Label.TextColorProperty, Colors.TextColor },
                { Label.FontSizeProperty, FontNormalSize },
                { Label.FontFamilyProperty, SemiBoldFont }


            }, BasicLabelStyle);
        }
    }
}
