namespace LMS.App.UI.Enums
{
    /// <summary>
    /// Members are single-bit values so corners combine with bitwise OR. For example, TopLeft |
    /// BottomRight is 9. The enum has no Flags attribute, so ToString prints such unnamed
    /// combinations as the number. None is 0, so a mask test against None always gives zero.
    /// </summary>
    public enum UICorner
    {
        None = 0,

        /// <summary>
        /// Flag 1 - Top Left Corner.
        /// </summary>
        TopLeft = 1,

        /// <summary>
        /// Flag 2 - Top Right Corner.
        /// </summary>
        TopRight = 2,

        /// <summary>
        /// Flag 4 - Bottom Left Corner.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Flag 8 - Bottom Right Corner.
        /// </summary>
        BottomRight = 8,

        /// <summary>
        /// Both the 1 and 2 flags are selected.
        /// </summary>
        TopOnly = TopLeft | TopRight,

        /// <summary>
        /// Both the 4 and 8 flags are selected.
        /// </summary>
        BottomOnly = BottomLeft | BottomRight,

        /// <summary>
        /// Both the 1 and 4 flags are selected.
        /// </summary>
        LeftOnly = TopLeft | BottomLeft,

        /// <summary>
        /// Both the 2 and 8 flags are selected.
        /// </summary>
        RightOnly = TopRight | BottomRight,

        /// <summary>
        /// All flags are selected.
        /// </summary>
        Full = TopLeft | TopRight | BottomLeft | BottomRight
    }
}
