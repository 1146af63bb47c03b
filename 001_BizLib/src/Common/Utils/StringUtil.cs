/*
 * Static helpers for hashing, DES string encryption, time-based key generation, date formatting
 * and random digit strings. EncryptString and DecryptString are a matched pair: both derive the
 * DES key and IV from the same key text through Resize, so text encrypted with a key is decrypted
 * with that same key. MakeDBPrimaryKey is the one member with shared state, a last-issued
 * timestamp guarded by a lock. GetRandomNum builds its list by calling MakeRandomNum repeatedly
 * and filtering duplicates through IsExistRandomNum.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections;

namespace BizLib.Common.Utils
{
    public class StringUtil
    {
        ///use MD5 encrypt algorithm to encrypt the str
        public static string Encrypt( string str )
        {
            // Null yields null; other text is read as ASCII, so each non-ASCII character becomes
            // '?' before hashing, and "é" and "ü" therefore hash alike.
            if (str == null)
                return null;

            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            byte[] bstrNew = md5Provider.ComputeHash(Encoding.ASCII.GetBytes(str));
            //get the 16 bit encrypt value
            StringBuilder strBuilder = new StringBuilder();
            // Each of the 16 digest bytes becomes two lowercase hex digits, giving a 32-character
            // result; byte 0x0A becomes "0a".
            foreach (byte b in bstrNew)
            {
                strBuilder.Append(b.ToString("x2"));
            }

            return strBuilder.ToString();
        }

        ///use DES encrypt algorithm to encrypt the str with the key.
        public static string EncryptString( string str, string key )
        {
            if ( str == null )
                return null;
            // A null key returns the input unchanged, so in that case the output is neither
            // encrypted nor Base64.
            if ( key == null )
                return str;
            byte[] bstr = Encoding.UTF8.GetBytes( str );
            byte[] bkey = Encoding.UTF8.GetBytes( key);

            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            // Key and IV both come from the same key bytes, each sized to 8 bytes; key "abc"
            // becomes 61 62 63 followed by five zero bytes for both.
            desProvider.Key = Resize( bkey, desProvider.Key.Length );
            desProvider.IV = Resize( bkey, desProvider.IV.Length );
            MemoryStream ms = null;
            CryptoStream cs = null;
            string strNew = null;
            try
            {
                ms = new MemoryStream();
                cs = new CryptoStream( ms, desProvider.CreateEncryptor(), CryptoStreamMode.Write );
                cs.Write( bstr, 0, bstr.Length );
                // FlushFinalBlock pads and writes the last block; reading ms before it would leave
                // the trailing partial block and padding out of the result.
                cs.FlushFinalBlock();
                // Ciphertext length is a multiple of 8 bytes, so 5 input bytes give 8 ciphertext
                // bytes and a 12-character Base64 string.
                strNew = Convert.ToBase64String( ms.ToArray() );
            }
            finally
            {
                if ( ms != null )
                    ms.Close();
                if ( cs != null )
                    cs.Close();
            }

            return strNew;
        }

        ///use DES algorithm to decrypt the value with the key.
        public  static string DecryptString(  string str, string key  )
        {
            if ( str == null )
                return null;
            if ( key == null )
                return str;
            // Input must be Base64 text as produced by EncryptString; anything else makes
            // FromBase64String throw a FormatException.
            byte[] bstr = Convert.FromBase64String( str );
            byte[] bkey = Encoding.UTF8.GetBytes( key );

            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            // Key and IV must be derived exactly as in EncryptString, or the original text does
            // not come back.
            desProvider.Key = Resize( bkey, desProvider.Key.Length );
            desProvider.IV = Resize( bkey, desProvider.IV.Length );
            MemoryStream ms = null;
            CryptoStream cs = null;
            StreamReader sr = null;
            string strNew = null;
            try
            {
                ms = new MemoryStream( bstr );
                cs = new CryptoStream( ms, desProvider.CreateDecryptor(), CryptoStreamMode.Read );
                sr = new StreamReader( cs, Encoding.UTF8 );
                // The decrypted bytes are read back as UTF-8, matching the encoding EncryptString
                // used.
                strNew = sr.ReadToEnd();
            }
            finally
            {
                if ( ms != null )
                    ms.Close();
                if ( cs != null )
                    cs.Close();
                if ( sr != null )
                    sr.Close();
            }

            return strNew;
        }

        
        /// <summary>
        /// resize the bytes' number to the size
        /// </summary>
        /// <param name="b"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static byte[] Resize( byte[] b, int size )
        {
            // The new array is zero-filled, so a shorter input is right-padded with zero bytes.
            byte[] newB = new byte[size];
            if (b.Length <= size)
            {
                for (int i = 0; i < b.Length; ++i)
                    newB[i] = b[i];
                return newB;
            }
            else
            {
                // Longer input wraps around and XORs its overflow into the front: 10 bytes into 8
                // gives newB[0] = b[0]^b[8], newB[1] = b[1]^b[9], and newB[2..7] = b[2..7].
                int j = 0;
                for (int i = 0; i < b.Length; ++i)
                {
                    if (j >= newB.Length)
                        j = 0;

                    newB[ j++ ] ^= b[i];
                }
                return newB;
            }
        }

        //上次取得的主键时刻
        private static DateTime m_dtLastKey = DateTime.MinValue;
        private static readonly object m_objKeyLock = new object();

        /// <summary>
        /// 取数据库主键
        /// </summary>
        /// <returns></returns>
        public static string MakeDBPrimaryKey( )
        {
            // The lock makes reading and updating m_dtLastKey one step, so concurrent callers in
            // this process never receive the same key.
            lock ( m_objKeyLock )
            {
                DateTime dtNow = DateTime.Now;
                // Drops sub-millisecond ticks so the stored time matches the millisecond precision
                // of the output format.
                dtNow = dtNow.AddTicks( -( dtNow.Ticks % TimeSpan.TicksPerMillisecond ) );
                //同一毫秒内再取主键时顺延一毫秒，保证主键不重复
                if ( dtNow <= m_dtLastKey )
                    dtNow = m_dtLastKey.AddMilliseconds( 1 );
                // Because the comparison is against the last key, a clock that steps backwards
                // still yields increasing keys: last 12:00:00.500 and now 12:00:00.100 gives
                // 12:00:00.501.
                m_dtLastKey = dtNow;
                // 17 digits of year, month, day, hour, minute, second and millisecond; the state
                // is static, so uniqueness holds only within this process.
                string strID = dtNow.ToString( "yyyyMMddHHmmssfff" );

                return strID;
            }
        }

        /// <summary>
        /// 得到YYYY-MM-DD格式的日期字符串
        /// </summary>
        /// <param name="dtDate">任意日期</param>
        /// <returns>YYYY-MM-DD</returns>
        public static string GetDateStr_YYYYMMDD( DateTime dtDate )
        {
            return dtDate.ToString( "yyyy-MM-dd" );
        }

        /// <summary>
        /// 得到YYYY-MM格式的日期字符串
        /// </summary>
        /// <param name="dtDate">任意日期</param>
        /// <returns></returns>
        public static string GetDateStr_YYYYMM( DateTime dtDate )
        {
            return dtDate.ToString( "yyyy-MM" );
        }
        
        /// <summary>
        /// 得到YYYY-MM-DD HH:mm:ss格式的日期字符串
        /// </summary>
        /// <param name="dtDate">任意日期</param>
        /// <returns>YYYY-MM-DD HH:mm:ss</returns>
        public static string GetDateTimeStr_YYYYMMDDHHMMSS( DateTime dtDate )
        {
            // In a custom format ':' is the culture's time separator, so output can differ under
            // cultures with another separator, while '-' is copied literally.
            return dtDate.ToString( "yyyy-MM-dd HH:mm:ss" );
        }

        /// <summary>
        /// 把"YYYY-MM-DD"日期字符串转换为DateTime类型
        /// </summary>
        /// <param name="strDatetime"></param>
        /// <returns></returns>
        public static DateTime StringToDatetime_YYYYMMDD( String strDatetime)
        {
            // Parses with the current culture and accepts any format it recognizes, not only
            // YYYY-MM-DD; null throws ArgumentNullException and unparseable text FormatException.
            return DateTime.Parse( strDatetime );
        }

        /// <summary>
        /// 生存随机号码
        /// </summary>
        /// <param name="nLength">随机号码长度</param>
        /// <returns></returns>
        public static string MakeRandomNum( int nLength )
        {
            // Lengths of zero or less give an empty string.
            if ( nLength < 1 )
            {
                return string.Empty;
            }

            string strSource = "0,1,2,3,4,5,6,7,8,9,";
            // The trailing comma leaves an eleventh, empty element, but Next(10) only returns 0 to
            // 9, so only the digit entries are used.
            string[] arrSource = strSource.Split( new char[] { ',' } );
            string strRandomNum = "";
            
            int nPreRandNum = -1;
            Random random = new Random();
            for ( int i = 1; i <= nLength; i++ )
            {
                // nPreRandNum is -1 only before the first digit, so the generator is reseeded
                // once, from the current clock ticks.
                if ( nPreRandNum == -1)
                {
                    random = new Random( i * nPreRandNum * (int)DateTime.Now.Ticks );
                }
                int nRandNum = random.Next( 10 );
                //如果是第一个随机数，nPreRandNum记下的是-1，所以没问题
                while (  nPreRandNum != -1 && nPreRandNum == nRandNum ) 
                {
                    //如果当前产生的随机数与上一个一样，则重新产生随机数
                    //因为出现连续的两个数字一样比较影响随机数的随机性
                    nRandNum = random.Next( 10 );
                }
                // Each digit differs from the one before, so "3" may be followed by any digit but
                // 3: 3 7 2 is possible, 3 3 is not.
                nPreRandNum = nRandNum;
                strRandomNum += arrSource[ nRandNum ];
            }
            return strRandomNum;
        }

        /// <summary>
        /// 生成随机号码
        /// </summary>
        /// <param name="nNumLength">随机号码长度</param>
        /// <param name="nCount">随机号码个数</param>
        /// <returns></returns>
        public static ArrayList GetRandomNum( int nNumLength, int nCount )
        {
            ArrayList arrRolls = new ArrayList();
            if ( nNumLength < 1 || nCount < 1 )
            {
                return arrRolls;
            }

            string strRandomNum = string.Empty;
            
            for ( int i = 0; i < nCount; i++ )
            {
                strRandomNum = MakeRandomNum( nNumLength );
                // Pauses one second after each new number, so nCount numbers take at least nCount
                // seconds; retries in the loop below do not pause.
                System.Threading.Thread.Sleep(1000);//线程暂停
                // Duplicates are regenerated until unique, so the returned list holds nCount
                // distinct strings.
                while( IsExistRandomNum( arrRolls, strRandomNum ) )
                {
                    //如果生存的随机数已经存在，则重新生存一个随机数
                    strRandomNum = MakeRandomNum ( nNumLength );
                }
                arrRolls.Add( strRandomNum );
            }
            return arrRolls;
        }

        private static bool IsExistRandomNum( ArrayList arrList, string strRandomNum )
        {
            bool isExist = false;
            // Linear scan using ordinal string equality.
            foreach( string strNum in arrList )
            {
                if ( strNum == strRandomNum )
                {
                    isExist = true;
                    break;
                }
            }
            return isExist;
        }
    }
}
