/*
 * Validates and cleans up names so they use only ASCII letters, digits and underscores, stay
 * within 128 characters and do not start with a digit or underscore. CheckName stores why a name
 * failed in two static fields, and GetLastErrorMsg builds a resource message from those fields.
 * Call GetLastErrorMsg after a failing CheckName and before the next check, because each later
 * failure overwrites the fields. ConvertToLegalASR replaces each disallowed character with an
 * underscore and keeps a trailing .ecuc or .ecuc.initial extension as it is.
 */
using System;
using System.IO;


namespace DVProjectAssistant.Misc
{
    public class ASRNameChecker
    {
        /// <summary>
        /// Holds the reason from the most recent failing CheckName. A passing call leaves it
        /// unchanged, and before any failure it holds the default value InvalidBegin.
        /// </summary>
        private static ErrorReason mErrorReason;
        /// <summary>
        /// Holds the offending character for InvalidBegin and InvalidChar. TooLong does not set it,
        /// so it can still hold a character from an earlier call.
        /// </summary>
        private static string mInvalidChar;
        private enum ErrorReason
        {
            InvalidBegin = 0,
            InvalidChar,
            TooLong
        }
        
        /// <summary>
        /// Check for valid or invalid characters in the name.
        /// </summary>
        /// <param name="name">Name to check</param>
        /// <returns>true, if name is valid, otherwise false</returns>
        public static bool CheckName(string name)
        {
            bool error = false;
           
            // Length is checked first, so a 200-character name that starts with '1' reports
            // TooLong, not the digit. A null name throws here on name.Length.
            if (name.Length > 128)
            {
                error = true;
                mErrorReason = ErrorReason.TooLong;
            }
            else if (name.Length > 0 && StartsNumeric(name))
            {
                // A leading digit is reported as InvalidBegin with that digit, for example "3abc"
                // records "3".
                error = true;
                mErrorReason = ErrorReason.InvalidBegin;
                mInvalidChar = name.Substring(0, 1);
            }
            else if (name.Length > 0 && name.StartsWith("_"))
            {
                // An underscore is allowed inside a name but not as its first character.
                error = true;
                mErrorReason = ErrorReason.InvalidBegin;
                mInvalidChar = "_";
            }
            else
            {
                // An empty name skips this loop and counts as valid. Any character outside a–z,
                // A–Z, 0–9 and '_' fails, including non-ASCII letters such as 'ä'. Only the first
                // such character is recorded, for example "my-name" records "-".
                foreach (Char c in name)
                {
                    if (c < (int)'a' || c > (int)'z')
                    {
                        if (c < (int)'A' || c > (int)'Z')
                        {
                            if (c < (int)'0' || c > (int)'9')
                            {
                                if (c != '_')
                                {
                                    error = true;
                                    mErrorReason = ErrorReason.InvalidChar;
                                    mInvalidChar = c.ToString();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return !error;
        }

        /// <summary>
        /// Returns the last occurred error reason in case that CheckName was not successfull. 
        /// </summary>
        /// <returns>String containing the last error message</returns>
        public static string GetLastErrorMsg()
        {
            string msg = string.Empty;
            // The character is inserted between two resource parts for InvalidBegin and
            // InvalidChar. TooLong uses a single fixed message.
            switch (mErrorReason)
            {
                case ErrorReason.InvalidBegin:
                    msg = Resources.MSG_ASR_NAME_STARTS_WITH_INVALID_P1 + mInvalidChar + Resources.MSG_ASR_NAME_STARTS_WITH_INVALID_P3;
                    break;
                case ErrorReason.InvalidChar:
                    msg = Resources.MSG_ASR_INVALID_CHAR_P1 + mInvalidChar + Resources.MSG_ASR_INVALID_CHAR_P3;
                    break;
                case ErrorReason.TooLong:
                    msg = Resources.MSG_ASR_NAME_TOO_LONG;
                    break;
            }
            return msg;
        }

        private static bool StartsNumeric(string text)
        {
            // Tries each digit 0 to 9 as a one-character prefix, so "7up" returns true when i is
            // 7.
            for (int i = 0; i <= 9; i++)
            {
                if (text.StartsWith(i.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes illegal characters from a name. Existing file extension is taken into account
        /// </summary>
        /// <param name="name">Name to check and convert</param>
        /// <returns>Converted name. String.empty if the given name is null or empty.</returns>
        public static string ConvertToLegalASR(string name)
        {
            string convertedName = string.Empty;
            // Null or empty input returns the empty string unchanged.
            if (!string.IsNullOrEmpty(name))
            {
                string extEcuC = ".ecuc";
                string extEcuCinitial = ".ecuc.initial";

                //  ARPath : Ascii_IdentifierName | ExtendedIdentifierName ;
                //  ExtendedIdentifierName : ( LETTER | DIGIT | ESQ |
                //           SPECIAL_CHARACTER_MINUS | SPECIAL_CHARACTER_POINT )+;
                //  Ascii_IdentifierName : ( LETTER ) ( LETTER | DIGIT | ESQ | '_' )* ;

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                bool containsEcuCExtension = false;
                // GetExtension returns only the last dotted part, so "a.ecuc.initial" yields
                // ".initial" and is handled by the second branch.
                string extension = System.IO.Path.GetExtension(name);
                // The match ignores case. The name is reduced to the file name without extension,
                // which also drops any directory part. The extension keeps its original case for
                // re-appending, so "My Cfg.ECUC" becomes "My_Cfg.ECUC".
                if (!string.IsNullOrEmpty(extension) && extension.ToLower().Equals(extEcuC))
                {
                    // file extension is just .ecuc and only this, since .ecuc.initial will be treated as 
                    // "differential".

                    name = System.IO.Path.GetFileNameWithoutExtension(name);
                    containsEcuCExtension = true;

                }
                else if (name.ToLower().EndsWith(extEcuCinitial))
                {
                    // Splits off the 13-character suffix in its original case.
                    // "cfg-a.Ecuc.Initial" gives extension ".Ecuc.Initial" and name "cfg-a", and
                    // the result is "cfg_a.Ecuc.Initial".
                    extension = name.Substring(name.IndexOf(extEcuCinitial, StringComparison.OrdinalIgnoreCase));
                    name = name.Substring(0, name.Length - extEcuCinitial.Length);
                    containsEcuCExtension = true;
                }

                // Each disallowed character becomes exactly one underscore, so the name keeps its
                // length. Other extensions are not split off, so "foo.arxml" becomes "foo_arxml".
                // Leading digits and underscores are left as they are.
                foreach (Char c in name)
                {
                    if ((c < (int)'a' || c > (int)'z') &&
                         (c < (int)'A' || c > (int)'Z') &&
                         (c < (int)'0' || c > (int)'9') && c != '_')
                    {
                        sb.Append("_");
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }
                convertedName = sb.ToString();
                if (containsEcuCExtension)
                {
                    // The extension is appended after conversion so that its dots are not turned
                    // into underscores.
                    convertedName = convertedName + extension;
                }
            }
            return convertedName;
        }
    }
}
