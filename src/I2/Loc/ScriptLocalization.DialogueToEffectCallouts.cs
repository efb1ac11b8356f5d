/*
 * Exposes localized text as static, read-only string properties, grouped into nested static
 * classes by term category: dialogue lines, dialogue speaker names, duel screen labels and effect
 * callouts. Every getter passes a fixed key to ScriptLocalization.Get with false as the second
 * argument and returns the result unchanged. The key is the category name, a slash and the entry
 * name. The nested classes share nothing but that one Get call and hold no state of their own.
 * Nothing is cached, so each read calls Get again, and a caller that keeps a returned string keeps
 * the text as it was at that read.
 */
using UnityEngine;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{
        public static partial class Dialogue
        {
            /// <summary>
            /// Dialogue is declared partial, so its properties can be spread over several files of
            /// the same assembly, and a property name repeated in any part is a compile error. Keys
            /// here follow the form Dialogue/ZoneA-B-CX-N. The property name is the part after the
            /// slash with each hyphen turned into an underscore, because a hyphen cannot appear in
            /// a C# identifier: the key Dialogue/Zone4-5-14A-7 becomes Zone4_5_14A_7.
            /// </summary>
            public static string Zone4_5_14A_7    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-14A-7", false); } }
            public static string Zone4_5_15A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-15A-1", false); } }
            public static string Zone4_5_16A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-1", false); } }
            public static string Zone4_5_16A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-2", false); } }
            public static string Zone4_5_16A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-3", false); } }
            public static string Zone4_5_16A_4    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-4", false); } }
            public static string Zone4_5_16A_5    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-5", false); } }
            public static string Zone4_5_16A_6    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-6", false); } }
            public static string Zone4_5_16A_7    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-7", false); } }
            public static string Zone4_5_16A_8    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-8", false); } }
            public static string Zone4_5_16A_9    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-16A-9", false); } }
            /// <summary>
            /// Entries run in ordinal string order of the key, not in numeric order. Comparing
            /// Zone4-5-16A with Zone4-5-1A, the first difference is '6' (0x36) against 'A' (0x41),
            /// so each 16A entry sorts before 1A. The order has no effect at run time; it only
            /// tells a reader where to look for a key.
            /// </summary>
            public static string Zone4_5_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-1A-1", false); } }
            public static string Zone4_5_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-2A-1", false); } }
            public static string Zone4_5_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-3A-1", false); } }
            public static string Zone4_5_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-4A-1", false); } }
            public static string Zone4_5_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-5A-1", false); } }
            public static string Zone4_5_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-6A-1", false); } }
            public static string Zone4_5_7A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-7A-1", false); } }
            public static string Zone4_5_7A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-7A-2", false); } }
            public static string Zone4_5_8A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-8A-1", false); } }
            public static string Zone4_5_8A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-8A-2", false); } }
            public static string Zone4_5_8A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-8A-3", false); } }
            public static string Zone4_5_9A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-9A-1", false); } }
            public static string Zone4_5_9A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-9A-2", false); } }
            public static string Zone4_5_9A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone4-5-9A-3", false); } }
            /// <summary>
            /// The compiler does not check a key string against any term table. A typo in a key
            /// still compiles and only shows up when Get runs. A typo or rename in a property name
            /// breaks every caller at compile time, so changing a key needs more care than renaming
            /// a property.
            /// </summary>
            public static string Zone5_1_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-1A-1", false); } }
            public static string Zone5_1_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-2A-1", false); } }
            public static string Zone5_1_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-3A-1", false); } }
            public static string Zone5_1_3A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-3A-2", false); } }
            public static string Zone5_1_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-4A-1", false); } }
            public static string Zone5_1_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-5A-1", false); } }
            public static string Zone5_1_5A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-5A-2", false); } }
            public static string Zone5_1_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-6A-1", false); } }
            public static string Zone5_1_6A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-6A-2", false); } }
            public static string Zone5_1_7A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-7A-1", false); } }
            public static string Zone5_1_7A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-1-7A-2", false); } }
            public static string Zone5_2_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-2-1A-1", false); } }
            public static string Zone5_2_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-2-2A-1", false); } }
            public static string Zone5_2_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-2-3A-1", false); } }
            public static string Zone5_2_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-2-4A-1", false); } }
            public static string Zone5_2_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-2-5A-1", false); } }
            public static string Zone5_2_5A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-2-5A-2", false); } }
            public static string Zone5_3_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-3-1A-1", false); } }
            public static string Zone5_3_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-3-2A-1", false); } }
            public static string Zone5_3_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-3-3A-1", false); } }
            public static string Zone5_3_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-3-4A-1", false); } }
            public static string Zone5_3_4A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-3-4A-2", false); } }
            /// <summary>
            /// Each getter is a static member with no setter, so callers read it without an
            /// instance and cannot assign to it; changing the text means changing the term behind
            /// the key, not this code.
            /// </summary>
            public static string Zone5_4_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-4-1A-1", false); } }
            public static string Zone5_4_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-4-2A-1", false); } }
            public static string Zone5_4_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-4-3A-1", false); } }
            public static string Zone5_4_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-4-4A-1", false); } }
            public static string Zone5_4_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-4-5A-1", false); } }
            public static string Zone5_4_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-4-6A-1", false); } }
            public static string Zone5_5_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-1A-1", false); } }
            public static string Zone5_5_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-2A-1", false); } }
            public static string Zone5_5_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-3A-1", false); } }
            public static string Zone5_5_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-4A-1", false); } }
            public static string Zone5_5_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-5A-1", false); } }
            public static string Zone5_5_5A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-5A-2", false); } }
            public static string Zone5_5_5A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-5A-3", false); } }
            public static string Zone5_5_5A_4    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-5A-4", false); } }
            public static string Zone5_5_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-6A-1", false); } }
            public static string Zone5_5_6A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-6A-2", false); } }
            public static string Zone5_5_6A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-6A-3", false); } }
            public static string Zone5_5_7A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-7A-1", false); } }
            public static string Zone5_5_7A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-7A-2", false); } }
            public static string Zone5_5_7A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-7A-3", false); } }
            public static string Zone5_5_7A_4    { get{ return ScriptLocalization.Get("Dialogue/Zone5-5-7A-4", false); } }
            /// <summary>
            /// Within Zone5-6 the same middle number can carry both an A entry and a B entry, here
            /// 10A and 10B. They are separate terms with separate properties, and sharing a number
            /// links nothing in this code.
            /// </summary>
            public static string Zone5_6_10A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-10A-1", false); } }
            public static string Zone5_6_10B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-10B-1", false); } }
            public static string Zone5_6_10B_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-10B-2", false); } }
            public static string Zone5_6_11A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-11A-1", false); } }
            public static string Zone5_6_11B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-11B-1", false); } }
            public static string Zone5_6_11B_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-11B-2", false); } }
            public static string Zone5_6_11B_3    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-11B-3", false); } }
            public static string Zone5_6_12A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-12A-1", false); } }
            public static string Zone5_6_12B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-12B-1", false); } }
            /// <summary>
            /// From 13 through 18 only B properties are declared in this group. The getters do not
            /// look for a matching A term and never fall back from one letter to the other.
            /// </summary>
            public static string Zone5_6_13B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-13B-1", false); } }
            public static string Zone5_6_14B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-14B-1", false); } }
            public static string Zone5_6_15B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-15B-1", false); } }
            public static string Zone5_6_16B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-16B-1", false); } }
            public static string Zone5_6_17B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-17B-1", false); } }
            public static string Zone5_6_18B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-18B-1", false); } }
            public static string Zone5_6_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-1A-1", false); } }
            public static string Zone5_6_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-2A-1", false); } }
            public static string Zone5_6_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-3A-1", false); } }
            public static string Zone5_6_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-4A-1", false); } }
            public static string Zone5_6_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-5A-1", false); } }
            public static string Zone5_6_5A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-5A-2", false); } }
            public static string Zone5_6_5A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-5A-3", false); } }
            public static string Zone5_6_5A_4    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-5A-4", false); } }
            public static string Zone5_6_5A_5    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-5A-5", false); } }
            public static string Zone5_6_5A_6    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-5A-6", false); } }
            public static string Zone5_6_5B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-5B-1", false); } }
            public static string Zone5_6_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-6A-1", false); } }
            public static string Zone5_6_6A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-6A-2", false); } }
            public static string Zone5_6_6A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-6A-3", false); } }
            public static string Zone5_6_6B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-6B-1", false); } }
            public static string Zone5_6_7A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-7A-1", false); } }
            public static string Zone5_6_7A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-7A-2", false); } }
            public static string Zone5_6_7A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-7A-3", false); } }
            public static string Zone5_6_7B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-7B-1", false); } }
            public static string Zone5_6_8A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-8A-1", false); } }
            public static string Zone5_6_8B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-8B-1", false); } }
            public static string Zone5_6_9A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-9A-1", false); } }
            public static string Zone5_6_9B_1    { get{ return ScriptLocalization.Get("Dialogue/Zone5-6-9B-1", false); } }
            /// <summary>
            /// Keys that differ only in the last number, such as Zone6-1-1A-1 and Zone6-1-1A-2, are
            /// distinct terms. Nothing here joins them or iterates over them, so code that shows
            /// such entries one after another must name each property itself.
            /// </summary>
            public static string Zone6_1_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-1-1A-1", false); } }
            public static string Zone6_1_1A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-1-1A-2", false); } }
            public static string Zone6_1_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-1-2A-1", false); } }
            public static string Zone6_1_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-1-3A-1", false); } }
            public static string Zone6_1_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-1-4A-1", false); } }
            public static string Zone6_2_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-1A-1", false); } }
            public static string Zone6_2_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-2A-1", false); } }
            public static string Zone6_2_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-3A-1", false); } }
            public static string Zone6_2_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-4A-1", false); } }
            public static string Zone6_2_4A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-4A-2", false); } }
            public static string Zone6_2_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-5A-1", false); } }
            public static string Zone6_2_5A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-5A-2", false); } }
            public static string Zone6_2_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-6A-1", false); } }
            public static string Zone6_2_6A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-6A-2", false); } }
            public static string Zone6_2_6A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-6A-3", false); } }
            public static string Zone6_2_6A_4    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-6A-4", false); } }
            public static string Zone6_2_6A_5    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-6A-5", false); } }
            public static string Zone6_2_6A_6    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-6A-6", false); } }
            public static string Zone6_2_7A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-7A-1", false); } }
            public static string Zone6_2_7A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-7A-2", false); } }
            public static string Zone6_2_7A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-7A-3", false); } }
            public static string Zone6_2_7A_4    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-7A-4", false); } }
            public static string Zone6_2_7A_5    { get{ return ScriptLocalization.Get("Dialogue/Zone6-2-7A-5", false); } }
            /// <summary>
            /// The properties are independent statics. Removing one breaks only the callers that
            /// name it and leaves its neighbours, such as the other Zone6-3-1A entries, untouched.
            /// </summary>
            public static string Zone6_3_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-1A-1", false); } }
            public static string Zone6_3_1A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-1A-2", false); } }
            public static string Zone6_3_1A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-1A-3", false); } }
            public static string Zone6_3_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-2A-1", false); } }
            public static string Zone6_3_2A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-2A-2", false); } }
            public static string Zone6_3_2A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-2A-3", false); } }
            public static string Zone6_3_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-3A-1", false); } }
            public static string Zone6_3_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-4A-1", false); } }
            public static string Zone6_3_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-5A-1", false); } }
            public static string Zone6_3_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-3-6A-1", false); } }
            public static string Zone6_4_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-4-1A-1", false); } }
            public static string Zone6_4_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-4-2A-1", false); } }
            public static string Zone6_4_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-4-3A-1", false); } }
            public static string Zone6_4_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-4-4A-1", false); } }
            public static string Zone6_4_4A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-4-4A-2", false); } }
            public static string Zone6_4_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-4-5A-1", false); } }
            public static string Zone6_4_5A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-4-5A-2", false); } }
            public static string Zone6_5_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-1A-1", false); } }
            public static string Zone6_5_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-2A-1", false); } }
            public static string Zone6_5_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-3A-1", false); } }
            public static string Zone6_5_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-4A-1", false); } }
            public static string Zone6_5_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-5A-1", false); } }
            public static string Zone6_5_5A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-5A-2", false); } }
            public static string Zone6_5_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-6A-1", false); } }
            public static string Zone6_5_6A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-6A-2", false); } }
            public static string Zone6_5_7A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-5-7A-1", false); } }
            /// <summary>
            /// Because these are properties rather than fields, each read of an entry such as
            /// Zone6_6_10A_1 makes a fresh Get call. Code that reads the same entry every frame
            /// repeats that lookup each time, while code that stores the string once avoids the
            /// repeat but keeps the text from that one read.
            /// </summary>
            public static string Zone6_6_10A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-10A-1", false); } }
            public static string Zone6_6_10A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-10A-2", false); } }
            public static string Zone6_6_10A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-10A-3", false); } }
            public static string Zone6_6_11A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-11A-1", false); } }
            public static string Zone6_6_1A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-1A-1", false); } }
            public static string Zone6_6_2A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-2A-1", false); } }
            public static string Zone6_6_3A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-3A-1", false); } }
            public static string Zone6_6_4A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-4A-1", false); } }
            public static string Zone6_6_5A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-5A-1", false); } }
            public static string Zone6_6_6A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-6A-1", false); } }
            public static string Zone6_6_7A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-7A-1", false); } }
            public static string Zone6_6_8A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-8A-1", false); } }
            public static string Zone6_6_8A_2    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-8A-2", false); } }
            public static string Zone6_6_8A_3    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-8A-3", false); } }
            public static string Zone6_6_8A_4    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-8A-4", false); } }
            /// <summary>
            /// Zone6_6_9A_1 is the last dialogue entry in this part of the partial class. Adding a
            /// line means adding one property whose name mirrors its key with hyphens replaced, and
            /// whose key matches the term name that Get expects.
            /// </summary>
            public static string Zone6_6_9A_1    { get{ return ScriptLocalization.Get("Dialogue/Zone6-6-9A-1", false); } }
        }

        /// <summary>
        /// Speaker names for dialogue, read through keys of the form DialogueNames/Name. Unlike
        /// Dialogue, this class is not partial, so all of its members must sit in this one
        /// declaration; a second declaration of DialogueNames in another part of ScriptLocalization
        /// would not compile.
        /// </summary>
        public static class DialogueNames
        {
            /// <summary>
            /// Here the property name equals the key tail exactly, because names such as Child
            /// contain no characters that are invalid in an identifier, so no character replacement
            /// takes place.
            /// </summary>
            public static string Child    { get{ return ScriptLocalization.Get("DialogueNames/Child", false); } }
            public static string HoodedFigure    { get{ return ScriptLocalization.Get("DialogueNames/HoodedFigure", false); } }
            public static string Jane    { get{ return ScriptLocalization.Get("DialogueNames/Jane", false); } }
            public static string Man    { get{ return ScriptLocalization.Get("DialogueNames/Man", false); } }
            public static string Villager    { get{ return ScriptLocalization.Get("DialogueNames/Villager", false); } }
            public static string Wildwater    { get{ return ScriptLocalization.Get("DialogueNames/Wildwater", false); } }
            public static string Woman    { get{ return ScriptLocalization.Get("DialogueNames/Woman", false); } }
        }

        /// <summary>
        /// Labels for the duel screen, read through keys of the form DuelUI/Name. Like
        /// DialogueNames, it is a plain static class and cannot be extended from another file. Its
        /// getters follow the same pattern as the others: a constant key, false as the second
        /// argument, and the result of Get returned as it is.
        /// </summary>
        public static class DuelUI
        {
            /// <summary>
            /// No getter checks for null, trims or formats its result. Whatever Get returns for a
            /// key, even null or an empty string, goes straight to the caller, so UI code that
            /// joins or measures these strings must handle those cases itself.
            /// </summary>
            public static string Abilities    { get{ return ScriptLocalization.Get("DuelUI/Abilities", false); } }
            public static string AutoDuel    { get{ return ScriptLocalization.Get("DuelUI/AutoDuel", false); } }
            public static string Defeat    { get{ return ScriptLocalization.Get("DuelUI/Defeat", false); } }
            /// <summary>
            /// DuelAutoBottom and DuelAutoTop are two independent terms, and the listing puts
            /// Bottom first only by letter. Both return string, so a caller that swaps one for the
            /// other gets different text with no compile error.
            /// </summary>
            public static string DuelAutoBottom    { get{ return ScriptLocalization.Get("DuelUI/DuelAutoBottom", false); } }
            public static string DuelAutoTop    { get{ return ScriptLocalization.Get("DuelUI/DuelAutoTop", false); } }
            public static string Enemy    { get{ return ScriptLocalization.Get("DuelUI/Enemy", false); } }
            public static string Energy    { get{ return ScriptLocalization.Get("DuelUI/Energy", false); } }
            /// <summary>
            /// FactionBonusLarger and FactionBonusSmaller are separate keys with separate getters.
            /// Nothing here compares sizes or selects a variant, so choosing between them is left
            /// to the caller.
            /// </summary>
            public static string FactionBonusLarger    { get{ return ScriptLocalization.Get("DuelUI/FactionBonusLarger", false); } }
            public static string FactionBonusSmaller    { get{ return ScriptLocalization.Get("DuelUI/FactionBonusSmaller", false); } }
            public static string NextTurns    { get{ return ScriptLocalization.Get("DuelUI/NextTurns", false); } }
            public static string OppEnergy    { get{ return ScriptLocalization.Get("DuelUI/OppEnergy", false); } }
            /// <summary>
            /// The three SecondChance terms are fetched one at a time. A caller building a prompt
            /// from title, yes and no makes three getter reads and thus three Get calls, and if
            /// Get's result changes between those reads the prompt can mix texts.
            /// </summary>
            public static string SecondChanceNo    { get{ return ScriptLocalization.Get("DuelUI/SecondChanceNo", false); } }
            public static string SecondChanceTitle    { get{ return ScriptLocalization.Get("DuelUI/SecondChanceTitle", false); } }
            public static string SecondChanceYes    { get{ return ScriptLocalization.Get("DuelUI/SecondChanceYes", false); } }
            public static string Status    { get{ return ScriptLocalization.Get("DuelUI/Status", false); } }
            public static string Victory    { get{ return ScriptLocalization.Get("DuelUI/Victory", false); } }
            /// <summary>
            /// You and Enemy are separate terms for the two sides. Code that shows both sides'
            /// labels reads each getter on its own, and nothing here maps a side to its label.
            /// </summary>
            public static string You    { get{ return ScriptLocalization.Get("DuelUI/You", false); } }
        }

        public static partial class EffectCallouts
        {
            /// <summary>
            /// EffectCallouts is partial as well, so callout properties may live in several files.
            /// For plain names such as AccuracyUp, the key is EffectCallouts/ followed by the
            /// property name. Each Up and Down pair, such as AimDown and AimUp, is two unrelated
            /// terms, and nothing here derives one from the other.
            /// </summary>
            public static string AccuracyUp    { get{ return ScriptLocalization.Get("EffectCallouts/AccuracyUp", false); } }
            public static string AimDown    { get{ return ScriptLocalization.Get("EffectCallouts/AimDown", false); } }
            public static string AimUp    { get{ return ScriptLocalization.Get("EffectCallouts/AimUp", false); } }
            public static string AttackDown    { get{ return ScriptLocalization.Get("EffectCallouts/AttackDown", false); } }
            public static string AttackUp    { get{ return ScriptLocalization.Get("EffectCallouts/AttackUp", false); } }
            public static string Blind    { get{ return ScriptLocalization.Get("EffectCallouts/Blind", false); } }
            public static string Bomb    { get{ return ScriptLocalization.Get("EffectCallouts/Bomb", false); } }
            public static string Confuse    { get{ return ScriptLocalization.Get("EffectCallouts/Confuse", false); } }
            /// <summary>
            /// Confuse sorts ahead of ConfuseTrap because in ordinal order a string that is a
            /// prefix of another comes first. The two are unrelated terms, and ConfuseTrap does not
            /// build on the Confuse text.
            /// </summary>
            public static string ConfuseTrap    { get{ return ScriptLocalization.Get("EffectCallouts/ConfuseTrap", false); } }
            public static string Counter    { get{ return ScriptLocalization.Get("EffectCallouts/Counter", false); } }
            public static string Cover    { get{ return ScriptLocalization.Get("EffectCallouts/Cover", false); } }
            public static string Critical    { get{ return ScriptLocalization.Get("EffectCallouts/Critical", false); } }
            public static string DefenseDown    { get{ return ScriptLocalization.Get("EffectCallouts/DefenseDown", false); } }
            public static string DefenseUp    { get{ return ScriptLocalization.Get("EffectCallouts/DefenseUp", false); } }
            public static string Doom    { get{ return ScriptLocalization.Get("EffectCallouts/Doom", false); } }
            /// <summary>
            /// DoT sorts before DoubleDown because ordinal comparison uses character codes: after
            /// the shared Do, uppercase 'T' (0x54) is lower than lowercase 'u' (0x75).
            /// </summary>
            public static string DoT    { get{ return ScriptLocalization.Get("EffectCallouts/DoT", false); } }
            public static string DoubleDown    { get{ return ScriptLocalization.Get("EffectCallouts/DoubleDown", false); } }
            public static string EvasionUp    { get{ return ScriptLocalization.Get("EffectCallouts/EvasionUp", false); } }
            /// <summary>
            /// This key holds characters that cannot appear in an identifier, so the property name
            /// replaces each one with an underscore, one for one. In F: Luck +@(aimUp), the colon
            /// and the space give the two underscores after F, and the space, plus, at sign and
            /// opening parenthesis give the four after Luck. The closing parenthesis gives the last
            /// one. The getter still passes the key with its original characters and supplies no
            /// value for the @( ) part, so it returns whatever Get yields for that exact key.
            /// </summary>
            public static string F__Luck____aimUp_    { get{ return ScriptLocalization.Get("EffectCallouts/F: Luck +@(aimUp)", false); } }
        }
	}
}
