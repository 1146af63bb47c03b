/*
 * Character-class checks on strings, built in layers: single-character tests for ASCII letters and
 * digits, string tests that apply them to each character, and number checks that strip an optional
 * sign with RemoveSign before reusing IsDigit. Each string-validating method treats null and empty
 * as valid, so a required value needs a separate IsEmpty test.
 */
using System;

namespace BizLib.Common.Utils
{
    public class ValidateUtil
    {
        /// <summary>
        /// 判断单个字符是否是字母
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsAlphabet( char c )
        {
            // Only ASCII A-Z and a-z count; accented or other-script letters return false.
            if( ( c >= 'A' && c <= 'Z' )
             || ( c >= 'a' && c <= 'z' ) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 判断字符串是否是字母
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsAlphabet( string s )
        {
            // A null or empty string skips the loop and returns true.
            if( s != null && s != string.Empty )
            {
                foreach( char c in s )
                {
                    if( !IsAlphabet( c ) )
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断单个字符是否是数字
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsDigit( char c )
        {
            // ASCII '0' to '9' only; full-width or other Unicode digits return false.
            return ( c >= '0' && c <= '9' );
        }

        /// <summary>
        /// 判断字符串是否是数字
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsDigit( string s )
        {
            if( s != null && s != string.Empty )
            {
                foreach( char c in s )
                {
                    if( !( ValidateUtil.IsDigit( c ) ) )
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 判断单个字符是否是字母或数字
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsAlphabetDigit( char c )
        {
            return ( ValidateUtil.IsAlphabet( c ) || ValidateUtil.IsDigit( c ) );
        }

        /// <summary>
        /// 判断字符串是否是字母或数字
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsAlphabetDigit( string s )
        {
            if( s != null && s != string.Empty )
            {
                foreach( char c in s )
                {
                    if( !( ValidateUtil.IsAlphabetDigit( c ) ) )
                        return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// 判断字符串是否是数字
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsNumber( string s, bool hasPlusSign )
        {
            if( IsEmpty( s ) )
                return true;

            // "-12" is true, "+12" is true only with hasPlusSign, and "-" alone is false because
            // RemoveSign keeps a single character.
            return ValidateUtil.IsDigit( RemoveSign( s, hasPlusSign ) );
        }

        public static string RemoveSign( string s, bool hasPlusSign )
        {
            if( IsEmpty( s ) )
                return s;

            // Strips the first character when it is '-' and the string is longer than one
            // character, or when it is '+' with hasPlusSign set; only one sign is removed, so
            // "--5" becomes "-5".
            if( !( hasPlusSign && s.Length > 1 && ( s.IndexOf( '-' ) == 0 || s.IndexOf( '+' ) == 0 ) )
                && !( s.Length > 1 && s.IndexOf( '-' ) == 0 ) )
            {
                return s;
            }

            return s.Substring( 1 );
        }

        public static bool IsEmpty( string s )
        {
            // Whitespace is not empty here, so " " goes on to the digit checks and fails instead
            // of passing as empty.
            return s == null || string.Equals( string.Empty, s );
        }

        public static bool IsDecimal( string s, bool hasPlusSign )
        {
            if( s != null && s != string.Empty )
            {
                string testStr = RemoveSign( s, hasPlusSign );
                // Splitting on '.' lets either side be empty: "1." and ".5" pass because IsDigit
                // treats "" as valid, while "1.2.3" gives three parts and fails.
                string[] parts = testStr.Split( '.' );
                //最多一个小数点，且不能只有小数点
                if( parts.Length > 2 || testStr == "." )
                    return false;
                foreach( string part in parts )
                {
                    if( !ValidateUtil.IsDigit( part ) )
                        return false;
                }
            }

            return true;
        }
    }
}
