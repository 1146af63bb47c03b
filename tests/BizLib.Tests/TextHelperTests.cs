/*
 * Tests the static text helpers, none of which touch the database, so this class does not derive
 * from TestDatabase. It covers StringUtil's hashing, keyed encryption, key resizing, date
 * formatting and generation of keys and random numbers. It also covers ValidateUtil's character
 * and number checks and how UtilBase.FormatSQL places parameters into SQL text. Each test asserts
 * exact outputs for chosen inputs, along with the edge cases of null, empty and malformed text.
 */
using System;
using System.Collections;
using BizLib.Common.Utils;
using Xunit;

namespace BizLib.Tests
{
    public class TextHelperTests
    {
        [Fact]
        public void StringUtilEncryptsAndDecrypts()
        {
            // Encrypt gives a fixed 32-digit lowercase hex string for a given input, and passes
            // null through as null.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", StringUtil.Encrypt("abc"));
            Assert.Null(StringUtil.Encrypt(null));

            string strSecret = StringUtil.EncryptString("会员 password", "a key longer than eight bytes");
            Assert.NotEqual("会员 password", strSecret);
            Assert.Equal("会员 password", StringUtil.DecryptString(strSecret, "a key longer than eight bytes"));
            // A null key leaves the text unchanged in both directions, and null text decrypts to
            // null.
            Assert.Equal("plain", StringUtil.EncryptString("plain", null));
            Assert.Equal("plain", StringUtil.DecryptString("plain", null));
            Assert.Null(StringUtil.DecryptString(null, "key"));

            // A short key is padded with zeros, a long one folded in with XOR.
            Assert.Equal(new byte[] { 1, 2, 0, 0 }, StringUtil.Resize(new byte[] { 1, 2 }, 4));
            // Worked example: resizing five bytes to three XORs byte 3 into byte 0 and byte 4 into
            // byte 1, giving 1^4=5, 2^8=10 and 3.
            Assert.Equal(new byte[] { 1 ^ 4, 2 ^ 8, 3 }, StringUtil.Resize(new byte[] { 1, 2, 3, 4, 8 }, 3));
        }

        [Fact]
        public void StringUtilFormatsDatesAndMakesNumbers()
        {
            DateTime dt = new DateTime(2026, 3, 5, 14, 7, 9);
            Assert.Equal("2026-03-05", StringUtil.GetDateStr_YYYYMMDD(dt));
            Assert.Equal("2026-03", StringUtil.GetDateStr_YYYYMM(dt));
            Assert.Equal("2026-03-05 14:07:09", StringUtil.GetDateTimeStr_YYYYMMDDHHMMSS(dt));
            Assert.Equal(new DateTime(2026, 3, 5), StringUtil.StringToDatetime_YYYYMMDD("2026-03-05"));
            // A key is 17 digits beginning with 20.
            Assert.Matches("^20[0-9]{15}$", StringUtil.MakeDBPrimaryKey());
            // Keys made within one millisecond still differ.
            ArrayList arrKeys = new ArrayList();
            for (int i = 0; i < 100; i++)
            {
                string strKey = StringUtil.MakeDBPrimaryKey();
                Assert.DoesNotContain(strKey, arrKeys.ToArray());
                arrKeys.Add(strKey);
            }

            // MakeRandomNum returns only digits, with no two neighbours equal, and a length of 0
            // gives the empty string.
            string strNum = StringUtil.MakeRandomNum(12);
            Assert.Matches("^[0-9]{12}$", strNum);
            for (int i = 1; i < strNum.Length; i++)
            {
                Assert.NotEqual(strNum[i - 1], strNum[i]);
            }
            Assert.Equal(string.Empty, StringUtil.MakeRandomNum(0));

            // With 6 as the first argument, two distinct values come back; with 0 as the first
            // argument, the list is empty even though 2 are asked for.
            ArrayList arrNums = StringUtil.GetRandomNum(6, 2);
            Assert.Equal(2, arrNums.Count);
            Assert.NotEqual(arrNums[0], arrNums[1]);
            Assert.Empty(StringUtil.GetRandomNum(0, 2));
        }

        [Fact]
        public void ValidateUtilChecksCharacters()
        {
            Assert.True(ValidateUtil.IsAlphabet("abcXYZ"));
            Assert.False(ValidateUtil.IsAlphabet("ab1"));
            Assert.True(ValidateUtil.IsDigit("0129"));
            Assert.False(ValidateUtil.IsDigit("12a"));
            Assert.True(ValidateUtil.IsAlphabetDigit("a1B2"));
            Assert.False(ValidateUtil.IsAlphabetDigit("a-1"));
            // Empty text passes every check.
            Assert.True(ValidateUtil.IsDigit(""));
            Assert.True(ValidateUtil.IsEmpty(null));
            // IsEmpty is true for null but false for a single space, so whitespace is not trimmed.
            Assert.False(ValidateUtil.IsEmpty(" "));
        }

        [Fact]
        public void ValidateUtilChecksSignsAndNumbers()
        {
            // RemoveSign drops a leading minus either way but drops a plus only when its second
            // argument is true; a lone sign is kept.
            Assert.Equal("5", ValidateUtil.RemoveSign("-5", false));
            Assert.Equal("+5", ValidateUtil.RemoveSign("+5", false));
            Assert.Equal("5", ValidateUtil.RemoveSign("+5", true));
            Assert.Equal("-", ValidateUtil.RemoveSign("-", true));
            Assert.True(ValidateUtil.IsNumber("-12", false));
            // IsNumber accepts a leading plus only when the flag is true, in line with RemoveSign.
            Assert.False(ValidateUtil.IsNumber("+12", false));
            Assert.True(ValidateUtil.IsNumber("+12", true));
            Assert.True(ValidateUtil.IsDecimal("-3.25", false));
            Assert.False(ValidateUtil.IsDecimal("3.2x", true));
            // Two decimal points, or a sign and a point with no digits, are rejected.
            Assert.False(ValidateUtil.IsDecimal("1.2.3", false));
            Assert.False(ValidateUtil.IsDecimal("-.", false));
        }

        [Fact]
        public void FormatSQLQuotesTextAndChecksNumbers()
        {
            // Empty SQL comes back empty, and SQL given no parameters is returned unchanged with
            // its placeholder still in place.
            Assert.Equal(string.Empty, UtilBase.FormatSQL("", UtilBase.SQLPARAM_TYPE_VCHAR, "x"));
            Assert.Equal("SELECT {0}", UtilBase.FormatSQL("SELECT {0}", UtilBase.SQLPARAM_TYPE_NUM));
            Assert.Equal("WHERE ID = 12.5", UtilBase.FormatSQL("WHERE ID = {0}", UtilBase.SQLPARAM_TYPE_NUM, "12.5"));
            // Numeric parameters are inserted without quotes but must look numeric, otherwise
            // ArgumentException is thrown.
            Assert.Throws<ArgumentException>(() => UtilBase.FormatSQL("WHERE ID = {0}", UtilBase.SQLPARAM_TYPE_NUM, "1; DROP"));
            // Text parameters are wrapped in single quotes, with any quotes inside them doubled.
            Assert.Equal("WHERE A = 'O''Neil' AND B = 'x'", UtilBase.FormatSQL("WHERE A = {0} AND B = {1}", UtilBase.SQLPARAM_TYPE_VCHAR, "O'Neil", "x"));
        }
    }
}
