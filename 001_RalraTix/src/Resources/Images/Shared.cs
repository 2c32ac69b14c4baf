/*
 * Constant resource identifiers for images shared across pages, each joining the NS prefix to an
 * image name, so back_arrow becomes "RalraTix.Resources.Images.Shared.back_arrow".
 */
namespace RalraTix.Resources.Images
{
    public static class Shared
    {
        /// <summary>
        /// Const concatenation is folded at compile time, so every value is a fixed string copied
        /// into its callers.
        /// </summary>
        private const string NS = "RalraTix.Resources.Images.Shared.";
        public const string test_icon = NS + "test_icon";
        public const string dropdown_arrow_black = NS + "dropdown_arrow_black";
        public const string back_arrow = NS + "back_arrow";
        public const string delete_icon = NS + "delete_icon";
        public const string toolbar_edit_icon = NS + "toolbar_edit_icon";
        public const string toolbar_share_icon = NS + "toolbar_share_icon";
        public const string toolbar_share_icon_disabled = NS + "toolbar_share_icon_disabled";
        public const string header_background = NS + "header_background";
        /// <summary>
        /// Unlike every other entry here, this one ends in a .png extension.
        /// </summary>
        public const string empty_profile_photo = NS + "empty_profile_photo.png";
        public const string minus_icon = NS + "minus_icon";
        public const string plus_icon = NS + "plus_icon";
    }
}
