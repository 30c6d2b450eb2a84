namespace Microsoft.KerberosAuth.KerberosAuthInterface.Utilities
{
    using System;

    /// <summary>
    /// Different options for creating the random string.
    /// </summary>
    [Flags]
    public enum RandomInclude
    {
        /// <summary>
        /// Default.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Alphabet lower to be used.
        /// </summary>
        AlphaLower = 1,

        /// <summary>
        /// Alphabet upper to be used.
        /// </summary>
        AlphaUpper = 1 << 1,

        /// <summary>
        /// Alphabet to be used.
        /// </summary>
        Alpha = AlphaLower | AlphaUpper,

        /// <summary>
        /// Numbers to be added.
        /// </summary>
        Number = 1 << 2,

        /// <summary>
        /// Numbers and Alphabets to be used.
        /// </summary>
        AlphaNumeric = AlphaLower | AlphaUpper | Number,

        /// <summary>
        /// Symbols to be used
        /// </summary>
        Symbols = 1 << 3,

        /// <summary>
        /// Everything is printable to be used.
        /// </summary>
        Printable = AlphaLower | AlphaUpper | Number | Symbols,

        /// <summary>
        /// White spaces are to be used. e.g tab whitespace is different from white space.
        /// </summary>
        Whitespace = 1 << 4,

        /// <summary>
        /// These symbols are needed if combining string in path.
        /// </summary>
        PathSafeSymbols = 1 << 5,

        /// <summary>
        /// Control chars are to be used in the random string.
        /// </summary>
        Control = 1 << 6,

        /// <summary>
        /// Printable, whitespace and control characters.
        /// </summary>
        NonNull = Printable | Whitespace | Control,
    }
}
