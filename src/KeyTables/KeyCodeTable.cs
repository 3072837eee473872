/*
 * Holds a flat table of named numeric constants, each a static readonly field whose name carries
 * its decimal value while the initializer is written in either hex or decimal. The class keeps no
 * other state and has no methods, so callers read the fields directly. Most fields are short, but
 * the last three are int, so arithmetic or comparisons that mix the two kinds are done in int.
 */
namespace KeyTables
{
    using System.Windows.Forms;
    internal static class KeyCodeTable
    {
        /// <summary>
        /// These are static readonly rather than const, so their values are read at run time and
        /// are not copied into calling code at compile time. For example, 0x70 is 7 × 16 = 112,
        /// which matches the name Code112.
        /// </summary>
        internal static readonly short Code112 = 0x70;
        internal static readonly short Code113 = 0x71;
        internal static readonly short Code114 = 0x72;
        internal static readonly short Code115 = 0x73;
        internal static readonly short Code116 = 0x74;
        internal static readonly short Code117 = 0x75;
        internal static readonly short Code118 = 0x76;
        internal static readonly short Code119 = 0x77;
        /// <summary>
        /// This one is written in decimal unlike its hex neighbours, but 120 is 0x78, so the run
        /// from Code112 to Code123 stays consecutive.
        /// </summary>
        internal static readonly short Code120 = 120;
        internal static readonly short Code121 = 0x79;
        internal static readonly short Code122 = 0x7a;
        internal static readonly short Code123 = 0x7b;
        /// <summary>
        /// Code37 through Code40 form a consecutive run from 0x25 to 0x28, with Code40 written as
        /// decimal 40.
        /// </summary>
        internal static readonly short Code37 = 0x25;
        internal static readonly short Code38 = 0x26;
        internal static readonly short Code39 = 0x27;
        internal static readonly short Code40 = 40;
        internal static readonly short Code0 = 0;
        internal static readonly short Code27 = 0x1b;
        internal static readonly short Code43 = 0x2b;
        internal static readonly short Code3 = 3;
        internal static readonly short Code13 = 13;
        internal static readonly short Code30 = 30;
        internal static readonly short Code8 = 8;
        internal static readonly short Code9 = 9;
        internal static readonly short Code46 = 0x2e;
        internal static readonly short Code20 = 20;
        internal static readonly short Code144 = 0x90;
        internal static readonly short Code32 = 0x20;
        internal static readonly short Code110 = 110;
        internal static readonly short Code109 = 0x6d;
        internal static readonly short Code107 = 0x6b;
        internal static readonly short Code111 = 0x6f;
        internal static readonly short Code106 = 0x6a;
        internal static readonly short Code45 = 0x2d;
        /// <summary>
        /// Values above 127 here, such as 0xba = 186, still fit because short reaches 32767.
        /// </summary>
        internal static readonly short Code186 = 0xba;
        internal static readonly short Code187 = 0xbb;
        internal static readonly short Code189 = 0xbd;
        internal static readonly short Code191 = 0xbf;
        internal static readonly short Code192 = 0xc0;
        internal static readonly short Code219 = 0xdb;
        internal static readonly short Code220 = 220;
        internal static readonly short Code221 = 0xdd;
        internal static readonly short Code222 = 0xde;
        internal static readonly short Code190 = 190;
        internal static readonly short Code188 = 0xbc;
        internal static readonly short Code16 = 0x10;
        internal static readonly short Code17 = 0x11;
        internal static readonly short Code18 = 0x12;
        internal static readonly short Code91 = 0x5b;
        internal static readonly short Code92 = 0x5c;
        internal static readonly short Code93 = 0x5d;
        internal static readonly short Code160 = 160;
        internal static readonly short Code161 = 0xa1;
        internal static readonly short Code162 = 0xa2;
        internal static readonly short Code163 = 0xa3;
        internal static readonly short Code164 = 0xa4;
        internal static readonly short Code165 = 0xa5;
        internal static readonly short Code44 = 0x2c;
        internal static readonly short Code145 = 0x91;
        internal static readonly short Code19 = 0x13;
        internal static readonly short Code36 = 0x24;
        internal static readonly short Code34 = 0x22;
        internal static readonly short Code33 = 0x21;
        internal static readonly short Code35 = 0x23;
        /// <summary>
        /// Code96 through Code105 run in order from 0x60 to 0x69, with Code12 declared between
        /// Code101 and Code102. Declaration order does not affect any value.
        /// </summary>
        internal static readonly short Code96 = 0x60;
        internal static readonly short Code97 = 0x61;
        internal static readonly short Code98 = 0x62;
        internal static readonly short Code99 = 0x63;
        internal static readonly short Code100 = 100;
        internal static readonly short Code101 = 0x65;
        internal static readonly short Code12 = 12;
        internal static readonly short Code102 = 0x66;
        internal static readonly short Code103 = 0x67;
        internal static readonly short Code104 = 0x68;
        internal static readonly short Code105 = 0x69;
        internal static readonly short Code1 = 1;
        internal static readonly short Code2 = 2;
        /// <summary>
        /// This field is int rather than short and is the only negative entry in the table.
        /// </summary>
        internal static readonly int CodeMinus20 = -20;
        /// <summary>
        /// 0x8000000 has only bit 27 set, which is 2^27 = 134217728. That is too large for short,
        /// which is why this field is int.
        /// </summary>
        internal static readonly int FlagBit27 = 0x8000000;
        /// <summary>
        /// This field is int even though 7 would fit in a short.
        /// </summary>
        internal static readonly int Code7 = 7;
    }
}
